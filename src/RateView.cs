/*
 * Runs a five-star rating popup. Tapping a star fills that star and the ones before it; Submit
 * shakes the stars when none was picked, and otherwise reports the rating and closes. While
 * enabled, the popup sits on UIViewController's presenting stack: OnEnable pushes it, and
 * CloseView pops it and deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;
using TORVONO;

/// <summary>
/// This class handles the rate view
/// </summary>
/// 
public class RateView : MonoBehaviour, IPopupView
{
    [SerializeField]
    private Sprite star;

    [SerializeField]
    private Sprite noStar;

    [SerializeField]
    private Image[] starImages;

    [SerializeField]
    private GUIRotateSeqenceAnimation[] starRotationController; //to shake stars

    [SerializeField]
    private GameObject waitASecondObj;

    [SerializeField]
    private GameObject mainViewObj;

    private bool didSelectStar = false;
    private int rateStar;

    private void OnEnable()
    {
        SingleInstance<UIViewController>.Instance.PushViewToPresendingStack(gameObject);
    }

    /// <summary>
    /// Sets the star number.
    /// </summary>
    /// <param name="idx">select star idx</param>
    public void SetStarNumber(int idx)
    {
        // idx is zero-based. Example: idx 2 fills stars 0 to 2, empties stars 3 and 4, and Submit
        // logs it as RateStar3.
        didSelectStar = true;
        for(int i = 0; i <= idx; i++)
        {
            starImages[i].sprite = star;
        }

        for(int j = idx + 1; j < starImages.Length; j++)
        {
            starImages[j].sprite = noStar;
        }

        rateStar = idx;
    }

    public void Submit()
    {
        if(didSelectStar == false)
        {
            ShakeStars();
            return;
        }

        SingleInstance<GUIEventHandler>.Instance.RateCompleted();

        // 4 is the top star and the only choice that calls InviteToGooglePlay.RateUs before
        // closing.
        if(rateStar == 4)
        {
            ShowInvitationView();
            
            CloseView();
        }
        else
        {
            CloseView();
        }

		TORVONO.FlurryAnalytics.Instance.LogEvent("RateStar" + (rateStar + 1));
    }

    public void CloseView()
    {
        SingleInstance<UIViewController>.Instance.PopPresendingViewMatchGameObject(gameObject);
        gameObject.SetActive(false);
    }

    private void ShowInvitationView()
    {
        InviteToGooglePlay.RateUs();
    }

    private void ShowSuggestionView()
    {
    }

    private void ShakeStars()
    {
        // An enabled last controller marks a shake in progress, so repeated taps do not restart
        // the 0.5 s timer.
        if (starRotationController[starRotationController.Length - 1].enabled)
        {
            return;
        }

        for(int i = 0; i < starRotationController.Length; i++)
        {
            starRotationController[i].enabled = true;
        }

        // Invoke looks up the method by this exact string.
        Invoke("TrunOffSkakeStars", 0.5f);

    }

    private void TrunOffSkakeStars()
    {
        for(int i = 0; i < starRotationController.Length; i++)
        {
            starRotationController[i].enabled = false;
        }
    }
}
