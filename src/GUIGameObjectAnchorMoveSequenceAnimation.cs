/*
 * Moves a RectTransform's anchored position through GUIAnchorMove keyframes in a DOTween sequence.
 * Each keyframe is eased by its Ease value or its AnimationCurve, chosen by useEase. Play is
 * scheduled after delay from Start or OnEnable, depending on PlayOnEnable. OnDisable completes the
 * sequence and can then snap to completePosition.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GUIGameObjectAnchorMoveSequenceAnimation:MonoBehaviour{

	[Header("Target Animate Object")]
	public RectTransform self;

	public GUIAnchorMove[] allSequence;

	public float delay;
	public bool PlayOnEnable;

	public bool isLoop;
	public float interval;
	public int loops;
	public LoopType loopType=LoopType.Yoyo;

	public bool setToCompletePosition;
	public Vector2 completePosition;

	void Start(){
		if (!PlayOnEnable) {
			Invoke("Play",delay);
		}
	}

	void OnEnable(){
		if (PlayOnEnable) {
			Invoke("Play",delay);
		}
	}

	void OnDisable()
	{
		// Kill(true) completes the sequence first, so the complete position is set over the last
		// keyframe. sq is null if disabled before Play ever ran.
		if (sq != null)
			sq.Kill (true);
		if (setToCompletePosition) {
			self.anchoredPosition = completePosition;
		}
	}

	public void Play()
	{
		sq = DOTween.Sequence();

		for (int i = 0; i < allSequence.Length; i++) {
			// useEase picks the Ease value; otherwise the keyframe's AnimationCurve shapes the
			// motion.
			if (allSequence [i].useEase) {
				sq.Append (self.DOAnchorPos(allSequence[i].endValue,allSequence[i].duration).SetEase(allSequence[i].ease));
			} else {
				sq.Append (self.DOAnchorPos(allSequence[i].endValue,allSequence[i].duration).SetEase(allSequence[i].curve));
			}
		}

		if (isLoop) {
			sq.AppendInterval (interval);
			// With Yoyo and loops 2 the path plays forward, then backward, and the interval
			// belongs to each pass.
			sq.SetLoops (loops,loopType);
		}

		sq.Play();
	}

	public void Stop(System.Action stopAction)
	{
		// sq is only assigned in Play, so Stop needs Play to have run first.
		sq.OnKill (() => {
			stopAction();
		});

		sq.Kill (true);
	}

	Sequence sq;
}
