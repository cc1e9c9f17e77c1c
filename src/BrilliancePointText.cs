/*
 * Displays the player's brilliance points. It waits for the config to be ready before the first
 * write, and counts the number up over a few frames whenever the value changes while the object is
 * enabled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class BrilliancePointText : MonoBehaviour 
{
	Text pointText;

    void Awake()
    {
		pointText = GetComponent<Text> ();
    }

	void Start ()
	{
		StartCoroutine (setupOnStart ());
	}

	void OnEnable ()
	{
		StartCoroutine (setupOnEnable ());

		SingleInstance<GameData>.Instance.onBrilliancePointChange += onBrilliancePointAdd;
    }

	IEnumerator setupOnStart()
	{
		while (!SingleInstance<GameConfig>.Instance.Ready) {
			yield return null;
		}

		pointText.text = SingleInstance<GameData>.Instance.BrilliancePoint.ToString ();
	}

	IEnumerator setupOnEnable()
	{
		while (!SingleInstance<GameConfig>.Instance.Ready) {
			yield return null;
		}

		pointText.text = SingleInstance<GameData>.Instance.BrilliancePoint.ToString();
	}

	void OnDisable()
	{
		// Unsubscribing and stopping coroutines here also cuts off a count-up in progress; the
		// next enable rewrites the final value.
		SingleInstance<GameData>.Instance.onBrilliancePointChange -= onBrilliancePointAdd;

		StopAllCoroutines ();
	}

	void onBrilliancePointAdd()
	{
		StartCoroutine (animateChangeText ());
	}

	IEnumerator animateChangeText()
	{
		// Relies on the text already holding a number.
		var oldPoint = int.Parse (pointText.text);

		var newPoint = SingleInstance<GameData>.Instance.BrilliancePoint;
		var delta = newPoint - oldPoint;
		// Gains below 10 step by 1 per frame, and negative deltas also land here and leave the
		// text unchanged. Larger gains take 10 steps plus a remainder: a delta of 37 adds 3 ten
		// times, then 7.
		if (delta < 10) {
			for (int i = 0; i < delta; i++) 
			{
				oldPoint++;
				pointText.text = oldPoint.ToString ();
				yield return null;
			}
		} else {
			var each = delta / 10;
			var left = delta % 10;
			for (int i = 0; i < 10; i++) 
			{
				oldPoint += each;
				pointText.text = oldPoint.ToString ();
				yield return null;
			}
			if (left > 0) 
			{
				oldPoint += left;
				pointText.text = oldPoint.ToString ();
				yield return null;
			}
		}
	}
}
