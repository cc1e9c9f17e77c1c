/*
 * Rotates the RectTransform on its own GameObject through GUIRotate keyframes in a DOTween
 * sequence, following the same Play, loop, completion and disable rules as the variant with an
 * assigned target. GUIRotate is the serializable keyframe shared by both rotate animators. Its
 * target angles, duration and RotateMode feed DORotate, and its useEase flag chooses between the
 * Ease value and the AnimationCurve. self is looked up with GetComponent rather than assigned, in
 * whichever of OnEnable or Start runs first.
 */
using UnityEngine;
using DG.Tweening;

public class GUIRotateSeqenceAnimation : MonoBehaviour
{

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

    RectTransform self;

    void Start()
    {
        // Unity calls OnEnable before Start on first activation, so with PlayOnEnable the lookup
        // in OnEnable has already set self.
        self = GetComponent<RectTransform>();

        if (!PlayOnEnable && PlayOnStart )
        {
            Invoke("Play", delay);
        }
    }

    void OnEnable()
    {
        if (PlayOnEnable)
        {
            // The null check avoids repeating the lookup on later enables once self is known.
            if (self == null)
            {
                self = this.GetComponent<RectTransform>();
            }
            Invoke("Play", delay);
        }
    }

    void OnDisable()
    {
        if (startFromZero)
        {
            // Registered before Kill(false) so the reset to zero runs as the sequence dies instead
            // of leaving a partial angle.
            sq.OnKill(() => self.eulerAngles = Vector3.zero);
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
            // The interval is appended before SetLoops, so each loop ends with that pause.
            sq.SetLoops(loops);
        }

        if (finishToCompleteRotate)
        {
            // OnComplete fires only after the final loop, so with loops of -1 the complete
            // rotation never runs.
            sq.OnComplete(() =>
            {
                if (completeSequence.useEase)
                {
                    // The completion tween is created outside sq, so Stop and OnDisable leave it
                    // running.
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

        // Kill(true) snaps to the sequence's end state before stopAction runs from OnKill.
        sq.Kill(true);
    }
}

/// <summary>
/// One rotation keyframe: rotateValue and rotateMode go to DORotate over duration, and useEase
/// chooses ease over curve.
/// </summary>
[System.Serializable]
public class GUIRotate
{
    public Vector3 rotateValue;
    public float duration;
    public RotateMode rotateMode;
    public AnimationCurve curve;
    public Ease ease;
    public bool useEase;
}
