/*
 * Keeps the on-screen count of discovered bonus words and animates the button that shows it. A
 * newly found word is handed to FlyBonusWordController with UpdateText as the callback, so the
 * number changes only once the flying word lands. At level completion, DeliverBonusCredit flies up
 * to five coins from the button toward coinAnimationDestination. After the last coin arrives it
 * credits PlayerCoinManager with BonusWordNumber, then clears the count and the label. While the
 * FirstFoundBonusWord guide is shown, a Canvas is added to the parent to lift it to sorting order
 * 12, and it is removed when that guide closes.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;

//單例設計
public class BonusWordBtn : SingleInstance<BonusWordBtn>
{
    [SerializeField]
    Text bonusWordNumberText;

    [SerializeField]
    RectTransform self;

    [SerializeField]
    GameObject coinPrefab;

    [SerializeField]
    Transform coinAnimationDestination;

    //目前找到的Bonus word數量
    public int BonusWordNumber = 0;

    //轉換獲得單字獎勵的動畫秒數
    float coinAnimationDuration = 0.5f;

    //對外抓transform減少GetComponent次數
    Transform selfTransform;

    void Awake()
    {
        // Set in Awake so the singleton is already assigned when other objects run their Start
        // methods.
        Instance = this;
        selfTransform = transform;
    }

    void Start()
    {
        // Subscribed in Start rather than Awake so GuideViewController.Instance has already been
        // assigned in its own Awake.
        GuideViewController.Instance.onGuideViewPresent += OnGuideViewPresent;
        GuideViewController.Instance.onGuideViewDismiss += OnGuideViewDismiss;
    }

    //使用者查看到現有Bonus word時做的動畫
    public void BonusWordAlreadyExist(string str)
    {
        // Pulses the button to 110% over 0.2 s, then back to normal size over 0.1 s.
        self.DOScale(Vector3.one * 1.1f, 0.2f).OnComplete(() => {
            self.DOScale(Vector3.one, 0.1f);
        });
    }

    //發現新的Bonus word後 = 觸發飛字動畫
    public void FoundNewBonusWord()
    {
        // Takes the last entry of playerDiscoveredBonusWord, so this must be called after the new
        // word has been appended to that list.
        FlyBonusWordController.Instance.OnFoundNewBonusWord(
            WordDictionary.Instance.playerDiscoveredBonusWord[WordDictionary.Instance.playerDiscoveredBonusWord.Count - 1], self, UpdateText
        );
    }

    //飛字動畫測試
    public void FoundNewBonusWord_test()
    {
        FlyBonusWordController.Instance.OnFoundNewBonusWord(
            "FUCK", self, UpdateText
        );
    }

    //更新場景上的Bonus分數
    public void UpdateText()
    {
        // With no words the label is blanked, but BonusWordNumber keeps its previous value.
        if (WordDictionary.Instance.playerDiscoveredBonusWord.Count == 0)
        {
            bonusWordNumberText.text = string.Empty;
            return;
        }

        BonusWordNumber = WordDictionary.Instance.playerDiscoveredBonusWord.Count;
        bonusWordNumberText.text = BonusWordNumber.ToString();
    }

    //通關後開始播放金幣動畫搭配
    public void DeliverBonusCredit()
    {
        PlayCoinAnimation(() => {
            // BonusWordNumber is read when the last coin arrives, before the reset in that same
            // callback, so the full count is credited.
            PlayerCoinManager.Instance.PlayerFindBonusWord(BonusWordNumber);
        });
    }

    //在播放金幣動畫時決定金幣要生成幾顆
    void PlayCoinAnimation(Action callback)
    {
        //決定錢幣移動的軌跡 - start point
        Vector3 startPoint = transform.position;
        
        //決定錢幣移動的軌跡 - destination point
        Vector3 endPoint = coinAnimationDestination.position;

        //決定錢幣移動的軌跡 - control point
        Vector3 controlPoint01 = (startPoint + endPoint) / 2;
        // Raises the midpoint by half the start-to-end distance to arch the path: start (0,0) and
        // end (4,0) give the control point (2,2).
        controlPoint01.y += Vector3.Distance(startPoint, endPoint) / 2;

        //由錢幣移動三點決定錢幣軌跡
        Vector3[] path = GUIBezierPathTool.bezierPathForPoints(new Vector3[] { startPoint, controlPoint01, endPoint }, 10);

        //可以獲得數量的前提下設定為5(五顆已是極限)
        int coinCnt = Mathf.Min(BonusWordNumber, 5);
        // The coin count is capped at five, so 3 words give 3 coins and 8 give 5. With 0, no coin
        // is made, so the callback never runs and nothing is credited or reset.
        for (int i = 0; i < coinCnt; ++i)
        {
            // Instantiate a coin which is going to move along the path.
            GameObject coin = Instantiate(coinPrefab);
            // Passing false keeps the prefab's local layout relative to the button before its
            // position is zeroed.
            coin.transform.SetParent(selfTransform, false);
            coin.transform.localPosition = Vector3.zero;

            //動畫內容//
            RectTransform coinRect = (RectTransform)coin.transform;
            Image coinImage = coin.GetComponent<Image>();
            Color c = coinImage.color;
            c.a = 0.5f;
            coinImage.color = c;
            coinRect.anchoredPosition = Vector2.zero;
            coin.transform.localScale = Vector3.one * 0.5f;
            coin.SetActive(true);

            //金幣移動軌跡
            Sequence aseq = DOTween.Sequence();
            for (int j = 0; j < path.Length; ++j)
            {
                // Each path segment gets an equal share of 0.5 s, so a whole flight lasts about
                // half a second however many points the path has.
                aseq.Append(coin.transform.DOMove(path[j], coinAnimationDuration / path.Length));
            }

            //每顆金幣引動時
            aseq.AppendCallback(() => {
                CoinSoundControl.Instance.PlayCoinDoneSound(0f);
                // Each coin plays the done sound on arrival and is destroyed 0.1 s later.
                Destroy(coin, 0.1f);
            });
            // Coin i starts 0.1·i s late: with five coins, the last leaves at 0.4 s and lands at
            // about 0.9 s.
            aseq.SetDelay(i * 0.1f);

            CoinSoundControl.Instance.PlayCoinSound(i * 0.02f);

            //金幣縮放效果
            Sequence hseq = DOTween.Sequence();
            // Scale and fade run alongside the flight with the same delay. The coin grows from 0.5
            // to 0.7 and back, and fades from half alpha up to opaque and then out. Each half
            // takes 0.25 s.
            hseq.Append(coinRect.DOScale(Vector3.one * 0.7f, coinAnimationDuration * 0.5f));
            hseq.Append(coinRect.DOScale(Vector3.one * 0.5f, coinAnimationDuration * 0.5f));
            hseq.SetDelay(i * 0.1f);

            //金幣漸變色效果
            Sequence iseq = DOTween.Sequence();
            iseq.Append(coinImage.DOFade(1f, coinAnimationDuration * 0.5f));
            iseq.Append(coinImage.DOFade(0f, coinAnimationDuration * 0.5f));
            iseq.SetDelay(i * 0.1f);

            // The last coin has the largest delay and so lands last, which is why the credit and
            // reset are attached only to its sequence.
            if (i == coinCnt - 1)
            {
                aseq.AppendCallback(() => {
                    callback();
                    BonusWordNumber = 0;
                    bonusWordNumberText.text = string.Empty;
                });
            }
        }
    }

    void OnGuideViewPresent(string type)
    {
        //只有FirstFoundBonusWord教學時才需要把Bonus按鈕顯示在教學畫面之上
        if (type == null)
            return;
        if (!type.Equals("FirstFoundBonusWord"))
            return;

        // The added Canvas overrides the inherited sorting, so the button's parent draws at order
        // 12 during this guide.
        Canvas canvas = transform.parent.gameObject.AddComponent<Canvas>();
        canvas.overrideSorting = true;
        canvas.sortingOrder = 12;
    }

    void OnGuideViewDismiss(string type)
    {
        //FirstFoundBonusWord教學關閉時移除額外加上的Canvas
        if (type == null)
            return;
        if (!type.Equals("FirstFoundBonusWord"))
            return;
        // Removes the Canvas added in OnGuideViewPresent; other guide types leave it in place.
        Canvas canvas = transform.parent.gameObject.GetComponent<Canvas>();
        Destroy(canvas);
    }
}
