/*
 * Shows the chapter progress of the level just completed, tinted with the chapter's background
 * color. If that level is the newest unlocked one, the bar animates one step forward and is
 * replaced by the completed banner when the chapter ends. Otherwise the position is shown without
 * animation. Disabling hides both views, so the next enable starts with them hidden.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CompletedLevelProgress : MonoBehaviour
{
    [SerializeField]
    private Text seriesNameProgressText;
    [SerializeField]
    private Image progressFillImage;
    [SerializeField]
    private GameObject progressObject;
    [SerializeField]
    private GameObject seriesCompletedObject;
    [SerializeField]
    private Text seriesCompletedText;

    void OnEnable()
    {
        // Takes its color from the level before LastPlayingLevelOrder, and the banner reuses the
        // same color.
        progressFillImage.color = BackgroundControl.ColorByLevel(SingleInstance<GameData>.Instance.LastPlayingLevelOrder - 1);
        seriesCompletedObject.GetComponent<Image>().color = progressFillImage.color;
        if (SingleInstance<GameInfoHolder>.Instance.completedLevel.order == SingleInstance<GameInfoHolder>.Instance.lastUnlockLevel)
        {
            SetViewForNewCompletedLevel();
        }
        else
        {
            SetViewForEarlyComletedLevel();
        }
    }

    void SetViewForNewCompletedLevel()
    {
        int cur = BackgroundControl.ChapterLevelPosition(SingleInstance<GameInfoHolder>.Instance.completedLevel.order);
        int total = BackgroundControl.ChapterLevels(SingleInstance<GameInfoHolder>.Instance.completedLevel.order);

        // Starts one step back so the tween can show this level's gain. For example, level 12 is
        // position 2 of 10, so the bar moves from 1/10 to 2/10 over 0.5 s after a 0.25 s delay.
        progressFillImage.fillAmount = (cur - 1) / (float)total;
        seriesNameProgressText.text = string.Format("{0}/{1}", cur - 1, total);
        progressObject.SetActive(true);

        progressFillImage.DOFillAmount(cur / (total * 1f), 0.5f).SetDelay(0.25f).OnComplete(() =>
        {
            seriesNameProgressText.text = string.Format("{0}/{1}", cur, total);
            // Only a chapter's last level reaches cur == total, as level 20 does at 10/10. Invoke
            // looks the method up by name, so renaming ShowSeriesCompletedObject stops the banner
            // from appearing.
            if(cur == total)
            {
                Invoke("ShowSeriesCompletedObject", 0.25f);
            }
        });
    }

    void SetViewForEarlyComletedLevel()
    {
        int cur = BackgroundControl.ChapterLevelPosition(SingleInstance<GameInfoHolder>.Instance.completedLevel.order);
        int total = BackgroundControl.ChapterLevels(SingleInstance<GameInfoHolder>.Instance.completedLevel.order);

        progressFillImage.fillAmount = cur /(float) total;
        seriesNameProgressText.text = string.Format("{0}/{1}", cur, total);
        progressObject.SetActive(true);
    }

    void OnDisable()
    {
        progressObject.SetActive(false);
        seriesCompletedObject.SetActive(false);
    }

    void ShowSeriesCompletedObject()
    {
        progressObject.SetActive(false);
        seriesCompletedObject.SetActive(true);
    }
}
