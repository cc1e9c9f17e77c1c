/*
 * Slides a banner in with a message when PickupedLetterHandler reports a wrong word length or a
 * bonus word that was already found, then slides it back out. Message text goes through
 * ArabicFixer, and banner colours come from ColorConfig on enable.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ArabicSupport;

public class GameNofitication : MonoBehaviour 
{
	[SerializeField] private RectTransform rt;
	[SerializeField] private Text content;
	[SerializeField] private Image img;

	private Tween moveTween;


	
	void Start () 
	{
		SingleInstance<PickupedLetterHandler>.Instance.onWordLengthWrong 		+= onWrongWordLength;
		SingleInstance<PickupedLetterHandler>.Instance.onPickupExistedDictionaryWord 	+= onBounsWordAlreayFound;
	}

	void OnEnable()
	{
		this.img.color = SingleInstance<ColorConfig>.Instance.currentSeriesColor;
		this.content.color = SingleInstance<ColorConfig>.Instance.currentSeriesTextColor;

		// The rest position is the banner's height plus 10 above the anchor, the same point move()
		// returns to.
		rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, rt.rect.height + 10);
	}

	void OnDisable()
	{
		rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, rt.rect.height + 10);
	}

	void onBounsWordAlreayFound(string str)
	{
		content.text = ArabicFixer.Fix(GameData.language_bonus_word_already_found);
		move();
	}

	void onWrongWordLength()
	{
		content.text = ArabicFixer.Fix(GameData.language_wrong_word_length);
		move();
	}


	void move()
	{
		// moveTween is cleared only after the slide-out finishes, so a call during the 1.5 s cycle
		// (0.5 in, 0.5 pause, 0.5 out) starts no new slide, though its text has already been
		// replaced.
		if(moveTween == null)
		{
			moveTween = rt.DOAnchorPosY(0, 0.5f).OnComplete
			(
				() => 
				{
					rt.DOAnchorPosY(rt.rect.height + 10, 0.5f).SetDelay(0.5f).OnComplete
					(
						() => 
						{
							moveTween = null;
						}
					);
				}
			);
		}
	}
}
