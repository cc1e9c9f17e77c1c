/*
 * Handles one letter tile in a swipe: pressing it, or dragging into it while pressed, adds its
 * letter and an anchor point through GameEventController, and re-entering the letter before the
 * last selected one removes the last. The private flag disableGesture blocks input; it is set by
 * level or word-collect completion, the game view leaving, popups, most guide views and
 * DisableButtonFor, and cleared on enable, popup clear, most guide dismissals and the delayed
 * EnableButton. Select and Cancel switch the tile's highlighted look.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class WordGestureReceiver : MonoBehaviour
{
    private RectTransform self;

    public bool didAddToList;

    public char character;

    public UnityEngine.UI.Image wordBackground;
    public UnityEngine.UI.Text letterText;
    public bool textColorIsBlack;

    private bool _dg;

    private void Start()
    {
        self = GetComponent<RectTransform> ();
        SingleInstance<GameEventController>.Instance.onLevelCompleted += () => { disableGesture = true; };
        SingleInstance<PlayGameViewController>.Instance.onViewWillDisAppear += OnViewWillDisappear;
    }

    private void OnEnable()
    {
        // Enabling clears the block, so a tile shown again accepts input even if it was blocked
        // when hidden.
        disableGesture = false;
        SingleInstance<UIViewController>.Instance.onPopupViewClear += onPopupViewClear;
        SingleInstance<UIViewController>.Instance.onPopupViewOnScreen += onPopupViewOnScreen;
        
        SingleInstance<GuideViewController>.Instance.onGuideViewPresent += onGuideViewPresent;
        SingleInstance<GuideViewController>.Instance.onGuideViewDismiss += onGuideViewDismiss;
        
        SingleInstance<GameEventController>.Instance.onWordCollectCompleted += disableButtonOnGameComplete;
    }

    private void OnDisable()
    {
        SingleInstance<UIViewController>.Instance.onPopupViewClear -= onPopupViewClear;
        SingleInstance<UIViewController>.Instance.onPopupViewOnScreen -= onPopupViewOnScreen;
        
        SingleInstance<GuideViewController>.Instance.onGuideViewPresent -= onGuideViewPresent;
        SingleInstance<GuideViewController>.Instance.onGuideViewDismiss -= onGuideViewDismiss;
        
        SingleInstance<GameEventController>.Instance.onWordCollectCompleted -= disableButtonOnGameComplete;
        // Resets the highlight so a tile disabled mid-swipe does not stay looking selected.
        Cancel();
    }

    private void OnViewWillDisappear()
    {
        disableGesture = true;
    }

    private bool disableGesture
    {
        get { return _dg; }
        set { _dg = value; }
    }

    public void disableButtonOnGameComplete()
    {
        disableGesture = true;
    }

    public void DisableButtonFor(float delay)
    {
        disableGesture = true;
        // Invoke finds EnableButton by its name string; renaming that method stops the delayed
        // re-enable without a compile error.
        Invoke("EnableButton", delay);
    }

    void EnableButton()
    {
        disableGesture = false;
    }

    void onPopupViewClear()
    {
        disableGesture = false;
    }

    void onPopupViewOnScreen()
    {
        disableGesture = true;
    }

    void onGuideViewDismiss(string type)
    {
        // The two first-entry guide types leave the flag as it was, both on dismissal and on
        // presentation.
        if (type.Equals("FirstEnterGame1") || type.Equals("FirstEnterGame2"))
        {
            return;
        }
        disableGesture = false;
    }

    void onGuideViewPresent(string type)
    {
        if (type.Equals("FirstEnterGame1") || type.Equals("FirstEnterGame2"))
        {
            return;
        }
        disableGesture = true;
    }

    void OnMouseDown()
    {
        if(disableGesture)
        {
            return;
        }
        // Presses that land on a UI element are ignored.
        if (EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }
        // Sets the shared pressed flag that OnMouseEnter requires, so dragging onto other tiles
        // selects them.
        if (!SingleInstance<GestureController>.Instance.Pressed)
        {
            SingleInstance<GestureController>.Instance.Pressed = true;
        }
        // A press on a tile already selected in this swipe tries to unselect instead.
        if (!didAddToList)
        {
            didAddToList = true;
            SelectWord();
        }
        else
        {
            TryUnSelectWord();
        }
    }

    void OnMouseEnter()
    {
        if (disableGesture)
        {
            return;
        }
        // Entering a tile with no press in progress does nothing.
        if (!SingleInstance<GestureController>.Instance.Pressed)
        {
            return;
        }
        if (!didAddToList)
        {
            didAddToList = true;
            SelectWord();
        }
        else
        {
            TryUnSelectWord();
        }
    }

    //提取单词到指针
    void SelectWord()
    {
        SingleInstance<GameEventController>.Instance.AddWord(this);
        SingleInstance<GameEventController>.Instance.AddAnchorPoint(self.localPosition, false);
        // The effect name is "slide" followed by the current picked-letter count.
        SingleInstance<SoundManager>.Instance.PlayAudioEffect("slide" +SingleInstance<PickupedLetterHandler>.Instance.pickupedWords.Count,false);
    }

    //取消提取，当提取的单词出现在下标2
    //这是由于使用了盒子碰撞器，鼠标挪动时直线滑动导致
    void TryUnSelectWord()
    {
        // Only the tile whose position sits at index Count - 3 qualifies; with anchors [A, B, C,
        // P], Count 4, reentering B (index 1) removes C. IndexOf matches positions exactly.
        if (GUILinePath.Instance.anchorPointsList.Count <= 2)
        {
            return;
        }
        if (GUILinePath.Instance.anchorPointsList.IndexOf(self.localPosition) ==
            GUILinePath.Instance.anchorPointsList.Count - 1 - 2)
        {
            SingleInstance<GameEventController>.Instance.RemoveAnchorPoint(false);
            SingleInstance<SoundManager>.Instance.PlayAudioEffect("slide" +SingleInstance<PickupedLetterHandler>.Instance.pickupedWords.Count,false);
           
            return;
        }
    }

    public void Select()
    {
        if (textColorIsBlack)
        {
            // Black-text tiles switch to white while the background is shown.
            letterText.color = Color.white;
        }
        wordBackground.enabled = true;
    }

    public void Cancel()
    {
        if (textColorIsBlack)
        {
            letterText.color = Color.black;
        }
        else
        {
            letterText.color = Color.white;
        }

        wordBackground.enabled = false;
    }
}
