/*
 * Applies coin rewards and costs to GameData using amounts from GameConfig, and plays a short
 * flying-coin animation when a reward video completes. Each reward method multiplies a config
 * amount by a count where one applies. PlayCoinAnimation spawns coins under playViewPlace around
 * coinGeneratePlace and tweens them with DOTween along a curved path to coinTarget, destroying
 * each coin on arrival.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PlayerCoinManager : SingleInstance<PlayerCoinManager>
{

	public RectTransform coinGeneratePlace;
	public RectTransform playViewPlace;
	
	public Object coinPrefab;
	public Transform coinTarget;

	void Awake ()
	{
		SingleInstance<PlayerCoinManager>.Instance = this;
	}

	void Start ()
	{
		SingleInstance<GUIEventHandler>.Instance.onRewardVideoCompleted += PlayerWatchRewardVideo;
	}



	public void PlayerUseAHint ()
	{
		// The cost is the base hint price times the current multiplier; for example, a base of 25
		// with a multiplier of 2 spends 50.
		SingleInstance<GameData>.Instance.SpendCoin (SingleInstance<GameConfig>.Instance.HintRequiredCoins * SingleInstance<GameData>.Instance.HintCostMultiply);
	}

	public void PlayerFindBonusWord (int bonusWordCnt)
	{
		SingleInstance<GameData>.Instance.GetCoin (bonusWordCnt * SingleInstance<GameConfig>.Instance.BonusWordRewardCoins);
	}

	public void PlayerRevealStarWord (int starWordLength)
	{
		// Paid per letter: a 5-letter star word at 2 coins per letter gives 10.
		SingleInstance<GameData>.Instance.GetCoin (starWordLength * SingleInstance<GameConfig>.Instance.StarWordLetterRewardCoins);
	}

	public void PlayerFinishChapter ()
	{
		
		SingleInstance<GameData>.Instance.GetCoin (SingleInstance<GameConfig>.Instance.ChapterRewardCoins);
	}

	public void PlayerWatchRewardVideo ()
	{
		
		SingleInstance<GameData>.Instance.GetCoin (SingleInstance<GameConfig>.Instance.VideoRewardCoins);

		this.PlayCoinAnimation();
	}

    /// <summary>
    /// play coin animation flying from the generate place to the coin target
    /// </summary>
    public void PlayCoinAnimation()
    {
        if (this.coinGeneratePlace == null || this.playViewPlace == null || this.coinPrefab == null
            || this.coinTarget == null)
        {
            return;
        }

        // Total flight time in seconds. Each path segment gets an equal share, so the whole path
        // takes this long whatever its point count.
        float radio = 0.5f;

        var coinGenRect = coinGeneratePlace.rect;
        // Spawn offsets run from minus to plus half the generator width on both axes, so a width
        // of 200 gives offsets between -100 and 100.
        var randomXYRange = coinGenRect.width * 0.5f;

        var minXPosition = -1.0f * randomXYRange;
        int coinCount = 5;

        for (int i = 0; i < coinCount; i++)
        {
            var coinGameObject = (GameObject)Object.Instantiate(this.coinPrefab);
            coinGameObject.transform.SetParent(this.playViewPlace, false);
            coinGameObject.transform.localPosition = Vector3.zero;
            coinGameObject.transform.localScale = Vector3.one * Random.Range(0.7692308f, 0.7769231f);

            // The prefab must carry a RectTransform for this cast and an Image for the fade.
            var coinRect = (RectTransform)coinGameObject.transform;
            var tweenText = coinGameObject.GetComponent<Image>();

            coinRect.anchoredPosition = new Vector2(coinGeneratePlace.anchoredPosition.x + Random.Range(minXPosition, randomXYRange),
                                                    coinGeneratePlace.anchoredPosition.y + Random.Range(minXPosition, randomXYRange));

            coinGameObject.SetActive(true);

            Vector3 startPos = coinGameObject.transform.position;
            Vector3 endPos = coinTarget.position;
            Vector3 middlePos = Vector3.zero;

            // The control point sits 60% of the way from the corner formed by the smaller x and y
            // to the straight-line midpoint. Start (10,0) and end (0,10) give corner (0,0),
            // midpoint (5,5) and control point (3,3), so the coin bows toward the lower left.
            Vector3 begin = new Vector3(Mathf.Min(startPos.x, endPos.x), Mathf.Min(startPos.y, endPos.y), startPos.z);
            Vector3 mid = Vector3.Lerp(startPos, endPos, 1f / 2);
            middlePos = Vector3.Lerp(begin, mid, 3f / 5);

            Vector3[] paths = GUIBezierPathTool.bezierPathForPoints(new Vector3[] {startPos, middlePos, endPos},5);


            Sequence seq = DOTween.Sequence();
            for (int j = 0; j < paths.Length; j++)
            {
                seq.Append(coinGameObject.transform.DOMove(paths[j], radio / paths.Length));
            }

            seq.AppendCallback(() =>
            {
                SingleInstance<CoinSoundControl>.Instance.PlayCoinDoneSound(0);
                Object.Destroy(coinGameObject, 0.1f);
            });
            // Each coin starts 0.02 seconds after the previous one, so the fifth waits 0.08
            // seconds; its sound and fade use the same delay.
            seq.SetDelay((i * 0.02f));
            SingleInstance<CoinSoundControl>.Instance.PlayCoinSound(i * 0.02f);

            Sequence sequenceText = DOTween.Sequence();

            // The fade takes 0.4 seconds and then 0.1 seconds, matching the 0.5-second flight.
            sequenceText.Append(tweenText.DOFade(1, radio * 0.8f));
            sequenceText.Append(tweenText.DOFade(0, radio * 0.2f));

            sequenceText.SetDelay((i * 0.02f));


        }

    }
}
