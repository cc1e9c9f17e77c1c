/*
 * Moves a RectTransform's anchored position through a list of DOTween steps, each shaped by an
 * Ease or an AnimationCurve. Play runs after delay from Start, or from every OnEnable when
 * PlayOnEnable is set. With setToCompletePosition on, the element ends at completePosition:
 * tweened there when the sequence finishes, or snapped there when disabled mid-run. Stop kills the
 * sequence and then runs the caller's action.
 */
using UnityEngine;
using System;
using DG.Tweening;

[Serializable]
public class GUIAnchorMove
{
    public Vector2 endValue;
    public float duration;
    public AnimationCurve curve;
    public bool useEase;
    public Ease ease;

}
public class GUIAnchorMoveSequenceAnimation : MonoBehaviour
{
    public GUIAnchorMove[] allSequence;
    public float delay = 0;
    public bool PlayOnEnable = false;
    public bool setToCompletePosition = false;
    public Vector2 completePosition = Vector2.zero;
    public float completeDuration = 0.05f;


    public bool isLoop = false;
    public float interval = 0;
    public int loops = 0;
    public LoopType loopType = LoopType.Yoyo;
    private Sequence sq;
    private RectTransform self;

    void Start()
    {
        if (self == null)
        {
            self = this.GetComponent<RectTransform>();
        }
        if (!PlayOnEnable)
        {
            this.Invoke("Play", delay);
            return;
        }
    }
    void OnEnable()
    {

        if (PlayOnEnable)
        {
            if (self == null)
            {
                self = this.GetComponent<RectTransform>();
            }
            this.Invoke("Play", delay);
            return;
        }

    }

    void OnDisable()
    {
        // sq is null if disabled before Play ever ran.
        if (sq == null)
            return;
        if (setToCompletePosition)
        {
            // Kill(true) completes the moves first, then OnKill snaps straight to completePosition
            // with no tween.
            this.sq.OnKill(() =>
            {
                self.anchoredPosition = this.completePosition;
            });
        }
        sq.Kill(true);
    }







    public void Play()
    {
        sq = DOTween.Sequence();
        for (int i = 0; i < allSequence.Length; i++)
        {
            // useEase selects the Ease enum; otherwise the step's AnimationCurve shapes the move.
            if(allSequence[i].useEase){
                sq.Append(self.DOAnchorPos(allSequence[i].endValue, allSequence[i].duration).SetEase(allSequence[i].ease));

            }else{
                sq.Append(self.DOAnchorPos(allSequence[i].endValue, allSequence[i].duration).SetEase(allSequence[i].curve));

            }
        }
        if (setToCompletePosition)
        {
            // OnComplete fires after all loops finish, then tweens to completePosition over
            // completeDuration.
            sq.OnComplete(() =>
            {
                self.DOAnchorPos(this.completePosition, this.completeDuration);
            });
        }
        if (isLoop)
        {
            sq.AppendInterval(interval);
            // loopType (Yoyo by default) decides whether repeats restart or reverse; the interval
            // is part of each loop.
            sq.SetLoops(loops, this.loopType);
        }
     
        sq.Play();
    }
    public void Stop(Action stopAction)
    {
        sq.OnKill(() =>
        {
            stopAction.Invoke();
        });
        sq.Kill(true);
    }
}
