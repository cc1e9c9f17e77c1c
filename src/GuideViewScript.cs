/*
 * Tells GuideViewController when the guide of the given type is shown or dismissed. It hides the
 * foreground pop view while enabled and shows it again on disable, and each of these two steps can
 * be turned off by its flag.
 */
using UnityEngine;

public class GuideViewScript : MonoBehaviour
{
    [SerializeField] string guideViewType;
    public bool HidePopViewOnEnable = true;
    public bool ShowPopViewOnDisable = true;

    void OnEnable()
    {
        SingleInstance<GuideViewController>.Instance.GuideViewPresent(guideViewType);
        if (HidePopViewOnEnable)
        {
            SingleInstance<UIViewController>.Instance.HideForegroundPopView();
        }
    }
    void OnDisable()
    {
        SingleInstance<GuideViewController>.Instance.GuideViewDismiss(guideViewType);
        if (ShowPopViewOnDisable)
        {
            SingleInstance<UIViewController>.Instance.ShowForegroundPopView();
        }
    }
}
