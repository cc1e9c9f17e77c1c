/*
 * Shows the coin balance once the config is ready and keeps it updated, pulsing the parent
 * whenever the balance grows.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class PlayerCoinText : MonoBehaviour 
{
	Tween scaleTween;
    Text coinText;

	float lastCoinValue;
	RectTransform rt;

    void Awake()
    {
		coinText = GetComponent<Text> ();
		rt = transform.parent as RectTransform;
    }

    void Start()
    {
		StartCoroutine (setup ());
    }

	IEnumerator setup()
	{
		while (!SingleInstance<GameConfig>.Instance.Ready) {
			yield return null;
		}

		lastCoinValue = SingleInstance<GameData>.Instance.CoinBalance;

		coinText.text = SingleInstance<GameData>.Instance.CoinBalance.ToString ();
		SingleInstance<GameData>.Instance.onCoinBalanceChange += () => {
			coinText.text = SingleInstance<GameData>.Instance.CoinBalance.ToString ();
			// Only increases pulse the parent. Any running grow tween is killed without
			// completing, then the parent scales to 1.2 over 0.3 seconds and back to 1 over 0.2
			// seconds. The shrink tween is not stored, so a new gain does not stop it.
			if(lastCoinValue < SingleInstance<GameData>.Instance.CoinBalance)
			{
				if(scaleTween != null)
				{
					scaleTween.Kill(false);
				}
				scaleTween = rt.DOScale(Vector3.one * 1.2f, 0.3f).OnComplete(()=>{
					rt.DOScale(Vector3.one, 0.2f);
				});
			}
			lastCoinValue = SingleInstance<GameData>.Instance.CoinBalance;
		};
	}
}
