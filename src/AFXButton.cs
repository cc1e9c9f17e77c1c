using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class handled the UI Button click AFX.
/// 
/// Usage: Attach this monobehavior to a button and select AFX type.
/// 
/// </summary>
/// 
[RequireComponent (typeof(Button))]
public class AFXButton : MonoBehaviour
{
    public UIAFX UIAFXType = UIAFX.ui_click;

    /// <summary>
    /// The listener is added in Start, so clicks before the first frame play no sound.
    /// RequireComponent makes the null check redundant but harmless.
    /// </summary>
    void Start()
    {
        Button bt = GetComponent<Button>();
        if (bt != null)
        {
            bt.onClick.AddListener(OnClickListener);
        }
    }

    private void OnClickListener()
    {
        SingleInstance<SoundManager>.Instance.PlayUISoundEffect(UIAFXType);
    }
}
