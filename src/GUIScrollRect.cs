/*
 * A ScrollRect subclass whose drag handlers pass straight to the base class, plus a lazily found
 * parent ScrollRect.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GUIScrollRect : ScrollRect
{
    [SerializeField]
    private GameObject ParentScrollObject;

    private ScrollRect m_parentScrollRect;

    public ScrollRect ParentScrollRect
    {
        get
        {
            if (m_parentScrollRect == null)
            {
                // Looks up the object by tag rather than through the serialized field; later reads
                // reuse the cached component.
                m_parentScrollRect = GameObject.FindWithTag("DictionaryScrollView").GetComponent<ScrollRect>();
            }
            return m_parentScrollRect;
        }
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
    }

    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
    }
}
