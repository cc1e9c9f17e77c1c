/*
 * Controls the home screen. Start sets the background sprite and asks UIViewController to try its
 * launch popup after 0.5 seconds. ViewWillAppear fades in, hides the shared background canvas,
 * refreshes the sprite and restarts every object in waitForPresentObjects. ViewWillDisappear fades
 * out; once the fade ends, it lowers sorting order, deactivates those objects, zeroes the first
 * one's image alpha and deactivates the canvas.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HomeViewController : SingleInstance<HomeViewController>, IViewControllerDelegate
{
	// -= interface implement =-

	public System.Action onViewWillAppear;
	public System.Action onViewWillDisAppear;

	[SerializeField]
	private GameObject[] waitForPresentObjects;
	[SerializeField]
	private CanvasGroup ViewCanvasGroup;
	[SerializeField]
	private GameObject CanvasObject;
	[SerializeField]
	private Canvas canvas;
	[SerializeField]
	private Image bgimg;


	private float fadeOutDuration = 0.5f;
	private float fadeInDuration = 0.5f;

	void Awake()
	{
		SingleInstance<HomeViewController>.Instance = this;
	}

	void Start()
	{
		setHomeBackground();
		SingleInstance<UIViewController>.Instance.Invoke("TryShowPopupViewOnLaunch", 0.5f);
	}

	public void setHomeBackground(){

		bgimg.color = Color.white;
		// The sprite comes from Resources at "bg/bgi" plus the index BackgroundControl picks for
		// the last played level, so index 3 gives "bg/bgi3". The color is reset to white first so
		// the sprite is not tinted.
		string path = string.Format("bg/bgi{0}",BackgroundControl.bgIdxByLevel(SingleInstance<GameData>.Instance.LastPlayingLevelOrder));
		bgimg.sprite = Resources.Load<Sprite>(path);

	}

	public void ViewWillAppear()
	{
		FadeInCanvasGroup();

		ApplicationSceneManager.Instance.HideBackgroundCanvas();

		setHomeBackground();
		EnableAllWaitForPresentObjects();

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
	void EnableAllWaitForPresentObjects()
	{
		foreach (var obj in waitForPresentObjects)
		{
			// Switching off and then on restarts each object even when it was left active from an
			// earlier appearance.
			obj.SetActive(false);
			obj.SetActive(true);
		}
	}

	void DisableAllWaitForPresentObjects()
	{
		foreach (var obj in waitForPresentObjects)
		{
			obj.SetActive(false);
		}
	}

	void ResetCanvasGroupAlpha()
	{
		ViewCanvasGroup.alpha = 1;
	}

	private void FadeOutCanvasGroup()
	{
		ViewCanvasGroup.DOFade(0,fadeOutDuration).OnComplete(()=>{
				canvas.sortingOrder = 0;
				DisableAllWaitForPresentObjects();
				// Requires at least one entry whose object has an Image component; an empty array
				// or a missing Image throws here, inside the tween callback.
				Image a = waitForPresentObjects[0].GetComponent<Image>();
				Color c = a.color;
				c.a = 0;
				a.color = c;
				CanvasObject.SetActive(false);
				}
				);
	}

	private void FadeInCanvasGroup()
	{
		ViewCanvasGroup.DOFade(1,fadeInDuration).OnComplete(()=>{
				canvas.sortingOrder = 1;
				});
	}
}
