/*
 * Scales a RectTransform through GUIKeyFrame targets in a DOTween sequence, optionally looping
 * with a pause. Awake records the starting scale, or zero when startFromZero is set, and the scale
 * is reset to it right before Play is scheduled. OnDisable completes the sequence and, with
 * finishToCompleteRotate, sets the completion scale directly. While the object is active, that
 * scale is instead tweened to in OnComplete.
 */
using UnityEngine;
using DG.Tweening;

public class GUIGameObjectScaleSequenceAnimation:MonoBehaviour{

	[Header("Target Animate Object")]
	public RectTransform self;

	public GUIKeyFrame[] allSequence;

	//结束时播放完成类型动画
	public bool finishToCompleteRotate;
	public GUIKeyFrame completeSequence;

	public bool PlayOnEnable;
	public float delay=0;

	public bool isLoop;
	public float interval=0;
	public int loops;

	//从0开始
	public bool startFromZero=false;


	Sequence sq;

	Vector3 originScale;

	void Awake(){
		if (startFromZero) {
			originScale = Vector3.zero;
		} else {
			originScale = self.localScale;
		}
	}

	void Start(){
		if (!PlayOnEnable) {
			// Resetting the scale before the delay keeps the object at its origin scale while it
			// waits for Play.
			self.localScale = originScale;
			Invoke("Play",delay);
		}
	}

	void OnEnable(){
		if (PlayOnEnable) {
			self.localScale = originScale;
			Invoke("Play",delay);
		}
	}

	void OnDisable()
	{
		// Kill(true) jumps to the sequence's final scale, and the completion scale is then written
		// over it.
		sq.Kill (true);
		if (finishToCompleteRotate) {
			self.localScale = completeSequence.endValue;
		}
	}

	public void Play()
	{
		sq = DOTween.Sequence();

		for (int i = 0; i < allSequence.Length; i++) {
			sq.Append (self.DOScale(allSequence[i].endValue,allSequence[i].duration));
		}

		if (isLoop) {
			sq.AppendInterval (interval);
			// The interval sits inside each loop, and a loops value of -1 repeats forever, so
			// OnComplete would never fire.
			sq.SetLoops (loops);
		}

		if (finishToCompleteRotate) {
			sq.OnComplete(()=>
				{ 
					// This tween is separate from sq, so Stop and OnDisable do not kill it.
					self.DOScale(completeSequence.endValue,completeSequence.duration);
				}
			);
		}

		sq.Play();
	}

	public void Stop(System.Action stopAction)
	{
		sq.OnKill (() => {
			stopAction();
		});

		sq.Kill (true);
	}
}
