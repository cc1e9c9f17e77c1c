/*
 * Plays a chain of scale tweens on this RectTransform, built as a DOTween Sequence from the
 * allSequence keyframes. The sequence can loop with a pause and can end with one extra scale
 * tween. Awake records the starting scale. Start or OnEnable, depending on PlayOnEnable, resets to
 * that scale and calls Play after delay through Invoke. Disabling pauses the sequence; with
 * PlayOnEnable off, re-enabling resumes it.
 */
using UnityEngine;
using DG.Tweening;
using System;
/// <summary>
/// One step of the chain: the target scale and its length in seconds.
/// </summary>
[System.Serializable]
public class GUIKeyFrame
{
    public Vector3 endValue;
    public float duration;
}
public class GUIScaleSequenceAnimation : MonoBehaviour
{
    public GUIKeyFrame[] allSequence;
    public bool finishToCompleteRotate;
    public GUIKeyFrame completeSequence;
    public bool PlayOnEnable = false;
    public float delay = 0;

    public bool isLoop;
    public float interval;
    /// <summary>
    /// Passed to SetLoops; each loop includes the trailing interval.
    /// </summary>
    public int loops;

    private Vector3 originScale;

    private Sequence sq;
    RectTransform self;

    void Awake()
    {
        if (self == null)
        {
            self = GetComponent<RectTransform>();
        }

        originScale = self.localScale;
    }

    void Start()
    {
        if (self == null)
        {
            self = GetComponent<RectTransform>();
        }

        if (!PlayOnEnable)
        {
            self.localScale = originScale;
            Invoke("Play", delay);
        }
    }

    void OnEnable()
    {
        if (PlayOnEnable)
        {
            if (self == null)
            {
                self = GetComponent<RectTransform>();
            }
            self.localScale = originScale;
            Invoke("Play", delay);
        }
        else if (sq != null)
        {
            sq.Play();
        }
    }

    void OnDisable()
    {
        if (sq != null)
            sq.Pause();
    }

    public void Play()
    {
        // A new sequence is built on each call; the previous one is killed first.
        if (sq != null)
            sq.Kill();
        sq = DOTween.Sequence();

        for (int i = 0; i < allSequence.Length; i++)
        {
            // Appended tweens run one after another, so keyframes of 0.2 and 0.3 seconds take 0.5
            // seconds before the interval.
            sq.Append(self.DOScale(allSequence[i].endValue, allSequence[i].duration));
        }

        if (isLoop)
        {
            sq.AppendInterval(interval);
            sq.SetLoops(loops);
        }

        if (finishToCompleteRotate)
        {
            // Runs once, after all loops have finished.
            sq.OnComplete(() =>
            {
                self.DOScale(completeSequence.endValue, completeSequence.duration);
            });
        }

        sq.Play();

    }

    /// <summary>
    /// Play must have run first so that sq exists. OnKill is registered just before Kill(true) so
    /// stopAction fires as the sequence is completed and killed.
    /// </summary>
    public void Stop(Action stopAction)
    {
        sq.OnKill(() =>
        {
            stopAction();
        });

        sq.Kill(true);
    }

}
