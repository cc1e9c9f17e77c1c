/*
 * Puts its GameObject on the UIViewController presending stack while enabled and removes that
 * entry when disabled; CloseView does nothing.
 */
using UnityEngine;

public class GuiPopStackView : MonoBehaviour, IPopupView
{
    void OnEnable()
    {
        SingleInstance<UIViewController>.Instance.PushViewToPresendingStack(this.gameObject);
    }
    void OnDisable()
    {
        SingleInstance<UIViewController>.Instance.PopPresendingViewMatchGameObject(this.gameObject);
    }

    public void CloseView()
    {
    }
}
