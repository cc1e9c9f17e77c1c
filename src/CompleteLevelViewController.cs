/*
 * Shows and hides one view by fading its canvas group. Awake registers the object as the shared
 * instance. ViewWillAppear shows the background canvas, fades in and then raises onViewWillAppear.
 * ViewWillDisappear fades out and then raises onViewWillDisAppear. The dictionary button opens the
 * main dictionary through UIViewController.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CompleteLevelViewController : SingleInstance<CompleteLevelViewController>, IViewControllerDelegate, IDic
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

	private void Awake()
	{
		SingleInstance<CompleteLevelViewController>.Instance = this;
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

	private void FadeOutCanvasGroup()
	{
		// Sorting order drops to 0 and the canvas object is deactivated only when the 0.5-second
		// fade ends, so the view stays visible and on top until then.
		ViewCanvasGroup.DOFade(0,fadeOutDuration).OnComplete(()=>{
				canvas.sortingOrder = 0;
				CanvasObject.SetActive(false);
				});
	}

	private void FadeInCanvasGroup()
	{
		ViewCanvasGroup.DOFade(1,fadeInDuration).OnComplete(()=>{
				// Sorting order 1 is applied only after the fade-in completes, so during the tween
				// the canvas keeps whatever order it had before.
				canvas.sortingOrder = 1;
				});
	}
}
