using UnityEngine;

/// <summary>
/// A fighter of the sword game: it loses health when a sword hits it while it is alive, once per
/// hit until the sword leaves.
/// </summary>
public class FighterController : MonoBehaviour
{
	public float health = 100;
	public bool isBeingAttacked;

	public bool GetIsAllive()
	{
		return health > 0;
	}

	public void BeAttack(float damage)
	{
		if (isBeingAttacked)
			return;
		isBeingAttacked = true;
		health = Mathf.Max(0, health - damage);
	}

	public void ExitAttack()
	{
		isBeingAttacked = false;
	}
}
