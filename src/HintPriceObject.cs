/*
 * Shows the current hint price and, while the price is raised, a countdown; both refresh through
 * GameData events.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HintPriceObject : MonoBehaviour 
{
	[SerializeField]
	Text priceText;
	[SerializeField]
	Text coundDownText;
	[SerializeField]
	GameObject coundDownObject;

	void Start ()
	{
		SingleInstance<GameData>.Instance.onHintCostMultiplyChange += onHintCostMultiplyChange;
		SingleInstance<GameData>.Instance.onCountDownUpdateAction += onCountDownUpdateAction;
        
        onHintCostMultiplyChange ();
	}

	void onCountDownUpdateAction(long m, long s)
	{
		// Minutes and seconds are zero-padded: 5 and 7 give 05:07.
		coundDownText.text = string.Format( "{0:D2}:{1:D2}", m, s);
	}

	void onHintCostMultiplyChange()
	{
		StartCoroutine (setup ());
	}

	IEnumerator setup()
	{
		while (!SingleInstance<GameConfig>.Instance.Ready) {
			yield return null;
		}

		// The price is the multiplier times the base coins, so 2 and 50 show 100. The countdown is
		// visible only when the multiplier is not 1; otherwise it reads --:--.
		priceText.text = (SingleInstance<GameData>.Instance.HintCostMultiply * SingleInstance<GameConfig>.Instance.HintRequiredCoins).ToString ();

		coundDownObject.SetActive (SingleInstance<GameData>.Instance.HintCostMultiply != 1f);
		if (!coundDownObject.activeSelf) 
		{
			coundDownText.text = "--:--";		
		}
	}
}
