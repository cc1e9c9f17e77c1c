/*
 * Writes a lives count into the Text on the same object, through a static reference.
 */
using UnityEngine;
using UnityEngine.UI;

public class Lives : MonoBehaviour {

	public static Lives liv;

	void Awake()
	{
		// The most recently awakened instance is the one exposed through liv.
		liv = this;
	}

	public void UpdateLives(int lives)
	{
		gameObject.GetComponent<Text>().text = "Lives:      " + lives;
	}

}
