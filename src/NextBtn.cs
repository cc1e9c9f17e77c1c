/*
 * Next or collect button shown after a level. The SetView methods choose whether the next text or
 * the collect object is visible. OnEnable restores the button image and makes it tappable, and
 * OnDisable makes it untappable. PlayCoinAnimation hides the image and collect object and sends
 * five coins from random spots around coinGeneratePlace along a curved path to coinTarget, growing
 * and fading on the way, with sounds at launch and arrival.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NextBtn : MonoBehaviour {
    [SerializeField]
    private GameObject nextTextObj;
    [SerializeField]
    private GameObject collectObj;
    [SerializeField]
    private RectTransform coinGeneratePlace;
    [SerializeField]
    private GameObject coinPrefab;
    [SerializeField]
    private Transform coinTarget;
    [SerializeField]
    private Text collectText;

    Image btnImg;
    Button btn;

    /// <summary>
    /// Falls back to the Text on collectObj when none is set in the inspector.
    /// </summary>
    Text CollectText
    {
        get
        {
            if (collectText == null)
            {
                collectText = collectObj.GetComponent<Text>();
            }
            return collectText;
        }
    }



    /// <summary>
    /// Seconds each coin takes to fly, scale and fade.
    /// </summary>
    float duration = 0.4f;
    public void SetViewAsNext()
    {
        nextTextObj.SetActive(true);
        collectObj.SetActive(false);
    }
    public void SetViewAsLevelCompleted()
    {
        nextTextObj.SetActive(true);
        collectObj.SetActive(false);
    }
    public void SetViewAsCollectBonusLevelCompleted()
    {
        nextTextObj.SetActive(false);
        collectObj.SetActive(true);
    }

    void OnEnable()
    {
        if (btn == null)
        {
            btn = GetComponent<Button>();
        }
        if (btnImg == null)
        {
            btnImg = GetComponent<Image>();
        }
        // PlayCoinAnimation hides the image, so it is shown again each time the button is enabled.
        if (btnImg.enabled == false)
        {
            btnImg.enabled = true;
        }
        btn.interactable = true;
    }


    void OnDisable()
    {
        if (btn == null)
        {
            btn = GetComponent<Button>();
        }
        btn.interactable = false;
    }

    public void PlayCoinAnimation()
    {
        // btnImg is fetched in OnEnable, so this relies on the button having been enabled at least
        // once.
        btnImg.enabled = false;
        collectObj.SetActive(false);

        // Coins start within half the width of coinGeneratePlace on both axes; a 200-wide area
        // gives offsets from -100 to 100.
        float deviation = coinGeneratePlace.rect.width * 0.5f;
        float mindeviation = -deviation;
        int coinCount = 5;
        for (int i = 0; i < coinCount; i++)
        {
            GameObject coinObj = GameObject.Instantiate(coinPrefab);
            coinObj.transform.SetParent(this.transform, false);
            coinObj.transform.localPosition = Vector3.zero;
            coinObj.transform.localScale = Vector3.one * Random.Range(0.45f, 0.55f);
            RectTransform trans = (RectTransform)coinObj.transform;
            Image img = coinObj.GetComponent<Image>();
            trans.anchoredPosition = new Vector2(coinGeneratePlace.anchoredPosition.x + Random.Range(mindeviation, deviation), coinGeneratePlace.anchoredPosition.y + Random.Range(mindeviation, deviation));
            coinObj.SetActive(true);

            Vector3 p0 = coinObj.transform.position;
            Vector3 p3 = coinTarget.position;

            Vector3 mid = Vector3.zero;
            // The control point moves 60% of the way from the corner with the smaller x and y
            // toward the midpoint, so the path bows toward that corner instead of running
            // straight.
            Vector3 pc = new Vector3(Mathf.Min(p0.x, p3.x), Mathf.Min(p0.y, p3.y), p0.z);
            Vector3 tmid = Vector3.Lerp(p0, p3, 0.5f);
            mid = Vector3.Lerp(pc, tmid, 0.6f);

            Vector3[] v = GUIBezierPathTool.bezierPathForPoints(new Vector3[] { p0, mid, p3 }, 5);

            Sequence xSeq = DOTween.Sequence();
            int cnt;
            for (cnt = 0; cnt < v.Length; cnt++)
            {
                // Each point gets an equal share of duration, so the whole flight lasts duration
                // however many points the path tool returns.
                xSeq.Append(coinObj.transform.DOMove(v[cnt], duration / v.Length));
            }
            xSeq.AppendCallback(() =>
            {
                SingleInstance<CoinSoundControl>.Instance.PlayCoinDoneSound(0);
                GameObject.Destroy(coinObj, 0.1f);
            });
            // Coin i starts 0.02 times i seconds later, so the five coins launch over 0.08 s;
            // sound, scale and fade use the same delay.
            xSeq.SetDelay(i * 0.02f);

            SingleInstance<CoinSoundControl>.Instance.PlayCoinSound(i * 0.02f);
            Sequence scaleSeq = DOTween.Sequence();
            scaleSeq.Append(trans.DOScale(Vector3.one * 0.7f, duration));
            scaleSeq.SetDelay(i * 0.02f);

            Sequence alphaSeq = DOTween.Sequence();
            // Fades to full opacity over the first half, then to transparent over the second.
            alphaSeq.Append(img.DOFade(1.0f, duration * 0.5f));
            alphaSeq.Append(img.DOFade(0.0f, duration * 0.5f));
            alphaSeq.SetDelay(i * 0.02f);
        }
    }
}
