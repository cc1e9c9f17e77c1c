/*
 * Serializable holder for a high score, which starts at 0.
 */
using UnityEngine;

[System.Serializable]
class PlayerData  {

	public int HiScore = 0;
	
}
