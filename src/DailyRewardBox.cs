/*
 * A tappable gift box in the daily reward choice. Select tells the chooser, flashes the mask,
 * pulses the scale and slides the box to the centre. When the slide ends, it starts the swing and
 * calls onOpenGiftBox. Abandon and FadeOut fade the box out and destroy it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;

public class DailyRewardBox:MonoBehaviour
{
    public Action<DailyRewardBox> onSelectSelfAsDailyReward;
    public Action onOpenGiftBox;
    public DailyRewardItem reward;
    public Button btn; //self button
    public CanvasGroup canvasGroup; //self canvas group
    public Image giftBoxMask; //gift box mask
    private RectTransform selfRect;
    [SerializeField] GUIRotateSeqenceAnimation rotateAnimation; //gift box rotation swing animation
    [SerializeField] GUIScaleSequenceAnimation scaleAnimation; //gift box scaling animation

    void Start()
    {
        // Replaces any Inspector-assigned canvasGroup with this object's own, so Abandon and
        // FadeOut fade this object.
        canvasGroup = GetComponent<CanvasGroup>();
        selfRect = GetComponent<RectTransform>();
    }

    //Pick the daily reward.
    public void Select()
    {
        if (onSelectSelfAsDailyReward != null)
        {
            onSelectSelfAsDailyReward(this);
        }
        
        // Disabling the button stops a second tap from restarting the sequence.
        btn.enabled = false;
        giftBoxMask.DOFade(0.18f, 0.05f).OnComplete(() =>
        {
            giftBoxMask.DOFade(0f, 0.1f).SetDelay(0.15f);
        });
        // The idle scaling animation is removed so it does not compete with the scale tweens
        // below.
        Destroy(scaleAnimation);
        selfRect.DOScale(Vector3.one, 0.15f).OnComplete(() =>
        {
            selfRect.DOScale(Vector3.one * 0.9f, 0.15f).OnComplete(() =>
            {
                selfRect.DOScale(Vector3.one * 1.2f, 0.3f);
            });
        });
        // The slide begins as the first 0.15 s scale step ends and finishes at 0.65 s, which opens
        // the box.
        selfRect.DOAnchorPosX(0, 0.5f).SetDelay(0.15f).OnComplete(() =>
        {
            rotateAnimation.enabled = true;
            if (onOpenGiftBox != null)
            {
                onOpenGiftBox();
            }
        });
    }

    //Leave the daily reward.
    public void Abandon()
    {
        btn.enabled = false;
        canvasGroup.DOFade(0f, 0.35f).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }

    //Fade out the daily reward.
    public void FadeOut()
    {
        canvasGroup.DOFade(0f, 0.3f).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }
}
