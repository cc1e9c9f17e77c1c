/*
 * Uses the same fade pattern as the chapter view, but shows the background canvas on appear and
 * fades in without delay. The listeners in onViewWillAppear and onViewWillDisAppear run as soon as
 * each fade starts, not when it ends.
 */
using UnityEngine;
using DG.Tweening;

public class SelectLevelViewController : MonoBehaviour,IViewControllerDelegate {

    [SerializeField]
    private CanvasGroup ViewCanvasGroup;
    [SerializeField]
    private GameObject CanvasObject;
    [SerializeField]
    private Canvas canvas;

    private float fadeOutDuration = 0.5f;
    private float fadeInDuration = 0.5f;

    public static SelectLevelViewController Instance;
    public System.Action onViewWillAppear;
    public System.Action onViewWillDisAppear;
    void Awake(){
        Instance = this;
    }

    public void ViewWillAppear()
    {
        ApplicationSceneManager.Instance.ShowBackgroundCanvas();
        FadeInCanvasGroup();

        if(onViewWillAppear!= null)
        {
            onViewWillAppear();
        }
    }

    public void ViewWillDisappear()
    {
        FadeOutCanvasGroup();
        if (onViewWillDisAppear != null)
        {
            onViewWillDisAppear();
        }
    }

    void FadeOutCanvasGroup()
    {
        // Sorting order drops to 0 and the canvas object turns off only once the group is fully
        // transparent.
        ViewCanvasGroup.DOFade(0f, fadeOutDuration).OnComplete(()=>
        {
            canvas.sortingOrder = 0;
            CanvasObject.SetActive(false);
        });
    }

    void FadeInCanvasGroup()
    {
        ViewCanvasGroup.DOFade(1f, fadeInDuration).OnComplete(()=>
        {
            canvas.sortingOrder = 1;
        });
    }
}
