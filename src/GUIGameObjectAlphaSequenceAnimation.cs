/*
 * Fades an Image through a list of alpha keyframes using a DOTween sequence, optionally looping
 * with a pause. Awake records the starting alpha, or zero when startFromZero is set, and Play
 * resets to it before appending one DOFade per entry. Start or OnEnable schedules Play after
 * delay. OnDisable kills the sequence without completing it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class GUIGameObjectAlphaSequenceAnimation:MonoBehaviour{

	[Header("Target Animate Object")]
	public Image self;

	public GUIAlpha[] allSequence;

    public bool PlayOnStart = true;

	public bool PlayOnEnable;
	public float delay=0;

	public bool isLoop;
	public float interval=0;
	public int loops;

	//从0开始
	public bool startFromZero=false;

	float originAlpha;


	void Awake(){
		if (startFromZero) {
			originAlpha = 0;
		} else {
			originAlpha = self.color.a;
		}
	}

	void Start(){
		// PlayOnEnable takes precedence, so Start schedules Play only when it is off.
		if (!PlayOnEnable&& PlayOnStart) {
			Invoke("Play",delay);
		}
	}

	void OnEnable(){
		if (PlayOnEnable) {
			Invoke ("Play", delay);
		}
	}

	void OnDisable(){
		if (sq != null)
			sq.Kill (false);
		sq=null;
	}

	public void Play()
	{
		sq = DOTween.Sequence();

		Color c = self.color;
		c.a = originAlpha;
		self.color = c;

		for (int index = 0; index < allSequence.Length; index++) {
			sq.Append(self.DOFade(allSequence[index].endValue,allSequence[index].duration));
		}

		if (isLoop) {
			// The interval is appended inside the sequence, so it pauses at the end of every loop;
			// in DOTween a loops value of -1 repeats forever.
			sq.AppendInterval (interval);
			sq.SetLoops (loops);
		}

		sq.Play();
	}

	public void Stop(System.Action stopAction)
	{
		sq.OnKill (() => {
			stopAction();
		});

		// Kill(true) first jumps the fade to its final alpha, then the OnKill callback runs.
		sq.Kill (true);
	}

	public void StopWithOriginAlpha(float time=0.1f)
	{
		sq.OnKill (() => {
			// Fades back from wherever the completed sequence left alpha to the recorded origin
			// over time seconds.
			self.DOFade (originAlpha, time);
		});

		sq.Kill (true);
	}

	Sequence sq;
}
