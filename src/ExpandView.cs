/*
 * Stretches its RectTransform over the whole parent on Start, pushing each edge one unit outward.
 */
using UnityEngine;

public class ExpandView : MonoBehaviour
{
    void Start()
    {
        this.layoutRect();
    }

    private void layoutRect()
    {
        RectTransform component = base.GetComponent<RectTransform>();
        component.anchorMin = Vector2.zero;
        component.anchorMax = Vector2.one;
        ExpandView.SetRect(component, -1f, -1f, -1f, -1f);
    }

    /// <summary>
    /// Right and top are negated into offsetMax, so positive values inset each edge and negative
    /// values push it out.
    /// </summary>
    public static void SetRect(RectTransform trs, float left, float top, float right, float bottom)
    {
        trs.offsetMin = new Vector2(left, bottom);
        trs.offsetMax = new Vector2(-right, -top);
    }
}
