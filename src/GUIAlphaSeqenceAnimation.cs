/*
 * Fades an Image's alpha through a list of DOTween steps, each to endValue over duration. Playback
 * starts after delay from Start when PlayOnStart is set and PlayOnEnable is not, or from every
 * OnEnable when PlayOnEnable is set; disabling kills the sequence. Each Play restarts from the
 * alpha the Image had in Awake.
 */
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.UI;

[Serializable]
public class GUIAlpha
{
    public float endValue;
    public float duration;
}
public class GUIAlphaSeqenceAnimation : MonoBehaviour
{
    public GUIAlpha[] allSequence;

    public bool PlayOnStart = true;
    public bool PlayOnEnable = false;
    public float delay = 0;
    public bool isLoop = false;
    public float interval = 0;
    public int loops = 0;
    private Sequence sq;
    private Image self;
    private float originAlpha;

    void Awake()
    {
        if (self == null)
        {
            self = this.GetComponent<Image>();
        }
        this.originAlpha = self.color.a;
    }

    void Start()
    {
        if (self == null)
        {
            self = this.GetComponent<Image>();
        }
        if (!PlayOnEnable && PlayOnStart)
        {
            Invoke("Play", delay);

        }
    }
    void OnEnable()
    {

        if (PlayOnEnable)
        {
            if (self == null)
            {
                self = this.GetComponent<Image>();
            }
            Invoke("Play", delay);

        }

    }

    void OnDisable()
    {
        // sq is null if disabled before Play ever ran.
        if (sq != null)
            sq.Kill();
        sq = null;
    }







    public void Play()
    {
        sq = DOTween.Sequence();
        Color color = self.color;
        // Resetting to the Awake alpha makes a replay start from the same point, not where the
        // last fade stopped.
        color.a = this.originAlpha;
        self.color = color;
        for (int i = 0; i < allSequence.Length; i++)
        {
            sq.Append(self.DOFade(allSequence[i].endValue, allSequence[i].duration));
        }
        if (isLoop)
        {
            // The interval sits at the end of each loop, pausing between repeats.
            sq.AppendInterval(interval);
            sq.SetLoops(loops);
        }
        sq.Play();
    }
    public void Stop(Action stopAction)
    {
        // Kill(true) completes the fades before killing, so stopAction runs with alpha at its
        // final value; sq is assigned only in Play, so Play must have run first.
        sq.OnKill(() =>
        {
            stopAction();

        });
        sq.Kill(true);
    }

    public void StopWithOriginAlpha(float time = 0.1f)
    {
        sq.OnKill(() =>
            {
                // After completion, fades back to the Awake alpha over time seconds.
                self.DOFade(this.originAlpha, time);
            });
        sq.Kill(true);
    }
}
