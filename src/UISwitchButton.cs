/*
 * Draws a two-state switch by placing the knob at one of two set positions and showing only the
 * matching label.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISwitchButton : MonoBehaviour
{
    [SerializeField]
    private RectTransform xiaobaidian;

    [SerializeField]
    private Vector2 onPosition;
    [SerializeField]
    private Vector2 offPosition;

    [SerializeField]
    private Text onText;
    [SerializeField]
    private Text offText;

    private Image _btnImage;

    private Image btnImage
    {
        get
        {
            if (_btnImage == null)
            {
                _btnImage = GetComponent<Image>();
            }

            return _btnImage;
        }
    }

    /// <summary>
    /// Only the knob position and label visibility change; no state is stored, so the state must be
    /// passed on each call.
    /// </summary>
    public void SetButtonState(bool isOn)
    {     
        xiaobaidian.anchoredPosition = isOn ? onPosition : offPosition;
        onText.enabled = isOn;
        offText.enabled = !isOn;

    }
}
