using UnityEngine;

/// <summary>
/// Keeps the score and the high score of the round, for End_Score to show.
/// </summary>
public class Score_keeper : MonoBehaviour
{
	public static Score_keeper Score_keep;
	public int Score;
	public int HiScore;

	void Awake()
	{
		Score_keep = this;
	}
}
