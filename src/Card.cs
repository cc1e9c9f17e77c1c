using UnityEngine;

/// <summary>
/// A playing card of the card game; subclasses decide what a click does.
/// </summary>
public class Card : MonoBehaviour
{
	public virtual void OnMouseUpAsButton()
	{
	}
}
