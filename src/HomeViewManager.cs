/*
 * Home screen play button and level label. OnEnable resets the tap guard and chooses the label: a
 * play prompt for first-time players, the unlocked level number, or a coming-soon text when the
 * last played level is near the end of the level list. It also cancels pending Android
 * notifications. Play loads the unlocked level and switches scenes, at most once per enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeViewManager : MonoBehaviour {

    [SerializeField]
    private Button playBtn;
    [SerializeField]
    private Text LevelText;
    /// <summary>
    /// Blocks double taps; it stays true until the next OnEnable, even after the coming-soon early
    /// return.
    /// </summary>
    bool playBtnClick = false;
    public void Play()
    {
        if (playBtnClick == true)
        {
            return;
        }
        playBtnClick = true;
        if (SingleInstance<GameData>.Instance.NeverPlayBefore)
        {
            SingleInstance<GameData>.Instance.NeverPlayBefore = false;
        }

        // Same threshold as the label: with 100 levels, a LastPlayingLevelOrder of 98 or more
        // counts as coming soon and no scene switch happens.
        if (SingleInstance<GameData>.Instance.LastPlayingLevelOrder + 2 >= SingleInstance<LevelData>.Instance.allLevelsData.Count)
        {
            return;
        }
        if (SingleInstance<LevelData>.Instance.allLevelsData.Count > 0)
        {
            // UnlockLevel counts from one, so level 1 reads index 0.
            SingleInstance<GameInfoHolder>.Instance.currentLevel = SingleInstance<LevelData>.Instance.allLevelsData[SingleInstance<GameData>.Instance.UnlockLevel - 1];
        }
        ApplicationSceneManager.Instance.SwitchToPlayGameScene();
    }

    void OnEnable()
    {
        playBtnClick = false;
        if (BackgroundControl.is_ar_language)
        {
            // Arabic text goes through ArabicFixer, and the level number is placed before the text
            // rather than formatted into it.
            LevelText.text = SingleInstance<GameData>.Instance.NeverPlayBefore ? ArabicSupport.ArabicFixer.Fix(GameData.language_play) : SingleInstance<GameData>.Instance.LastPlayingLevelOrder + 2 < SingleInstance<LevelData>.Instance.allLevelsData.Count ? SingleInstance<GameData>.Instance.UnlockLevel + " " + ArabicSupport.ArabicFixer.Fix(GameData.language_level_x) : ArabicSupport.ArabicFixer.Fix(GameData.language_comming_soon);
        }
        else
        {
            LevelText.text = SingleInstance<GameData>.Instance.NeverPlayBefore ? GameData.language_play : SingleInstance<GameData>.Instance.LastPlayingLevelOrder + 2 < SingleInstance<LevelData>.Instance.allLevelsData.Count ? string.Format(GameData.language_level_x, SingleInstance<GameData>.Instance.UnlockLevel) : GameData.language_comming_soon;
        }


        AccessAndroidNotification.Instance.CancelNotification();
    }
    void Start()
    {
        // While a popup is about to show, the play button is off for one second before
        // EnablePlayBtn turns it back on.
        if (SingleInstance<UIViewController>.Instance.isPopupViewAboutToShow())
        {
            playBtn.enabled = false;
            Invoke("EnablePlayBtn", 1);
        }
    }
    void EnablePlayBtn()
    {
        playBtn.enabled = true;
    }
}
