/*
 * Fills the bonus-word guide's message and button texts through ArabicFixer at start, then sets
 * its container's height from whether a banner ad is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using ArabicSupport;

public class BonusWordGuide : MonoBehaviour
{
    [SerializeField] RectTransform container; //Bonus guide container
    [SerializeField] Text msgTxt;
    [SerializeField] Text gotitText;

    // Start is called before the first frame update
    void Start()
    {
        msgTxt.text = ArabicFixer.Fix(GameData.language_bonus_found_guide);
        gotitText.text = ArabicFixer.Fix(GameData.language_got_it);
        if (SingleInstance<AdController>.Instance.ShouldShowBannerAD)
        {
            // Example: a banner height of 100 puts the container at 88.3 + 100 - 32.5 = 155.8.
            container.anchoredPosition = new Vector2(0, 88.3f + SingleInstance<AdManager>.Instance.UIBannerAdHeight - 32.5f);
        }
        else
        {
            container.anchoredPosition = new Vector2(0, 88.3f);
        }
    }
}
