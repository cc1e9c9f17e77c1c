/*
 * Builds the level-complete screen each time the controller raises onViewWillAppear. It sets the
 * background, reveals four objects in a timed coroutine, configures the next button and, 0.8 s
 * later, hands out bonus-word coins. Two questions decide every path: whether the completed level
 * is the last unlocked one (a first clear) and whether it ends its chapter. A first clear gets a
 * slower reveal, a brilliance point update and the bonus payout. Continue then collects chapter
 * credit, moves to the next level, or returns to chapter selection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CompleteGameView : MonoBehaviour {
    [SerializeField]
    Image background;

    [SerializeField]
    CompleteLevelViewController controller;

    /// <summary>
    /// 0. Level label
    /// 1. Level Character name
    /// 2. Level Character clap sound -> Clap done sound
    /// 3. Level Super Brilliance
    /// </summary>
    [SerializeField]
    GameObject[] objects;

    [SerializeField]
    Button nextBtnObject;

    [SerializeField]
    string lastSeriesName;

    [SerializeField]
    GameObject lastSeriesBackgroundObject;

    NextBtn nextBtn;

    void Start() {
        controller.onViewWillAppear += prepareGameView;
        // Cached once here; every determineNextBtnAppearence call uses this reference.
        nextBtn = nextBtnObject.GetComponent<NextBtn>();
    }

    void OnDisable() {
        // Hides every reveal object so the next appearance starts the sequence from nothing.
        foreach (GameObject obj in objects) {
            obj.SetActive(false);
        }
    }

    public void prepareGameView() {
        SetBackgrounImage();
        ShowCompleteView();
        // Invoke finds CheckBonusWord by name, so this string must match the method name.
        Invoke("CheckBonusWord", 0.8f);
    }

    void SetBackgrounImage() {
        // Chapter-ending levels keep the background that is already shown.
        if (BackgroundControl.IsChapterLastLevel(GameInfoHolder.Instance.completedLevel.order)) {
            return;
        }
        else { 
            BackgroundControl.Instance.SetBackgrounImage();
        }
    }

    void ShowCompleteView() {
        // Equal orders mean the player has just cleared their newest level; replaying an earlier
        // level takes the faster path.
        if (GameInfoHolder.Instance.completedLevel.order == GameInfoHolder.Instance.lastUnlockLevel) {
            SetViewForNewCompleteLevel();
        }
        else {
            SetViewForEarlyCompletedLevel();
        }
    }

    void SetViewForNewCompleteLevel() {
        StartCoroutine(newCompleteLevelCoroutine());
    }

    /// <summary>
    /// The steps wait 0.1, 0.2, 0.35 and 0.8 s, so the last object and the next button appear about
    /// 1.45 s after the start. The brilliance update falls between the name and the clap.
    /// </summary>
    IEnumerator newCompleteLevelCoroutine() {
        objects[0].SetActive(true);
        yield return new WaitForSeconds(0.1f);
        objects[1].SetActive(true);
        yield return new WaitForSeconds(0.2f);
        determineBrilliancePointUpdate();
        yield return new WaitForSeconds(0.35f);
        objects[2].SetActive(true);
        yield return new WaitForSeconds(0.8f);
        objects[3].SetActive(true);
        determineNextBtnAppearence();
    }

    void SetViewForEarlyCompletedLevel() {
        StartCoroutine(earlyCompleteLevelCoroutine());
    }

    /// <summary>
    /// Replay version: 0.1 s between objects, about 0.3 s in total, with no brilliance update.
    /// </summary>
    IEnumerator earlyCompleteLevelCoroutine() {
        objects[0].SetActive(true);
        yield return new WaitForSeconds(0.1f);
        objects[1].SetActive(true);
        yield return new WaitForSeconds(0.1f);
        objects[2].SetActive(true);
        yield return new WaitForSeconds(0.1f);
        objects[3].SetActive(true);
        determineNextBtnAppearence();
    }

    //通關每個Chapter時(刻意multi-condition判斷)才會有Bonus WORD(存在而且>0時)會顯示
    void CheckBonusWord() {
        // Only a first clear with at least one bonus word pays out, so BonusWordBtn never starts a
        // zero-coin animation from here.
        if (GameInfoHolder.Instance.completedLevel.order == GameInfoHolder.Instance.lastUnlockLevel && BonusWordBtn.Instance.BonusWordNumber > 0) {
            BonusWordBtn.Instance.DeliverBonusCredit();
        }
    }

    void determineBrilliancePointUpdate() {
        // The same first-clear test is repeated here, although only the first-clear coroutine
        // calls this method.
        if (GameInfoHolder.Instance.completedLevel.order == GameInfoHolder.Instance.lastUnlockLevel) {
            GameData.Instance.UpdateBrilliancePointAfterPlayingANewLevel();
        }

    }

    void determineNextBtnAppearence() {
        // Called by name on AdController half a second later, whichever button view is chosen
        // below.
        AdController.Instance.Invoke("TryShowInterstitalAD", 0.5f);
        // A first clear of a chapter end shows the collect-bonus view, and a replayed chapter end
        // shows the level-completed view. Any other level shows Next.
        if (GameInfoHolder.Instance.completedLevel.order == GameInfoHolder.Instance.lastUnlockLevel) {
            if (BackgroundControl.IsChapterLastLevel(GameInfoHolder.Instance.completedLevel.order)) {
                nextBtn.SetViewAsCollectBonusLevelCompleted();
            }
            else {
                nextBtn.SetViewAsNext();
            }
        }
        else {
            if (BackgroundControl.IsChapterLastLevel(GameInfoHolder.Instance.completedLevel.order)) {
                nextBtn.SetViewAsLevelCompleted();
            }
            else {
                nextBtn.SetViewAsNext();
            }
        }
    }

    public void completeToNext() {
        GameInfoHolder.Instance.GoToNextLevel();
        ApplicationSceneManager.Instance.SwitchToPlayGameScene();
    }

    public void Continue() 
    {
        // Disabled first so a second tap cannot start another transition.
        nextBtnObject.interactable = false;

        if (GameInfoHolder.Instance.completedLevel.order == GameInfoHolder.Instance.lastUnlockLevel)
        {
            if (BackgroundControl.IsChapterLastLevel(GameInfoHolder.Instance.completedLevel.order))
            {
                // Chapter credit is granted at once while the coin animation plays. The scene
                // switches after 0.55 s, and the rate check is scheduled at 1 s.
                PlayCollectChapterCreditAnimation();
                PlayerCoinManager.Instance.PlayerFinishChapter();
                SoundManager.Instance.PlayUIAudio("click");

                Invoke("RateCheck", 1f);
                Invoke("completeToNext", 0.55f);
            }
            else
            {
                Invoke("RateCheck", 0.5f);
                GameInfoHolder.Instance.GoToNextLevel();
                SoundManager.Instance.PlayUIAudio("gotoplay");
                ApplicationSceneManager.Instance.SwitchToPlayGameScene();
            }
        }
        else
        {
            if (BackgroundControl.IsChapterLastLevel(GameInfoHolder.Instance.completedLevel.order))
            {
                // Hides the last reveal object before leaving for chapter selection.
                objects[3].SetActive(false);
                SoundManager.Instance.PlayUIAudio("click");
                GameInfoHolder.Instance.GoToChapterSelectAction();
                ApplicationSceneManager.Instance.SwitchToSelectChapterScene();
            }
            else
            {
                GameInfoHolder.Instance.GoToNextLevel();
                SoundManager.Instance.PlayUIAudio("gotoplay");
                ApplicationSceneManager.Instance.SwitchToPlayGameScene();
            }
        }
    }

    void PlayCollectChapterCreditAnimation() {
        nextBtn.PlayCoinAnimation();
    }

    /// <summary>
    /// The rating view appears only if the player has not rated yet and the completed level is
    /// listed in GameConfig.ReviewLevels.
    /// </summary>
    void RateCheck() {
        if (GameData.Instance.isRated == true) {
            return;
        }
        if (GameConfig.Instance.ReviewLevels.Contains(GameInfoHolder.Instance.completedLevel.order) == false) {
            return;
        }
        GUIEventHandler.Instance.DisplayRateView();
    }
}
