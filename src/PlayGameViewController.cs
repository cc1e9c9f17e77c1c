/*
 * Manages the gameplay view. ViewWillAppear shows the background canvas, fades the group in and
 * raises onViewWillAppear. ViewWillDisappear fades out; after the fade, it lowers sorting order
 * and deactivates the canvas. Button handlers open the main or bonus word dictionary through
 * UIViewController, and Shuffle forwards to whatever handler is assigned to handleShuffleEvent.
 */
using UnityEngine;
using DG.Tweening;

public class PlayGameViewController : SingleInstance<PlayGameViewController>, IViewControllerDelegate, IDic, IBonusWords
{
	// -= interface implement =-

	public System.Action onViewWillAppear;
	public System.Action onViewWillDisAppear;

	[SerializeField]
	private CanvasGroup ViewCanvasGroup;
	[SerializeField]
	private GameObject CanvasObject;
	[SerializeField]
	private Canvas canvas;

	private float fadeOutDuration = 0.5f;
	private float fadeInDuration = 0.5f;
	/// <summary>
	/// Invoked by Shuffle; nothing happens when no handler is assigned.
	/// </summary>
	public System.Action handleShuffleEvent;

	private void Awake()
	{
		SingleInstance<PlayGameViewController>.Instance = this;
	}

	public void ViewWillAppear()
	{
		ApplicationSceneManager.Instance.ShowBackgroundCanvas();

		FadeInCanvasGroup();

		if (onViewWillAppear != null)
			onViewWillAppear();
	}

	public void ViewWillDisappear()
	{
		FadeOutCanvasGroup();

		if (onViewWillDisAppear != null)
			onViewWillDisAppear();
	}

	// -= event handler =-

	public void OnDictionaryBtnTap()
	{
		SingleInstance<UIViewController>.Instance.OpenMainDictionary();
	}

	public void OnBonusWordBtnTap()
	{
		SingleInstance<UIViewController>.Instance.OpenBonusWordDictionary();
	}

	private void FadeOutCanvasGroup()
	{
		ViewCanvasGroup.DOFade(0,fadeOutDuration).OnComplete(()=>{
				canvas.sortingOrder = 0;
				CanvasObject.SetActive(false);
				});
	}

	private void FadeInCanvasGroup()
	{
		// Sorting order 1 is set only when the 0.5-second fade-in completes, so until then the
		// canvas keeps its earlier order.
		ViewCanvasGroup.DOFade(1,fadeInDuration).OnComplete(()=>{
				canvas.sortingOrder = 1;
				});
	}

	public void Shuffle()
	{
		if (handleShuffleEvent != null)
			handleShuffleEvent();
	}
}
