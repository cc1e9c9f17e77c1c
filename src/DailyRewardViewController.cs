/*
 * Runs a daily gift popup. On start it draws one weighted reward from the game config and gives it
 * to every candidate box, so whichever box the player picks yields the same reward. Box events
 * drive the rest: picking a box abandons the others, and opening it plays particles and then
 * reveals either a spinning coin amount or a half-price-hints offer, followed by the collect
 * button. Collecting, or finishing a reward video, credits the reward, flies coins to a target and
 * disables the popup a second later. Several steps are scheduled with Invoke by method name, so
 * renaming those methods breaks them silently.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ArabicSupport;

public class DailyRewardViewController : MonoBehaviour,IPopupView
{
    [SerializeField]
    private DailyRewardItem dailyReward;
    [SerializeField]
    private DailyRewardBox[] candicateBoxs;
    [SerializeField]
    private DailyRewardBox selectedBoxs;
    [SerializeField]
    Text msgText;
    [SerializeField]
    Text rewardText;
    [Header("开启礼物盒-粒子")]
    [SerializeField]
    GameObject[] particleObjects;
    [Header("开启礼物盒-金币")]
    [SerializeField]
    GameObject rotateCoinObject;
    [SerializeField]
    CanvasGroup rotateCoinCanvasGroup;
    [SerializeField]
    RectTransform rotateCoinRect;
    [Header("开启礼物盒-半价便当")]
    [SerializeField]
    GameObject halfPriceObject;
    [SerializeField]
    CanvasGroup halfPriceCanvasGroup;
    [SerializeField]
    RectTransform halfPriceRect;
    [SerializeField]
    Text halfPriceText;
    [SerializeField]
    Text normalPriceText;
    [SerializeField]
    Text halfPriceMessageText;

    [SerializeField]
    GameObject WatchVideoBtnObject;
    [SerializeField]
    RectTransform CollectBtnRect;

    [SerializeField]
    RectTransform coinGeneratePlace;
    [SerializeField]
    GameObject coinPrefab;
    [SerializeField]
    GameObject coinParticle;
    [SerializeField]
    Transform coinTarget;
    /// <summary>
    /// These flags make TakeReward and WatchVideo act only on their first click; nothing resets
    /// them, so each works once per instance.
    /// </summary>
    private bool didClickCollect = false;
    private bool didClickWatchVideo = false;

    /// <summary>
    /// Total flight time in seconds for each coin and for the particle; the path segments split it
    /// evenly.
    /// </summary>
    float duration = 0.5f;
   
    /// <summary>
    /// Picks one DailyReward entry by weight. The prob values become a running total scaled to
    /// 1000, then a random integer selects the first bucket it falls below. At least one entry is
    /// needed, because index 0 is read whatever the draw.
    /// </summary>
    private void calculateDailyReward()
    {
        float totalProbability = 0f;
        float[] probabilityArray = new float[SingleInstance<GameConfig>.Instance.DailyReward.Length];
        for (int i = 0; i < SingleInstance<GameConfig>.Instance.DailyReward.Length; i++)
        {
            totalProbability += SingleInstance<GameConfig>.Instance.DailyReward[i].prob;
        }
        float incresProbability = 0f;
        for (int i = 0; i < SingleInstance<GameConfig>.Instance.DailyReward.Length; i++)
        {
            incresProbability += SingleInstance<GameConfig>.Instance.DailyReward[i].prob;
            // With probs 1 and 3 the total is 4 and the array becomes 250 and 1000, so draws 0-249
            // give entry 0 and 250-999 give entry 1. If every prob is 0, the division gives NaN,
            // no comparison succeeds and entry 0 is kept.
            probabilityArray[i] = incresProbability / (totalProbability) * 1000;
        }
        // The integer Range excludes its maximum, so the draw is 0..999 and, with a positive
        // total, always falls below the last bucket's 1000.
        int random = Random.Range(0, 1000);
        int index = 0;
        for (int i = 0; i < probabilityArray.Length; i++)
        {
            if (random < probabilityArray[i])
            {
                index = i;
                break;
            }
        }
        dailyReward = SingleInstance<GameConfig>.Instance.DailyReward[index];
    }

    // Use this for initialization
    void Start()
    {
        // The reward must be drawn before the loop below copies it into the boxes.
        calculateDailyReward();
        for (int i = 0; i < candicateBoxs.Length; i++)
        {
            // Each box reports its own selection and opening back through these events.
            candicateBoxs[i].onSelectSelfAsDailyReward += PickABox;
            candicateBoxs[i].onOpenGiftBox += openGiftBox;
            candicateBoxs[i].reward = dailyReward;
        }
       
    }

    void OnEnable()
    {
        // Registers the popup on the UI controller's presenting stack while it is visible;
        // OnDisable removes it, and DisableSelf triggers that after a reward is taken.
        SingleInstance<UIViewController>.Instance.PushViewToPresendingStack(gameObject);
        SingleInstance<SoundManager>.Instance.PlayAudioEffect("dailyreward",false);
    }

    void OnDisable()
    {
        SingleInstance<UIViewController>.Instance.PopPresendingViewMatchGameObject(gameObject);
    }

    public void CloseView()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Called from a box's selection event. The message fades out first and only on completion gets
    /// the congratulation text and a new position, so the swap is never seen. ShowRotateCoin is
    /// what fades it back in.
    /// </summary>
    public void PickABox(DailyRewardBox box)
    {
        msgText.DOFade(0f, 0.3f).OnComplete(() =>
        {
            msgText.text = ArabicFixer.Fix(GameData.language_congratulation);
            msgText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 200f);
        });
        for (int i = 0;i < candicateBoxs.Length;i++)
        {
            if(box != candicateBoxs[i])
            {
                candicateBoxs[i].Abandon();
            }else
            {
                // Remembered so the reveal methods can fade the chosen box out later.
                selectedBoxs = candicateBoxs[i];
            }
        }
    }

    private void openGiftBox()
    {
        AfterOpenGiftBox();
        SingleInstance<SoundManager>.Instance.PlayAudioEffect("openbox",false);
    }

    private void AfterOpenGiftBox()
    {
        // Only the exact string "coins" means a coin reward; any other type takes the
        // half-price-hints path.
        if(dailyReward.type.Equals("coins"))
        {
            for (int i = 0; i < particleObjects.Length; i++)
            {
                particleObjects[i].SetActive(true);
            }
            // The reveal starts 0.15 s after the burst, and the particles are switched off at 0.5
            // s; Invoke looks the methods up by name.
            Invoke("ShowRotateCoin", 0.15f);
            Invoke("HideParticle", 0.5f);
        }else
        {
            for (int i = 0; i < particleObjects.Length; i++)
            {
                particleObjects[i].SetActive(true);
            }
            Invoke("ShowHalfPriceObject", 0.15f);
            Invoke("HideParticle", 0.5f);
        }
    }
    
    private void HideParticle()
    {
        for(int i = 0;i < particleObjects.Length; i++)
        {
            particleObjects[i].SetActive(false);
        }     
    }

    private void ShowRotateCoin()
    {
        // Puts the reward count after a plus sign, so a count of 50 shows "+50".
        rewardText.text = string.Format("+{0}", dailyReward.count);
        msgText.DOFade(1f,0.5f);
        rotateCoinObject.SetActive(true);
        rotateCoinCanvasGroup.DOFade(1f,0.1f);
        // FadeOut is called by name on the chosen box after 0.2 s, while the reveal is already
        // fading in.
        selectedBoxs.Invoke("FadeOut", 0.2f);
        // The coin rises to y 85 over 0.4 s, then drops back to 0 while scaling to full size, and
        // the button appears as that second phase starts.
        rotateCoinRect.DOAnchorPosY(85f, 0.4f).OnComplete(() =>
        {
            rotateCoinRect.DOAnchorPosY(0, 0.5f);
            rotateCoinRect.DOScale(Vector3.one, 0.5f);
            ShowButton();
        });
    }

    private void ShowHalfPriceObject()
    {
        // Halving uses float arithmetic, so an odd cost such as 25 shows as 12.5 next to the
        // normal 25.
        halfPriceText.text = (SingleInstance<GameConfig>.Instance.HintRequiredCoins * 0.5f).ToString();
        normalPriceText.text = SingleInstance<GameConfig>.Instance.HintRequiredCoins.ToString();
        // The count is read as minutes here; StartHalfPriceHint multiplies the same value by 60.
        halfPriceMessageText.text = string.Format("Half price hints for {0} minutes!", dailyReward.count);
        halfPriceObject.SetActive(true);
        halfPriceRect.DOScale(Vector3.one, 0.5f);
        selectedBoxs.Invoke("FadeOut", 0.2f);
        halfPriceCanvasGroup.DOFade(1f, 0.5f).OnComplete(() =>
        {
            ShowButton();
        });
    }

    /// <summary>
    /// Collect button handler; the flag makes repeated taps during the one-second exit do nothing.
    /// </summary>
    public void TakeReward()
    {
        if(didClickCollect)
        {
            return;
        }
        didClickCollect = true;
        // Coins are credited at once and then animated; any other type starts the half-price
        // countdown. DisableSelf waits 1 s so the coin flight (0.5 s plus stagger) can finish
        // first.
        if(dailyReward.type.Equals("coins"))
        {
            SingleInstance<GameData>.Instance.GetCoin(dailyReward.count);
            PlayGetCoinAnimation();
        }else
        {
            StartHalfPriceHint();
        }
        Invoke("DisableSelf",1f);
    }

    public void WatchVideo()
    {
        if(didClickWatchVideo)
        {
            return;
        }
        didClickWatchVideo = true;
        // Both handlers are added to the shared event handler and capture this popup. On
        // completion the grant is twice the reward minus VideoRewardCoins: count 50 with
        // VideoRewardCoins 20 gives 80. An interrupted video still grants the plain count.
        SingleInstance<GUIEventHandler>.Instance.onRewardVideoCompleted += (() =>
        {
            SingleInstance<GameData>.Instance.GetCoin(dailyReward.count * 2 - SingleInstance<GameConfig>.Instance.VideoRewardCoins);
            PlayGetCoinAnimation();
            Invoke("DisableSelf", 1f);
        });
        SingleInstance<GUIEventHandler>.Instance.onRewardVideoInterrupted += (() =>
        {
            SingleInstance<GameData>.Instance.GetCoin(dailyReward.count);
            PlayGetCoinAnimation();
            Invoke("DisableSelf", 1f);
        });
        // The handlers above run only when one of the two events is raised later.
        SingleInstance<AdController>.Instance.TryShowRewardVideo();
    }

    private void ShowButton()
    {
        // Only the collect button is left visible, placed at y 60.
        WatchVideoBtnObject.SetActive(false);
        CollectBtnRect.gameObject.SetActive(true);
        CollectBtnRect.anchoredPosition = new Vector2(0,60);
    }

    private void PlayGetCoinAnimation()
    {
        PlayCoinAnimation();
        AnimateParticle();
    }

    private void DisableSelf()
    {
        gameObject.SetActive(false);
    }

    public void StartHalfPriceHint()
    {
        // Converts the reward count from minutes by multiplying by 60, so 15 becomes 900 passed to
        // the countdown.
        SingleInstance<GameData>.Instance.StartHalfPriceCountdown(dailyReward.count * 60);
    }

    /// <summary>
    /// Spawns five coins under this popup at random points around coinGeneratePlace, then flies
    /// each along a curved path to coinTarget. Coin i starts after i×0.02 s, so the last one starts
    /// 0.08 s late.
    /// </summary>
    public void PlayCoinAnimation()
    {
        float halfWidth = coinGeneratePlace.rect.width * 0.5f;
        float offset = -halfWidth;
        int count = 5;
        for (int i = 0; i < count; i++)
        {
            GameObject coin = Instantiate(coinPrefab);
            // With worldPositionStays false, the coin keeps its local layout under the popup
            // instead of its world transform.
            coin.transform.SetParent(transform,false);
            coin.transform.localPosition = Vector3.zero;
            coin.transform.localScale = Vector3.one * Random.Range(300f / 390f, 303f / 390f);
            RectTransform rect = (RectTransform)coin.transform;
            Image image = coin.GetComponent<Image>();
            // Both axes use the width of coinGeneratePlace as the spread, giving a width-by-width
            // square centred on its anchored position.
            rect.anchoredPosition = new Vector2(coinGeneratePlace.anchoredPosition.x + Random.Range(offset, halfWidth), coinGeneratePlace.anchoredPosition.y + Random.Range(offset, halfWidth));
            coin.SetActive(true);

            Vector3 start = coin.transform.position;
            Vector3 end = coinTarget.position;
            Vector3 middlePoint = Vector3.zero;
            // The control point sits 60% of the way from the lower-left corner of the start/end
            // box to their midpoint, which bows the curve toward that corner.
            Vector3 leftpoint = new Vector3(Mathf.Min(start.x,end.x), Mathf.Min(start.y, end.y), start.z);
            Vector3 middle = Vector3.Lerp(start, end, 0.5f);
            middlePoint = Vector3.Lerp(leftpoint, middle, 0.6f);
            // Each sampled point becomes one DOMove step lasting duration divided by the point
            // count, so the whole flight lasts 0.5 s however many points come back.
            Vector3[] paths = GUIBezierPathTool.bezierPathForPoints(new Vector3[] { start, middlePoint, end }, 5);
            Sequence sequence = DOTween.Sequence();
            for (int j = 0; j < paths.Length; j++)
            {
                sequence.Append(coin.transform.DOMove(paths[j], duration / paths.Length));
            }
            // On arrival the done sound plays and the coin is destroyed 0.1 s later.
            sequence.AppendCallback(() =>
            {
                SingleInstance<CoinSoundControl>.Instance.PlayCoinDoneSound(0f);
                Destroy(coin,0.1f);
            });
            sequence.SetDelay(i * 0.02f);
            SingleInstance<CoinSoundControl>.Instance.PlayCoinSound(i * 0.02f);
            Sequence sequenceAlpha = DOTween.Sequence();

            // The fade runs alongside the movement with the same delay: opaque over 0.4 s, then
            // out over the last 0.1 s.
            sequenceAlpha.Append(image.DOFade(1f, duration * 0.8f));
            sequenceAlpha.Append(image.DOFade(0f, duration * 0.2f));
            sequenceAlpha.SetDelay(i * 0.02f);
        }
    }

    /// <summary>
    /// Moves the single coinParticle along the same kind of curve. At the end it is hidden and
    /// reset to its local origin, so the next run starts from the same place.
    /// </summary>
    public void AnimateParticle()
    {
        coinParticle.SetActive(true);
        Vector3 start = coinParticle.transform.position;
        Vector3 end = coinTarget.position;
        Vector3 middlePoint = Vector3.zero;
        Vector3 leftpoint = new Vector3(Mathf.Min(start.x, end.x), Mathf.Min(start.y, end.y), start.z);
        Vector3 middle = Vector3.Lerp(start, end, 0.5f);
        middlePoint = Vector3.Lerp(leftpoint, middle, 0.6f);
        Vector3[] paths = GUIBezierPathTool.bezierPathForPoints(new Vector3[] { start, middlePoint, end }, 5);
        Sequence sequence = DOTween.Sequence();
        for (int j = 0; j < paths.Length; j++)
        {
            sequence.Append(coinParticle.transform.DOMove(paths[j], duration / paths.Length));
        }
        sequence.AppendCallback(() =>
        {
            coinParticle.SetActive(false);
            coinParticle.transform.localPosition = Vector3.zero;
        });
    }
}
