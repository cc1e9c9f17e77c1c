/*
 * Runs the settings popup: each enable replays the appear animation and pushes the view onto the
 * UIViewController presenting stack. CloseView pops it and plays the disappear animation, which
 * deactivates the whole GameObject once the shadow has faded, so the next enable starts over.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class SettingViewController : MonoBehaviour,IViewControllerDelegate,IPopupView
{
    [SerializeField]
    private Image BackgroundShadow;
    [SerializeField]
    private GameObject settingViewAppearAnimationObject;
    [SerializeField]
    private GameObject settingViewDisppearAnimationObject;
    [SerializeField]
    private CanvasGroup viewCanvas;

    public static SettingViewController Instance;
    private bool didCloseSetting;

    void Awake(){
        Instance = this;
    }

    void OnEnable(){
        ViewWillAppear();

        SingleInstance<UIViewController>.Instance.PushViewToPresendingStack(gameObject);
    }
    public void ViewWillAppear()
    {   
        viewCanvas.alpha = 1;
        // didCloseSetting stays true until the 0.3-second shadow fade ends, so CloseView ignores
        // taps during the appear animation as well as repeated taps after closing.
        didCloseSetting = true;
        BackgroundShadow.DOFade(0.8f, 0.3f).OnComplete(() =>
        {
            didCloseSetting = false;
            settingViewAppearAnimationObject.SetActive(false);

        });
        // Each animation object is switched off and then on, so it goes through activation again
        // even if it was left active.
        settingViewAppearAnimationObject.SetActive(false);
        settingViewDisppearAnimationObject.SetActive(false);
        settingViewAppearAnimationObject.SetActive(true);
    }

    public void ViewWillDisappear()
    {
        BackgroundShadow.DOFade(0f, 0.3f).OnComplete(() =>
        {
            settingViewDisppearAnimationObject.SetActive(false);
            gameObject.SetActive(false);

        });
        viewCanvas.DOFade(0f,0.3f);
        settingViewAppearAnimationObject.SetActive(false);
        settingViewDisppearAnimationObject.SetActive(false);
        settingViewDisppearAnimationObject.SetActive(true);
    }

    public void CloseView(){
        if (didCloseSetting)
        {
            return;
        }
        didCloseSetting = true;
        SingleInstance<UIViewController>.Instance.PopPresendingViewMatchGameObject(gameObject);
        ViewWillDisappear();
    }
}
