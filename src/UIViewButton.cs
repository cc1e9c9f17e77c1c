/*
 * Adds press feedback to a UI element through its EventTrigger: a pressed image shown while the
 * pointer is down and, optionally, a pop scale on click. Start registers the down, up and click
 * entries, so the public handlers run from those events.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DG.Tweening;

[RequireComponent(typeof(EventTrigger))]
public class UIViewButton : MonoBehaviour {

    [SerializeField]
    private Image pointerDownImage;

    private bool pointerDown = false;

    [SerializeField]
    bool ScaleWhenPointerClick = true;
    [SerializeField]
    bool DelayShowPointerDownImage = true;

	void Start(){
        EventTrigger trigger = GetComponent<EventTrigger>();
        EventTrigger.Entry pointerDownEntry = new EventTrigger.Entry();
        pointerDownEntry.eventID = EventTriggerType.PointerDown;
        pointerDownEntry.callback.AddListener((BaseEventData arg0) =>
        {
            PointerDown();
        });
        trigger.triggers.Add(pointerDownEntry);

        EventTrigger.Entry pointerUpEntry = new EventTrigger.Entry();
        pointerUpEntry.eventID = EventTriggerType.PointerUp;
        pointerUpEntry.callback.AddListener((BaseEventData arg0) =>
        {
            PointerUp();
        });
        trigger.triggers.Add(pointerUpEntry);

        //Add Scale Effect When Pointer Click
        if(ScaleWhenPointerClick)
        {
            EventTrigger.Entry pointerClickEntry = new EventTrigger.Entry();
            pointerClickEntry.eventID = EventTriggerType.PointerClick;
            pointerClickEntry.callback.AddListener((BaseEventData arg0) =>
            {
                PointerClick();
            });
            trigger.triggers.Add(pointerClickEntry);
        }
    }

    public void PointerDown()
    {
        pointerDown = true;
        if (DelayShowPointerDownImage)
        {
            // With the delay, the image appears only if the pointer is still down after 0.3
            // seconds; a quick tap never shows it, because PointerUp cancels the pending call and
            // ShowPointerDownImage checks pointerDown.
            Invoke("ShowPointerDownImage", 0.3f);
        }else
        {
            ShowPointerDownImage();
        }
    }

    void ShowPointerDownImage()
    {
        if (pointerDown)
        {
            pointerDownImage.enabled = true;
        }
    }

    public void PointerUp()
    {
        pointerDown = false;
        if (DelayShowPointerDownImage)
        {
            CancelInvoke("ShowPointerDownImage");
        }
        // The image is hidden on every release, whether or not it was shown.
        pointerDownImage.enabled = false;
    }

    public void PointerClick()
    {
        // Grows to 1.25 times its size over 0.3 seconds, then returns to scale 1 over 0.25
        // seconds.
        transform.DOScale(Vector3.one * 1.25f, 0.3f).OnComplete(() =>
        {
            transform.DOScale(Vector3.one, 0.25f);
        });
    }
}
