/*
 * Drives GUIBezierPath from mouse input and letter tiles: a press appends an anchor at the
 * pointer, each held frame moves that last anchor, and release clears the curve. Each wordObject
 * tile adds its position as an anchor before the pointer point and records itself in Test.words in
 * the same order. The curve's remove and clear callbacks let Test reset the matching tiles'
 * didAddToList flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Test : MonoBehaviour
{
    //操作总开关
    public Camera cam;
    public RectTransform targetRect;
    public bool Pressed;
    private static Test mIns;

    public List<wordObject> words = new List<wordObject>();

    public static Test Instance
    {
        get
        {
            return mIns;
        }
    }

    void Start()
    {
        // Set in Start, so tiles reach Instance only after this Start has run.
        mIns = this;


        // GUIBezierPath assigns its instance in Awake, so it exists by the time this Start runs.
        GUIBezierPath.Instance.removeAnchorPointAction += removeWord;
        GUIBezierPath.Instance.cleanAllAnchotPointAction += cleanWords;
    }

    void OnDestroy()
    {
        GUIBezierPath.Instance.removeAnchorPointAction -= removeWord;
        GUIBezierPath.Instance.cleanAllAnchotPointAction -= cleanWords;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Pressed = true;
            Vector2 newMousePosition;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(targetRect, Input.mousePosition, cam, out newMousePosition);
            // Pointer anchors are appended at the end with z fixed at 1.
            GUIBezierPath.Instance.addAnchorPoint(new Vector3(newMousePosition.x, newMousePosition.y, 1f), true);

        }
        if (Input.GetMouseButton(0))
        {
            Vector2 newMousePosition;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(targetRect, Input.mousePosition, cam, out newMousePosition);
            // Moves the appended pointer anchor; tile anchors are inserted before it.
            GUIBezierPath.Instance.updateLastAnchorPoint(new Vector3(newMousePosition.x, newMousePosition.y, 1f));
        }
        if (Input.GetMouseButtonUp(0))
        {
            Pressed = false;
            GUIBezierPath.Instance.cleanAllAnchorPoints();
        }
    }


    // 因为擦除的操作都是都之前选择的字母是否在下标2
    // 所以当取消选定一个单词时，移除该单词
    private void removeWord(int idx)
    {
        // idx is the anchor index reported by removeAnchorPoint; words lists tiles in anchor order
        // without the trailing pointer point, so the same index names the tile. Example: anchors
        // [A, B, C, P] report 2, removing C.
        words[idx].didAddToList = false;
        words.RemoveAt(idx);
    }

    private void cleanWords()
    {
        // Every tile is reset so it can be picked again in the next swipe.
        foreach (var item in words)
        {
            item.didAddToList = false;
        }
        words.Clear();
    }
}


[Serializable]
public class wordObject : MonoBehaviour
{
    private RectTransform self;

    public bool didAddToList;

    void Start()
    {
        self = GetComponent<RectTransform>();
    }

    void OnMouseDown()
    {
        if (!Test.Instance.Pressed)
        {
            Test.Instance.Pressed = true;
        }
        if (!didAddToList)
        {
            didAddToList = true;
            Test.Instance.words.Add(this);
            // isMousePosition defaults to false, so the tile anchor goes before the pointer
            // anchor.
            GUIBezierPath.Instance.addAnchorPoint(self.localPosition);
        }
        else
        {
            if (GUIBezierPath.Instance.anchorPointsList.Count <= 2)
            {
                return;
            }
            // Reselecting the tile at Count - 3 drops the last tile; the Count <= 2 check above
            // keeps at least one tile.
            if (GUIBezierPath.Instance.anchorPointsList.IndexOf(self.localPosition) == GUIBezierPath.Instance.anchorPointsList.Count - 1 - 2)
            {
                GUIBezierPath.Instance.removeAnchorPoint();
                return;
            }
        }
    }

    void OnMouseEnter()
    {
        if (!Test.Instance.Pressed)
        {
            return;
        }
        if (!didAddToList)
        {
            didAddToList = true;
            Test.Instance.words.Add(this);
            GUIBezierPath.Instance.addAnchorPoint(self.localPosition);
        }
        else
        {
            if (GUIBezierPath.Instance.anchorPointsList.Count <= 2)
            {
                return;
            }
            // Same rule as on press: only the tile before the last selected one removes the last.
            if (GUIBezierPath.Instance.anchorPointsList.IndexOf(self.localPosition) == GUIBezierPath.Instance.anchorPointsList.Count - 1 - 2)
            {
                GUIBezierPath.Instance.removeAnchorPoint();
                return;
            }
        }
    }
}
