/*
 * Offers coins for watching a reward video and, when the video completes, flies coins toward the
 * object tagged CoinTarget. Each enable resets both guards, fills the message and button text,
 * pushes the view onto the UIViewController presenting stack and subscribes to the GUIEventHandler
 * video events. OnDisable undoes the stack entry and both subscriptions, so the handlers are added
 * once per enable. ShowVideo asks AdController for the video; completion runs PlayCoinAnimation,
 * which closes the view after the coins land, and interruption closes it at once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class RewardVideoFreeCoinView: MonoBehaviour, IPopupView
{
    [SerializeField]
    private ICloseView closeViewHandler;
    [SerializeField]
    private RectTransform coinGeneratePlace;
    [SerializeField]
    private GameObject coinPrefab;
    [SerializeField]private Text msg;
    [SerializeField]private Text btntxt;
    [SerializeField]private RectTransform coinRect;
    private Transform selfTransform;
    /// <summary>
    /// Set by close and by ShowVideo, so close acts only once and not at all after a video request.
    /// </summary>
    private bool didClose = false;
    private bool didShowVideo;
    // Use this for initialization
    void Awake(){
        selfTransform = transform;
    }
    void OnEnable(){
        if(closeViewHandler == null)
        {
            closeViewHandler = GetComponent<ICloseView>();
        }
        didClose = false;
        didShowVideo = false;
        setupMsg();
        SingleInstance<UIViewController>.Instance.PushViewToPresendingStack(gameObject);
        SingleInstance<GUIEventHandler>.Instance.onRewardVideoCompleted += PlayCoinAnimation;
        SingleInstance<GUIEventHandler>.Instance.onRewardVideoInterrupted += CloseAnyway;
    }
    void OnDisable(){
        SingleInstance<UIViewController>.Instance.PopPresendingViewMatchGameObject(gameObject);
        SingleInstance<GUIEventHandler>.Instance.onRewardVideoCompleted -= PlayCoinAnimation;
        SingleInstance<GUIEventHandler>.Instance.onRewardVideoInterrupted -= CloseAnyway;
    }

    /// <summary>
    /// Arabic text is shaped by ArabicFixer first, so the marker string is shaped the same way and
    /// then replaced with the count, instead of going through string.Format. The coin icon then
    /// shifts right with the number of digits: 250 lands at x = 0 and 7 at x = -35, while zero,
    /// negative or seven-digit counts keep the old position.
    /// </summary>
    void setupMsg(){
        if (BackgroundControl.is_ar_language) {
            msg.text = ArabicSupport.ArabicFixer.Fix(GameData.language_video_coins).Replace(ArabicSupport.ArabicFixer.Fix("لعبلعبلعبلعب"),SingleInstance<GameConfig>.Instance.VideoRewardCoins.ToString()+"");
        } else {
            msg.text = string.Format(GameData.language_video_coins,SingleInstance<GameConfig>.Instance.VideoRewardCoins);
        }
        btntxt.text = GameData.language_watch;
        if(SingleInstance<GameConfig>.Instance.VideoRewardCoins>0 && SingleInstance<GameConfig>.Instance.VideoRewardCoins < 10)
        {
            coinRect.anchoredPosition = new Vector2(-35,38.6f);
        }else
        if (SingleInstance<GameConfig>.Instance.VideoRewardCoins >= 10 && SingleInstance<GameConfig>.Instance.VideoRewardCoins < 100)
        {
            coinRect.anchoredPosition = new Vector2(-18, 38.6f);
        }else
        if (SingleInstance<GameConfig>.Instance.VideoRewardCoins>=100 && SingleInstance<GameConfig>.Instance.VideoRewardCoins < 1000)
        {
            coinRect.anchoredPosition = new Vector2(0, 38.6f);
        }else
        if (SingleInstance<GameConfig>.Instance.VideoRewardCoins >= 1000 && SingleInstance<GameConfig>.Instance.VideoRewardCoins < 10000)
        {
            coinRect.anchoredPosition = new Vector2(16, 38.6f);
        }else
        if (SingleInstance<GameConfig>.Instance.VideoRewardCoins >= 10000 && SingleInstance<GameConfig>.Instance.VideoRewardCoins < 100000)
        {
            coinRect.anchoredPosition = new Vector2(33, 38.6f);
        }else
        if (SingleInstance<GameConfig>.Instance.VideoRewardCoins >= 100000 && SingleInstance<GameConfig>.Instance.VideoRewardCoins < 1000000)
        {
            coinRect.anchoredPosition = new Vector2(51, 38.6f);
        }
    }

    public void close(){
        if(didClose)
        {
            return;
        }
        didClose = true;
        closeViewHandler.CloseView();
    }
    /// <summary>
    /// Setting didClose here makes later close calls do nothing, so once a video is requested the
    /// popup closes only through the completion or interruption handlers.
    /// </summary>
    public void ShowVideo(){
        if(didShowVideo)
        {
            return;
        }
        didShowVideo = true;
        didClose = true;
        SingleInstance<AdController>.Instance.TryShowRewardVideo();
    }

    public void CloseView()
    {
        close();
    }

    public void PlayCoinAnimation(){
        float size;
        // Spawn points are random within half the generate place's width on each side of its
        // anchored position.
        size = coinGeneratePlace.rect.width*0.5f;
        float offsetMin = -size;
        int count = 5;
        UnityEngine.Debug.Log("Reward:findcoin");
        var targetTransform = GameObject.FindGameObjectWithTag("CoinTarget").transform;

        float delay = .5f;

        for(int i =0;i<count;i++){
            GameObject coin = Instantiate(coinPrefab);
            coin.transform.SetParent(selfTransform, false);
            coin.transform.localPosition = Vector3.zero;
            coin.transform.localScale = Vector3.one * Random.Range(0.7692308f, 0.7769231f);

            RectTransform coinRect = (RectTransform)coin.transform;
            Image coinImage = coin.GetComponent<Image>();
            coinRect.anchoredPosition = new Vector2(coinGeneratePlace.anchoredPosition.x + Random.Range(offsetMin, size), coinGeneratePlace.anchoredPosition.y + Random.Range(offsetMin, size));
            coin.SetActive(true);

            //贝塞尔动画
            Vector3 point0 = coin.transform.position;
            Vector3 point1 = targetTransform.position;

            // The control point lies 60% of the way from the corner (min x, min y) of the two ends
            // to their midpoint: a start of (10,0) and a target of (0,10) give corner (0,0),
            // midpoint (5,5) and control (3,3).
            Vector3 pointControl = Vector3.zero;
            Vector3 pointcontrol1 = new Vector3(Mathf.Min(point0.x, point1.x), Mathf.Min(point0.y, point1.y), point0.z);
            Vector3 pointcontrol2 = Vector3.Lerp(point0, point1, 0.5f);
            pointControl = Vector3.Lerp(pointcontrol1, pointcontrol2, 0.6f);

            Vector3[] path = GUIBezierPathTool.bezierPathForPoints(new Vector3[] { point0, pointControl, point1 }, 5);

            Sequence sequence = DOTween.Sequence();
            // Each path point gets an equal slice of delay, so every flight lasts 0.5 seconds
            // whatever the point count.
            for (int j = 0; j < path.Length; j++)
            {
                sequence.Append(coin.transform.DOMove(path[j], delay/path.Length));
            }
          
            sequence.AppendCallback(() =>
            {
                SingleInstance< CoinSoundControl>.Instance. PlayCoinDoneSound();
                Destroy(coin, 0.1f);
            });

            // Coins start 0.02 seconds apart; the fade, 0.4 seconds in and 0.1 out, uses the same
            // offset and total length as the flight.
            sequence.SetDelay(i * 0.02f);
            SingleInstance<CoinSoundControl>.Instance.PlayCoinSound(i * 0.02f);
            Sequence fadeSequence = DOTween.Sequence();
            fadeSequence.Append(DG.Tweening.ShortcutExtensions46.DOFade(coinImage,1,delay*0.8f));
            fadeSequence.Append(DG.Tweening.ShortcutExtensions46.DOFade(coinImage, 0f, delay * 0.2f));
            fadeSequence.SetDelay(i*0.02f);
        }
        UnityEngine.Debug.Log("Reward:endanim");
        // Closing at 0.75 seconds lets the last coin, started 0.08 seconds late, finish its
        // flight.
        Invoke("CloseAnyway", delay + 0.25f);
    }
    /// <summary>
    /// Goes straight to the handler, past close's didClose guard, which ShowVideo has already set.
    /// </summary>
    void CloseAnyway(){
        UnityEngine.Debug.Log("Reward:closedialog");
        closeViewHandler.CloseView();
    }


}
