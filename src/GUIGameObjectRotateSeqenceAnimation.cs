/*
 * Rotates a RectTransform through GUIRotate keyframes, each with its own RotateMode and easing, in
 * a DOTween sequence. Play is scheduled after delay from Start, when PlayOnStart is set and
 * PlayOnEnable is off, or from every OnEnable. When finishToCompleteRotate is set,
 * completeSequence starts as a separate tween after the whole sequence completes. OnDisable kills
 * the sequence without completing it and, with startFromZero, resets the rotation to zero.
 */
using UnityEngine;
using DG.Tweening;

public class GUIGameObjectRotateSeqenceAnimation : MonoBehaviour
{
    [Header("Target Animate Object")]
    public RectTransform self;

    public GUIRotate[] allSequence;
    public bool PlayOnStart = true;

    //PlayEnable模式
    public bool PlayOnEnable;

    //结束时播放完成类型动画
    public bool finishToCompleteRotate;
    public GUIRotate completeSequence;

    //从0开始
    public bool startFromZero = false;

    public float delay = 0;

    public bool isLoop;
    public float interval = 0;
    public int loops;

    private Sequence sq;

    void Start()
    {
        if (!PlayOnEnable&& PlayOnStart)
        {
            Invoke("Play",delay);
        }
    }

    void OnEnable()
    {
        if (PlayOnEnable)
        {
            Invoke("Play",delay);
        }
    }

    void OnDisable()
    {
        if (startFromZero)
        {
            // The OnKill callback is registered before Kill(false), so the zero rotation is
            // applied as the sequence dies rather than leaving a mid-tween angle.
            sq.OnKill(()=>self.eulerAngles = Vector3.zero);
        }
        sq.Kill(false);
    }

    public void Play()
    {
        sq = DOTween.Sequence();

        for (int i = 0; i < allSequence.Length; i++)
        {
            // useEase picks the Ease value; otherwise the keyframe's AnimationCurve shapes the
            // rotation.
            if (allSequence[i].useEase)
            {
                sq.Append(self.DORotate(allSequence[i].rotateValue, allSequence[i].duration, allSequence[i].rotateMode).SetEase(allSequence[i].ease));
            }
            else
            {
                sq.Append(self.DORotate(allSequence[i].rotateValue, allSequence[i].duration, allSequence[i].rotateMode).SetEase(allSequence[i].curve));
            }
        }

        if (isLoop)
        {
            sq.AppendInterval(interval);
            // The interval is appended before SetLoops, so it repeats at the end of every loop.
            sq.SetLoops(loops);
        }

        if (finishToCompleteRotate)
        {
            // A looping sequence completes only after its last loop, so with loops of -1 the
            // complete rotation never starts.
            sq.OnComplete(() => 
            { 
                if (completeSequence.useEase)
                {
                    // This tween is not stored in sq, so Stop and OnDisable do not kill it.
                    self.DORotate(completeSequence.rotateValue, completeSequence.duration, completeSequence.rotateMode).SetEase(completeSequence.ease);
                }
                else
                {
                    self.DORotate(completeSequence.rotateValue, completeSequence.duration, completeSequence.rotateMode).SetEase(completeSequence.curve);
                }
            }
            );
        }

        sq.Play();
    }

    public void Stop(System.Action stopAction)
    {
        sq.OnKill(() =>
    {
        stopAction();
    }
    );

        // Kill(true) snaps to the final rotation before the OnKill callback calls stopAction.
        sq.Kill(true);
    }
}
