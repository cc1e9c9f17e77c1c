/*
 * Shows the word being spelled above the letter tray and plays feedback when a swipe ends. Word
 * changes arrive from PickupedLetterHandler and go through the pickupWord setter, which cancels
 * any pending clear, redraws the text and hides the tray when the word is empty. Result handlers
 * start a correct or wrong animation, or fade out, then schedule ResetPickupWord, which clears the
 * word through the same setter.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class PickupLetterTextController : MonoBehaviour {

    [SerializeField]
    private GameObject PickupLetterTray;
    [SerializeField]
    private Image textBackground;
    [SerializeField]
    private Text pickupLetterText;
    [SerializeField]
    private CanvasGroup canvasGroup;
    [SerializeField]
    private GameObject correctAnimation;
    [SerializeField]
    private GameObject wrongAnimation;

    [SerializeField]
    private string _pickupWord = string.Empty;
    public string pickupWord
    {
        get
        {
            return _pickupWord;
        }

        set
        {
            StopAnimation();
            _pickupWord = value;
            // Only the displayed text passes through ArabicFixer; _pickupWord keeps the raw value.
            pickupLetterText.text = ArabicSupport.ArabicFixer.Fix(_pickupWord);
            PickupLetterTray.SetActive(_pickupWord.Length > 0);
            // A correct word fades the group to zero, so alpha is restored whenever a new word
            // shows.
            if (_pickupWord.Length > 0)
            {
                canvasGroup.alpha = 1;
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        // These Start subscriptions stay for the object's lifetime, while those added in OnEnable
        // are removed in OnDisable.
        SingleInstance<PickupedLetterHandler>.Instance.onPickupWordChange += UpdatePickupWord;
        SingleInstance<PickupedLetterHandler>.Instance.onPickupNewLevelWord += PickupCorrectWord;
        SingleInstance<PickupedLetterHandler>.Instance.onPickupNewDictionaryWord += PickupCorrectWord;
        SingleInstance<PickupedLetterHandler>.Instance.onPickupExistedDictionaryWord += PickupExistedWord;
        SingleInstance<PickupedLetterHandler>.Instance.onPickupExistedLevelWord += PickupExistedWord;
        SingleInstance<PickupedLetterHandler>.Instance.onPickupWrongWord += PickupWrongWord;
        SingleInstance<PlayGameViewController>.Instance.onViewWillDisAppear += OnViewWillDisappear;
    }

    void OnEnable()
    {
        this.textBackground.color = SingleInstance<ColorConfig>.Instance.currentSeriesColor;
        this.pickupLetterText.color = SingleInstance<ColorConfig>.Instance.currentSeriesTextColor;
        SingleInstance<UIViewController>.Instance.onPopupViewOnScreen += onSwipeInterrupt;
        SingleInstance<GuideViewController>.Instance.onGuideViewPresent += onGuideViewPresent;
        SingleInstance<GuideViewController>.Instance.onGuideViewDismiss += onGuideViewDismiss;
    }

    void OnDisable()
    {
        correctAnimation.SetActive(false);
        wrongAnimation.SetActive(false);
        // Sets the field directly rather than the setter, so the text keeps its last value while
        // the tray is hidden.
        _pickupWord = string.Empty;
        PickupLetterTray.SetActive(false);
        SingleInstance<UIViewController>.Instance.onPopupViewOnScreen -= onSwipeInterrupt;
        SingleInstance<GuideViewController>.Instance.onGuideViewPresent -= onGuideViewPresent;
        SingleInstance<GuideViewController>.Instance.onGuideViewDismiss -= onGuideViewDismiss;
    }

    void OnViewWillDisappear()
    {
        pickupWord = string.Empty;
    }

    public void UpdatePickupWord(string newWord)
    {
        pickupWord = newWord;
    }

    void onSwipeInterrupt()
    {
        this.ResetPickupWord();
    }

    void ResetPickupWord() {
        pickupWord = string.Empty;
    }

    void PickupExistedWord(string word)
    {
        correctAnimation.SetActive(false);
        wrongAnimation.SetActive(false);
        correctAnimation.SetActive(true);
        // Invoke and CancelInvoke find ResetPickupWord by its name string, so renaming the method
        // stops the delayed clear without any error.
        Invoke("ResetPickupWord", 0.5f);
    }

    void PickupCorrectWord(string word)
    {
        correctAnimation.SetActive(false);
        wrongAnimation.SetActive(false);
        canvasGroup.DOFade(0, 0.09f);
        // The fade lasts 0.09 seconds and the clear follows at 0.1 seconds, so the text empties
        // just after it has vanished.
        Invoke("ResetPickupWord", 0.1f);
    }

    void PickupWrongWord()
    {
        correctAnimation.SetActive(false);
        wrongAnimation.SetActive(false);
        wrongAnimation.SetActive(true);
        Invoke("ResetPickupWord", 0.5f);
    }

    void StopAnimation() {
        // Any new word cancels a pending clear, so a word started within the 0.5-second feedback
        // window is not wiped.
        CancelInvoke("ResetPickupWord");
        if (correctAnimation.activeSelf) {
            correctAnimation.SetActive(false);
        }
        if (wrongAnimation.activeSelf) {
            wrongAnimation.SetActive(false);
        }
    }

    void onGuideViewPresent(string type)
    {
        if (type == null) return;
        if (type.Equals("FirstEnterGame1"))
        {
            // Sorting order 12 puts the word below the letter canvases LetterTray gives order 13
            // in the same guide step.
            var canvas = gameObject.AddComponent<Canvas>();
            canvas.overrideSorting = true;
            canvas.sortingOrder = 12;
        }
        else if (type.Equals("FirstEnterGame2"))
        {
        }
        else
        {
            // Any other guide type drops the current word.
            ResetPickupWord();
        }
    }

    void onGuideViewDismiss(string type)
    {
        if (type == null) return;
        if (type.Equals("FirstEnterGame1"))
        {
        }
        else if (type.Equals("FirstEnterGame2"))
        {
            // The canvas added for the first guide step is removed only when the second step is
            // dismissed.
            var canvas = gameObject.GetComponent<Canvas>();
            GameObject.Destroy(canvas);
        }
    }
}
