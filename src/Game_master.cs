using UnityEngine;

/// <summary>
/// Runs a round of the score-and-lives game; the clock ends it.
/// </summary>
public class Game_master : MonoBehaviour
{
	public static Game_master master;
	public bool isGameOver;

	void Awake()
	{
		master = this;
	}

	public void gameOver()
	{
		if (isGameOver)
			return;
		isGameOver = true;
		Debug.Log("Game over");
	}
}
