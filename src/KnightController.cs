using UnityEngine;

/// <summary>
/// The knight fighter: loses health when a sword hits it while it is alive.
/// </summary>
public class KnightController : MonoBehaviour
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
