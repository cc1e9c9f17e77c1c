/*
 * Runs the first in-game tutorial step. Start writes the prompt, sets the word
 * PickupedLetterHandler should expect and subscribes to word events; OnDestroy clears the expected
 * word and unsubscribes. Adding a word hides the hint animation, and a wrong pick-up shows it
 * again. The correct word hides it, destroys this object after 0.3 seconds and calls
 * ShowPlayGuideView_2 by name 0.4 seconds later, just after the object is gone.
 */
using UnityEngine;
using UnityEngine.UI;
using ArabicSupport;

public class FirstEnterGameGuideView : MonoBehaviour
{
	[SerializeField]
	private GameObject animationObject;
	[SerializeField]
	private RectTransform container;
	[SerializeField]
	private RectTransform msgRect;
	[SerializeField]
	private Text firsttxt;


	void Start()
	{
		if (BackgroundControl.is_ar_language) {
			// Arabic text is shaped with ArabicFixer and joined by concatenation with the target
			// word in a color tag. Other languages treat language_first_word_1 as a format string
			// whose placeholder receives the word.
			firsttxt.text = "<color=\"#ea20bc\">" + ArabicFixer.Fix(GameData.language_first_word) + "</color> " + ArabicFixer.Fix(GameData.language_first_word_1);
		} else {
			firsttxt.text = string.Format(GameData.language_first_word_1, GameData.language_first_word);
		}
		SingleInstance<GameEventController>.Instance.onAddWord += AddWord;

		// Setting RequestMatchWord is what makes the correct and wrong pick-up events below refer
		// to this word; OnDestroy resets it to empty.
		SingleInstance<PickupedLetterHandler>.Instance.RequestMatchWord = GameData.language_first_word;

		SingleInstance<PickupedLetterHandler>.Instance.onPickupCorrectWord += onWordMatch;

		SingleInstance<PickupedLetterHandler>.Instance.onPickupWrongWord += OnWordNotMatch;

		layoutContainer();
	}

	void OnDestroy()
	{
		SingleInstance<PickupedLetterHandler>.Instance.RequestMatchWord = string.Empty;

		SingleInstance<GameEventController>.Instance.onAddWord -= AddWord;

		SingleInstance<PickupedLetterHandler>.Instance.onPickupCorrectWord -= onWordMatch;

		SingleInstance<PickupedLetterHandler>.Instance.onPickupWrongWord -= OnWordNotMatch;

	}

	private void AddAnchorPoint(Vector3 point, bool atLast)
	{
		onMouseDown();
	}

	private void AddWord(WordGestureReceiver wordReceiver)
	{
		onMouseDown();
	}

	private void onMouseDown()
	{
		if (animationObject.activeSelf)
			animationObject.SetActive(false);
	}

	private void onWordMatch()
	{
		if (animationObject.activeSelf)
			animationObject.SetActive(false);
		
		Destroy(this.gameObject,0.3f);
		SingleInstance<GuideViewController>.Instance.Invoke("ShowPlayGuideView_2", 0.4f);
	}

	private void OnWordNotMatch()
	{
		if (!animationObject.activeSelf)
			animationObject.SetActive(true);
	}

	private void layoutContainer()
	{
		// Worked example with currentRatio 0.9: (0.9 × 1920 − 140) × 0.5494506 ≈ 872.5. The
		// message then sits at y ≈ 877.5, and the container scale is 872.5 / 858 × 0.975 ≈ 0.99.
		// At a ratio of 1 or more, a fixed 858 offset and a scale of 0.975 are used.
		if (ScaleControl.currentRatio < 1)
		{
			float containerWidth = 858;
			float height = (ScaleControl.currentRatio * 1920 - 140) * 0.5494506f;

			msgRect.anchoredPosition = new Vector2(0, height + 5);

			container.localScale = Vector3.one * (height / containerWidth) * 0.975f;
		}
		else
		{
			float containerWidth = 858;
			msgRect.anchoredPosition = new Vector2(0, containerWidth + 5);

			container.localScale = Vector3.one * 0.975f;
		}

	}
}
