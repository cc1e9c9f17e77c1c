/*
 * One letter square of the puzzle grid, holding its letter, fill colour and star flag and driving
 * its own view. SetViewToOrigin resets the cell for a new level with the letter hidden.
 * SetViewToFillLetter reveals it once, when a flying letter lands or through Hint, and
 * SetViewToAttention flags it with a tip frame. ViewWillAppear and ViewWillDisappear scale the
 * cell in and slide it out with the play view. The guide methods raise it above a guide overlay
 * and back, and AnimateStar flies its star image to LetterGridLayout's coin target.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameLetterGridCell : MonoBehaviour {
    //Game data area
    public LetterGridState gridState;
    public string Letter;
    public Color filledColor;
    public bool isStarWord = false;


    //UI imageset for cell view
    [SerializeField]
    Image GridImage;

    [SerializeField]
    Image TipsFrameImage;

    [SerializeField]
    Image StarBonusImage;

    [SerializeField]
    Text LetterText;

    [SerializeField]
    Button btn;

    [SerializeField]
    Color originColor;

    [SerializeField]
    GameObject shakeAnimationObject;


    //View controller
    [SerializeField]
    RectTransform viewRect;

    [SerializeField]
    CanvasGroup viewCanvas;

    //搭配時間如果 + combo Bonus group英文猜對時的時候觸發
    public bool isReveal = false;
    //正在揭開動畫(但不一定正確)中間的暫滯狀態狀態
    public bool isAboutToReveal = false;

    /// <summary>
    /// True while AnimateStar's flight runs, so SetViewToFillLetter leaves the star image visible
    /// until the flight's own end callback hides it.
    /// </summary>
    bool starDurateAnimation = false;

    float animateDuration = 0.65f;

    public enum LetterGridState
    {
        origin,
        filledLetter,
        attention,
    }

    void Start()
    {
        PlayGameViewController.Instance.onViewWillDisAppear += ViewWillDisappear;
    }

    public void Reset()
    {
        // Collapses the cell to zero scale so ViewWillAppear can grow it back.
        viewRect.localScale = Vector3.zero;
        viewCanvas.alpha = 1;
        viewRect.anchoredPosition = Vector2.zero;
    }

    public void ViewWillAppear()
    {
        
        //設定顏色來源
        if (isReveal)
        {
            // Revealed cells keep their fill colour. Hidden ones get a translucent black or white
            // square depending on the background, and their tip frame takes the level's series
            // colour.
            GridImage.color = filledColor;
        }
        else
        {
            if (!BackgroundControl.useBlackColor()) {
                GridImage.color = new Color(0, 0, 0, GameConfig.grid_alpha);
            }
            else {
                GridImage.color = new Color(1, 1, 1, GameConfig.grid_alpha);
            }
            TipsFrameImage.color = BackgroundControl.ColorByLevel(GameData.Instance.LastPlayingLevelOrder);
        }

        //Show cell view
        viewCanvas.alpha = 1;
        viewRect.localScale = Vector3.zero;
        // A random delay of up to 0.3 s staggers the cells so the grid pops in unevenly.
        viewRect.DOScale(Vector3.one, 0.25f).SetDelay(Random.Range(0.0f, 0.3f));
    }

    //觸發事件的時候動畫1 canvasGroup指涉物件的alpha值動畫(1跑到0變透明)
    public void ViewWillDisappear()
    {
        // Input is cut first. The cell then drops 200 units and fades over 0.3 s, and its position
        // is restored afterwards; alpha stays 0 until ViewWillAppear or Reset sets it back to 1.
        btn.interactable = false;
        viewRect.DOAnchorPosY(viewRect.anchoredPosition.y - 200, 0.3f).OnComplete(()
            =>
            {
                viewRect.anchoredPosition = Vector2.zero;
            });
        viewCanvas.DOFade(0, 0.3f);
    }

    void OnDisable()
    {
        // Stops any wobble and clears the star-flight flag, so a re-enabled cell starts still.
        shakeAnimationObject.SetActive(false);
        starDurateAnimation = false;
    }

    public void MarkAsRevealBeforeAnimationComplete()
    {
        // Marks a cell whose letter is on its way; SetViewToFillLetter or SetViewToOrigin clears
        // this flag.
        isAboutToReveal = true;
    }

    public void SetViewForGuideAppear()
    {
        if (isReveal)
        {
            GridImage.color = filledColor;
        }
        else
        {
            // Under the guide, unrevealed cells are white regardless of the background.
            GridImage.color = new Color(1f, 1f, 1f, GameConfig.grid_alpha);
        }

        if (StarBonusImage.enabled)
        {
            // The star's own Canvas goes to order 13, one above the 12 given to this cell below,
            // so the star stays on top.
            StarBonusImage.GetComponent<Canvas>().sortingOrder = 13;
        }

        Canvas canvas = gameObject.AddComponent<Canvas>();
        canvas.overrideSorting = true;
        canvas.sortingOrder = 12;
    }

    public void SetViewForGuideDismiss()
    {
        if (isReveal)
        {
            GridImage.color = filledColor;
        }
        else
        {
            if (!BackgroundControl.useBlackColor()) {
                GridImage.color = new Color(0, 0, 0, GameConfig.grid_alpha);
            }
            else {
                GridImage.color = new Color(1, 1, 1, GameConfig.grid_alpha);
            }
        }

        if (StarBonusImage.enabled)
        {
            StarBonusImage.GetComponent<Canvas>().sortingOrder = 1;
        }


        // Removes the Canvas added in SetViewForGuideAppear after the star has been returned to
        // order 1.
        Canvas canvas = gameObject.GetComponent<Canvas>();
        Destroy(canvas);
    }

    public void ShowWordExplanationAcrossThisGrid()
    {
        LetterGridLayout.Instance.ShowWordExplanationAcrossThisGrid(this);
    }

    //Possible called by TouchEventCenter
    public void SetViewToOrigin(string letter, Color fillColor, bool isBonus = false)
    {
        // Hides the letter and tip frame, disables the button and clears both reveal flags, so the
        // cell counts as unanswered.
        Letter = letter;
        filledColor = fillColor;
        isStarWord = isBonus;

        GridImage.color = originColor;
        TipsFrameImage.enabled = false;

        StarBonusImage.color = Color.white;
        StarBonusImage.enabled = isBonus;

        LetterText.text = letter;
        LetterText.color = Color.white;
        LetterText.enabled = false;

        btn.interactable = false;

        isReveal = false;
        isAboutToReveal = false;

        shakeAnimationObject.SetActive(false);  // 每次初始化的時候stop掉wobble的動作
    }
    
    //字母飛向準確cell的終點時 = LetterGridCell會有這個動作
    public void SetViewToFillLetter()
    {
        // Runs its body once per level, and later calls leave the cell as it is.
        if (isReveal)
            return;

        TipsFrameImage.enabled = false;
        isReveal = true;
        isAboutToReveal = false;
        GridImage.color = filledColor;
        LetterText.enabled = true;
        btn.interactable = true;

        if (starDurateAnimation == false) {
            StarBonusImage.enabled = false;
        }
    }

    public void SetViewToAttention()
    {
        // Revealed cells only bounce, to 135% over 0.25 s and back over 0.15 s; hidden ones also
        // show the tip frame.
        if (!isReveal)
        {
            TipsFrameImage.enabled = true;
        }

        Sequence aseq = DOTween.Sequence();

        aseq.Append(viewRect.DOScale(Vector3.one * 1.35f, 0.25f));
        aseq.Append(viewRect.DOScale(Vector3.one, 0.15f));

        aseq.Play();
    }
    public void SetIsStarWord()
    {
        isStarWord = true;
        StarBonusImage.enabled = true;
    }

    public void shakeAnimation()
    {
        // Deactivating before activating restarts the wobble even if it was already playing.
        shakeAnimationObject.SetActive(false);
        shakeAnimationObject.SetActive(true);
    }

    public void Hint()
    {
        // The hint animation plays even on a revealed cell, while the fill itself happens only
        // once.
        PlayHintAnimation();
        SetViewToFillLetter();
    }

    void PlayHintAnimation()
    {
        LetterGridLayout.Instance.HintOnCell(viewRect);
    }

    public Transform View
    {
        get
        {
            return viewRect;
        }
    }

    //BONUS 時 => 播放通關時每個字母格子吐出金幣的動畫
    public void AnimateStar(float delay = 0.0f)
    {
        starDurateAnimation = true;
        StarBonusImage.enabled = true;
        float offsetValue = 0.3f;
        RectTransform rt = StarBonusImage.GetComponent<RectTransform>();
        Vector3 pos1 = rt.position;
        Vector3 last = LetterGridLayout.Instance.coinTarget.position;

        //first, from star position => first ControlFirst => first ControlThird => first destination
        Vector3 ControlFirst = new Vector3(Mathf.Min(pos1.x, last.x) - offsetValue, Mathf.Min(pos1.y, last.y), pos1.z);
        Vector3 ControlThird = new Vector3(ControlFirst.x, pos1.y, pos1.z);
        Vector3 ControlForth = Vector3.Lerp(pos1, last, 0.5f);
        Vector3 ControlSecond = new Vector3(ControlFirst.x, ControlForth.y, pos1.z);
        Vector3 ControlFifth = Vector3.Lerp(pos1, ControlSecond, 0.5f);

        //second, from star position => second ControlFirst => second ControlThird => second destination
        Vector3 ControlSixth = Vector3.Lerp(ControlThird, ControlSecond, 0.5f);
        Vector3 ControlSeventh = Vector3.Lerp(ControlFirst, ControlForth, 0.35f);

        Vector3[] path = GUIBezierPathTool.bezierPathForPoints(new Vector3[] { pos1, ControlSixth, ControlSecond, ControlSeventh, last }, 5);
        Sequence aseq = DOTween.Sequence();
        for (int i = 0; i < path.Length; ++i) {
            // Each point of the sampled path gets an equal share of the 0.65 s flight.
            aseq.Append(rt.DOMove(path[i], animateDuration / path.Length));
        }

        aseq.AppendCallback(() => {
            // Puts the star back on its cell at full alpha and hides it, then plays the landing
            // sound.
            rt.anchoredPosition = Vector2.zero;
            Color c = StarBonusImage.color;
            c.a = 1;
            StarBonusImage.color = c;
            StarBonusImage.enabled = false;
            starDurateAnimation = false;

            CoinSoundControl.Instance.PlayCoinDoneSound(0f);
        });
        aseq.SetDelay(delay);

        //只要animate star時被命中會自動引動的聲音(引動最密集是最早的值)
        CoinSoundControl.Instance.PlayCoinSound(delay);

        // Fades the star to 0.3 alpha over the last tenth of the flight, starting at 0.585 s plus
        // the delay and lasting 0.065 s.
        StarBonusImage.DOFade(0.3f, 0.1f * animateDuration).SetDelay(0.9f * animateDuration + delay);
    }
}
