/*
 * Animates a popup over a darkened backdrop. Enabling fades the shadow image to 0.8 alpha and
 * replays the appear animation object. CloseView fades the shadow to 0, plays the disappear
 * animation object and deactivates this object when the fade completes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GUIShadowViewController : MonoBehaviour, ICloseView
{

	[SerializeField]
	private Image BackgroundShadow;
	[SerializeField]
	private GameObject settingViewAppearAnimationObject;
	[SerializeField]
	private GameObject settingViewDisppearAnimationObject;

	void OnEnable()
	{
		BackgroundShadow.DOFade(0.8f, 0.5f);
		settingViewAppearAnimationObject.SetActive(false);
		settingViewDisppearAnimationObject.SetActive(false);
		// Switching off and then on restarts the animation object even if it was already active,
		// since SetActive(true) on an active object does nothing.
		settingViewAppearAnimationObject.SetActive(true);
	}

	public void CloseView()
	{
		BackgroundShadow.DOFade(0, 0.5f).OnComplete(()=>{
				gameObject.SetActive(false);
				});
		settingViewAppearAnimationObject.SetActive(false);
		settingViewDisppearAnimationObject.SetActive(false);
		settingViewDisppearAnimationObject.SetActive(true);

	}
}
