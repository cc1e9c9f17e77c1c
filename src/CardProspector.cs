/*
 * Card subclass that carries layout data and overrides the click handler so clicks are ignored.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardProspector : Card
{
	//Card State- details in enum
	public CardState state;

	/// <summary>
	/// Starts empty for every instance, so it is never null.
	/// </summary>
	public List<CardProspector> hiddenBy = new List<CardProspector>();

	public int layoutID;

	public SlotDef slotDef;

	public override void OnMouseUpAsButton(){
	}
}
