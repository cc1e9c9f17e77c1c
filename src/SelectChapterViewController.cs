/*
 * Fades the chapter selection canvas in and out when ViewWillAppear and ViewWillDisappear are
 * called, hiding the shared background canvas on appear and running the optional listeners right
 * after each fade starts. Instance points to the most recently awakened copy.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class SelectChapterViewController : MonoBehaviour,IViewControllerDelegate {

    [SerializeField]
    private CanvasGroup ViewCanvasGroup;
    [SerializeField]
    private GameObject CanvasObject;
    [SerializeField]
    private Canvas canvas;

    public Sprite[] chapterbgSprites;

    public GameObject wordSetPrefab;
    public GameObject chapterSelectPrefab;

    public static SelectChapterViewController Instance;

    private float fadeOutDuration = 0.5f;
    private float fadeInDuration = 0.5f;

    public System.Action onViewWillAppear;
    public System.Action onViewWillDisAppear;

    void Awake(){
        Instance = this;
        // The canvas object is switched off two seconds after Awake.
        Invoke("HideChapterSelectCanvas", 2);
    }

    void HideChapterSelectCanvas(){
        CanvasObject.SetActive(false);
    }


    public void ViewWillAppear()
    {
        ApplicationSceneManager.Instance.HideBackgroundCanvas();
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
        ViewCanvasGroup.DOFade(0f, fadeOutDuration).OnComplete(()=>
        {
            canvas.sortingOrder = 0;
            CanvasObject.SetActive(false);
        });
    }

    void FadeInCanvasGroup()
    {
        // The fade-in starts 0.1 seconds late; sorting order rises to 1 only when it ends, and
        // fade-out sets it back to 0 before turning the canvas object off.
        ViewCanvasGroup.DOFade(1f, fadeInDuration).SetDelay(0.1f).OnComplete(()=>
        {
            canvas.sortingOrder = 1;
        });
    }
}
