/*
 * Stores itself in the static scor on Awake, so callers can show a score on this object's Text via
 * Update_Score.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour {

    public static Score scor;

    void Awake()
    {
        scor = this;
    }

	// Use this for initialization
	void Start () {

    }

	public void Update_Score(int score)
    {
        gameObject.GetComponent<Text>().text = "Score: " + score;
    }

}
