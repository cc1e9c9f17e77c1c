/*
 * Shows a hint asking the player to form a given word, with a hint animation that hides while a
 * word is being entered and returns after a wrong pick. Start sets the hint text, makes that word
 * PickupedLetterHandler's RequestMatchWord, subscribes to the word events and scales the layout. A
 * correct pick destroys the view, and OnDestroy then resets the requested word and removes the
 * subscriptions.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SceondEnterGameGuideView: MonoBehaviour
{
    [SerializeField]
    private GameObject animationObject;
    [SerializeField]
    private RectTransform container;
    [SerializeField]
    private RectTransform msgRect;

    [SerializeField]private Text secondtxt;
	// Use this for initialization
	void Start ()
    {
        // Arabic text is built by joining the shaped pieces with the word wrapped in a color tag;
        // other languages insert the word through string.Format.
        if (BackgroundControl.is_ar_language) {
            secondtxt.text = "<color=\"#ea20bc\">"+ArabicSupport.ArabicFixer.Fix(GameData.language_second_word)+ "</color> " +  ArabicSupport.ArabicFixer.Fix(GameData.language_first_word_2);
        } else {
            secondtxt.text = string.Format(GameData.language_first_word_2,GameData.language_second_word);
        }
        SingleInstance<PickupedLetterHandler>.Instance.RequestMatchWord = GameData.language_second_word;
        SingleInstance<GameEventController>.Instance.onAddWord += AddWord;
        SingleInstance<PickupedLetterHandler>.Instance.onPickupCorrectWord += onWordMatch;
        SingleInstance<PickupedLetterHandler>.Instance.onPickupWrongWord += OnWordNotMatch;

        layoutContainer();
	}

    void OnDestroy(){
        SingleInstance<PickupedLetterHandler>.Instance.RequestMatchWord = string.Empty;
        SingleInstance<GameEventController>.Instance.onAddWord -= AddWord;
        SingleInstance<PickupedLetterHandler>.Instance.onPickupCorrectWord -= onWordMatch;
        SingleInstance<PickupedLetterHandler>.Instance.onPickupWrongWord -= OnWordNotMatch;
    }

    void AddAnchorPoint(Vector3 point,bool atLast){
        onMouseDown();
    }

    void AddWord(WordGestureReceiver wordReceiver){
        onMouseDown();
    }

    void onMouseDown(){
        if (animationObject.activeSelf) {
            animationObject.SetActive (false);
        }
    }

    void onWordMatch(){
        Destroy(gameObject);
    }

    void OnWordNotMatch(){
        if (!animationObject.activeSelf) {
            animationObject.SetActive (true);
        }
    }

    /// <summary>
    /// Below ratio 1 the layout follows the screen: at 0.9, d_height = (1728 - 140) * 0.5494506 ≈
    /// 872.5, so the message sits at y ≈ 877.5 and the scale is 872.5 / 858 * 0.975 ≈ 0.99. At
    /// ratio 1 and above the scale stays 0.975 and only the message moves up with the ratio.
    /// </summary>
    void layoutContainer(){
        if(ScaleControl.currentRatio<1){
            float scaleHeight = 858f;
            float d_height = (ScaleControl.currentRatio * 1920 - 140) * 0.5494506f;
            msgRect.anchoredPosition = new Vector2(0, d_height + 5);
            container.localScale = Vector3.one * (d_height / scaleHeight)*0.975f;
        }else{
            float scaleHeight = 858f;
            float d_height = scaleHeight;
            msgRect.anchoredPosition = new Vector2(0, d_height*ScaleControl.currentRatio + 5);
            container.localScale = Vector3.one * 0.975f;
        }
    }
}
