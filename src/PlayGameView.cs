/*
 * Sets up the play screen each time the play view is about to appear and fits its layout to the
 * screen ratio and banner ad. prepareGameView runs the steps in order: background, ad-aware layout
 * of the tray and grid, letter grid, level text and bonus-word button. buttonCanResponse gates the
 * chapter button; it goes false on game completion, on a guide view or for a timed disable, and
 * comes back on guide dismissal or when the timer ends.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlayGameView : MonoBehaviour {
    [SerializeField]
    private LetterGridLayout letterView;
    [SerializeField]
    private Image background;
    [SerializeField]
    private Text LevelText;
    [SerializeField]
    private string lastSeriesName;
    [SerializeField]
    private GameObject lastSeriesBackgroundObject;
    [SerializeField]
    private UIViewAnimatableButton AaBtn;

    [Header("Banner ad effected view")]
    [SerializeField]
    private RectTransform wordViewRect;
    [SerializeField]
    private RectTransform letterTrayRect;
    [SerializeField]
    private RectTransform gridLayoutRect;
    [SerializeField]
    private RectTransform completeLayoutRect;

    void Start()
    {
        SingleInstance<PlayGameViewController>.Instance.onViewWillAppear += prepareGameView;
        SingleInstance<PlayGameViewController>.Instance.onViewWillDisAppear += letterView.HideLetterGridWithAnimation;
        SingleInstance<GUIEventHandler>.Instance.onBannerADAboutToShow += handleBannerAdLayout;
        SingleInstance<GuideViewController>.Instance.onGuideViewPresent += onGuideViewPresent;
        SingleInstance<GuideViewController>.Instance.onGuideViewDismiss += onGuideViewDismiss;
        SingleInstance<GameEventController>.Instance.onWordCollectCompleted += disableButtonOnGameComplete;
        SingleInstance<GUIEventHandler>.Instance.testOnAdHeightChange += test_ADHeight_change;
    }

    /// <summary>
    /// Checked only by SelectChapter and reset to true on every enable.
    /// </summary>
    public bool buttonCanResponse = true;

    void OnEnable() {
        SingleInstance<GUIEventHandler>.Instance.EnterPlayGameView();
        buttonCanResponse = true;
        SingleInstance<GUIEventHandler>.Instance.onUserBuyRemoveAd += handleBannerAdLayout;
        // The level-completed flag is cleared on both enable and disable.
        ApplicationSceneManager.Instance.IsLevelCompletedSetToFalse();
    }

    void OnDisable() {
        SingleInstance<GUIEventHandler>.Instance.onUserBuyRemoveAd -= handleBannerAdLayout;
        ApplicationSceneManager.Instance.IsLevelCompletedSetToFalse();
    }

    public void disableButtonOnGameComplete() {
        buttonCanResponse = false;
    }

    public void DisableButtonFor(float delay) {
        buttonCanResponse = false;
        // EnableButton is found by name, so renaming it leaves the button locked.
        this.Invoke("EnableButton", delay);
    }

    void EnableButton() {
        buttonCanResponse = true;
    }

    public void SelectChapter()
    {
        if (!buttonCanResponse)
            return;
        
        ApplicationSceneManager.Instance.SwitchToSelectChapterScene();
    }

    void onGuideViewPresent(string type)
    {
        buttonCanResponse = false;
    }

    void onGuideViewDismiss(string type)
    {
        // Dismissing the first guide step keeps the button locked; any other dismissal unlocks it.
        if (type.Equals("FirstEnterGame1"))
        {
            return;
        }
        buttonCanResponse = true;
    }

    public void GameCompleted()
    {
        ApplicationSceneManager.Instance.SwitchToCompleteGameScene();
    }

    public void prepareGameView()
    {
        SetBackgrounImage();
        // Runs before the letter grid is filled, so the grid rect is already sized when its
        // subviews are laid out.
        handleBannerAdLayout();
        LayoutLetterView();
        SetLevelText();
        TryShowBonusWordBtn();
        SingleInstance<BonusWordBtn>.Instance.UpdateText();
    }

    void SetLevelText()
    {
        if (BackgroundControl.is_ar_language)
        {
            // The Arabic branch puts the level number in front of the ArabicFixer output; other
            // languages substitute it into the {0} placeholder of the same string.
            LevelText.text = SingleInstance<GameInfoHolder>.Instance.currentLevel.order + " " + ArabicSupport.ArabicFixer.Fix(GameData.language_level_x);
        }
        else
        {
            LevelText.text = String.Format(GameData.language_level_x, SingleInstance<GameInfoHolder>.Instance.currentLevel.order);
        }
    }

    void SetBackgrounImage() {
        SingleInstance<BackgroundControl>.Instance.SetBackgrounImage();
    }

    void LayoutLetterView() {
        letterView.SetSubviewLayout(SingleInstance<GameInfoHolder>.Instance.currentLevel);
        letterView.ShowLetterGridWithAnimation();
    }

    public void TryShowAaBtn() {
    }

    void TryHideAaBtn() { 
    }

    void OnWordMatched()
    {
    }

    public void OpenDictionary()
    {
        SingleInstance<UIViewController>.Instance.OpenDictionary();
    }

    void TryShowBonusWordBtn() {
        // The bonus button appears only once at least one bonus word has been discovered.
        if (SingleInstance<WordDictionary>.Instance.playerDiscoveredBonusWord.Count > 0)
        {
            SingleInstance<UIViewController>.Instance.ShowBonusWordBtn();
        }
    }

    void handleBannerAdLayout() {
        if (SingleInstance<AdController>.Instance.ShouldShowBannerAD) {
            if (ScaleControl.currentRatio < 1)
            { 
                float origRadius = 858;
                // With a banner at ratio 0.9 and banner height 100, radius is (1728 - 140 - 100) *
                // 0.5494506 ≈ 817.6, the tray scale is 817.6 / 858 * 0.975 ≈ 0.929, its y is 100 -
                // 32.5 = 67.5, and the grid's last SetRect value is about 885.1.
                float radius = ((ScaleControl.currentRatio * 1920) - 140 - SingleInstance<AdManager>.Instance.UIBannerAdHeight) * 0.5494506f;
                letterTrayRect.anchoredPosition = new Vector2(0, SingleInstance<AdManager>.Instance.UIBannerAdHeight - (45 - 12.5f));
                letterTrayRect.localScale = Vector3.one * (radius / origRadius) * 0.975f;
                ExpandView.SetRect(gridLayoutRect, 0, 140, 0, radius + SingleInstance<AdManager>.Instance.UIBannerAdHeight - (45 - 12.5f));
            }
            else
            {
                // At ratio 1 or above the tray keeps the fixed 858 value and a 0.975 scale; only
                // the banner offset changes.
                float origRadius = 858;
                letterTrayRect.anchoredPosition = new Vector2(0, SingleInstance<AdManager>.Instance.UIBannerAdHeight-(45-12.5f));
                letterTrayRect.localScale = Vector3.one * 0.975f;
                ExpandView.SetRect(gridLayoutRect, 0, 140, 0, origRadius + SingleInstance<AdManager>.Instance.UIBannerAdHeight - (45 - 12.5f));
            }
            completeLayoutRect.localScale = Vector3.one * ScaleControl.currentRatio * 1;
        }
        else {
            if (ScaleControl.currentRatio < 1)
            {
                float origRadius = 858;
                // Without a banner, ratio 0.9 gives (1728 - 140) * 0.5494506 ≈ 872.5 and a tray
                // scale of about 0.99.
                float radius = (ScaleControl.currentRatio * 1920 - 140) * 0.5494506f;
                letterTrayRect.anchoredPosition = Vector2.zero;
                letterTrayRect.localScale = Vector3.one * (radius / origRadius) * 0.975f;
                ExpandView.SetRect(gridLayoutRect, 0, 140, 0, radius);
            }
            else
            {
                float origRadius = 858;
                letterTrayRect.anchoredPosition = Vector2.zero;
                letterTrayRect.localScale = Vector3.one * 0.975f;
                ExpandView.SetRect(gridLayoutRect, 0, 140, 0, origRadius);

            }
            // The completion layout is scaled by the ratio, with an extra 1.1 factor only when no
            // banner is shown.
            completeLayoutRect.localScale = Vector3.one * ScaleControl.currentRatio * 1.1f;
        }
    }

    public void test_ADHeight_change(){
        // Re-runs the whole layout so a new ad height takes effect.
        handleBannerAdLayout();
    }
}
