/*
 * Reads a RectTransform's current rect size and changes its height; the width and height getters
 * return rect values, which already reflect anchors, offsets and sizeDelta.
 */
using UnityEngine;

namespace Easy.Dev
{
    /// <summary>
    /// RectTransform helpers called as extension methods; SetRect is ExpandView.SetRect.
    /// </summary>
    public static class RectTransformExtensions
    {
        public static void SetRect(this RectTransform trs, float left, float top, float right, float bottom)
        {
            ExpandView.SetRect(trs, left, top, right, bottom);
        }

        public static float GetWidth(this RectTransform trs)
        {
            return trs.rect.width;
        }

        public static float GetHeight(this RectTransform trs)
        {
            return trs.rect.height;
        }

        public static void SetHeight(this RectTransform trs, float height)
        {
            // Keeps the anchors where they are and adjusts sizeDelta around the pivot, so the
            // pivot's position stays fixed while the height changes.
            trs.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
        }
    }
}
