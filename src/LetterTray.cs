/*
 * Builds and animates the circle of letter cells that the player swipes across. When the play view
 * is about to appear, pooled cells are placed at ring positions, one per character of the current
 * level's word, and their positions and transforms are recorded in two parallel arrays. The tray
 * sprite and the appear and disappear objects are switched at the same time. A shuffle reorders
 * the transform array and tweens each letter along a curved path to the slot its new index owns.
 * During the first guide step each letter gets its own sorting canvas, which is removed when a
 * guide step is dismissed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using GUIToolkit.Array;
using DG.Tweening;
using DG.Tweening.Plugins.Options;

public class LetterTray : MonoBehaviour {
    [SerializeField]
    private Vector2[] letterAnchorPositions;
    [SerializeField]
    private RectTransform[] letterObjectRectTransforms;
    public ObjectPoolSimple objectPool;
    [SerializeField]
    private Transform letterTransform;
    private RectTransform _self;
    [SerializeField]
    private GameObject appear;
    [SerializeField]
    private GameObject disappear;
    [SerializeField]
    private Image trayImage;
    [SerializeField]
    private Sprite[] trayImageSprites;
    /// <summary>
    /// Sequences from the last shuffle, kept so a new shuffle can kill them before starting new
    /// paths.
    /// </summary>
    private List<Sequence> tweenList = new List<Sequence>();
    private RectTransform self
    {
        get
        {
            if (_self == null) _self = transform as RectTransform;
            return _self;
        }
    }

    private GameObject getCellObject()
    {
        return objectPool.New();
    }

    private void ReturnAllCell()
    {
        // The loop ends only once each returned object has left letterTransform, since it always
        // takes child 0 again.
        while (letterTransform.childCount > 0)
        {
            objectPool.Return(letterTransform.GetChild(0).transform.gameObject);
        }
    }

    void Start()
    {
        // Handlers run in the order added, so letters are laid out before the tray sprite is
        // chosen.
        SingleInstance<PlayGameViewController>.Instance.onViewWillAppear += LayoutLetterAtTray;
        SingleInstance<PlayGameViewController>.Instance.onViewWillAppear += UpdateTrayColor;
        SingleInstance<PlayGameViewController>.Instance.onViewWillAppear += delegate() 
        {
            // Turning both off and then appear back on re-enables it even if it was already
            // active, so whatever starts on its enable runs again; the disappear handler mirrors
            // this.
            appear.SetActive(false);
            disappear.SetActive(false);
            appear.SetActive(true);
        };

        SingleInstance<PlayGameViewController>.Instance.onViewWillDisAppear += delegate ()
        {
            appear.SetActive(false);
            disappear.SetActive(false);
            disappear.SetActive(true);
        };

        SingleInstance<PlayGameViewController>.Instance.handleShuffleEvent += RearrangeLetter;
        SingleInstance<GuideViewController>.Instance.onGuideViewPresent += onGuideViewPresent;
        SingleInstance<GuideViewController>.Instance.onGuideViewDismiss += onGuideViewDismiss;
    }

    private void LayoutLetterAtTray() {
        ReturnAllCell();
        Vector2[] positions = RoundPositionCalculator.positionForItemCount(SingleInstance<GameInfoHolder>.Instance.currentLevel.words.Length);
        float radius;
        // Ring positions are scaled by this radius; a rect 1000 high gives (1000 - 176) / 2 = 412.
        radius = (self.rect.height - 176) / 2;
        char[] charSets = SingleInstance<GameInfoHolder>.Instance.currentLevel.words.ToCharArray();
        Color color = SingleInstance<ColorConfig>.Instance.currentSeriesColor;
        letterAnchorPositions = new Vector2[charSets.Length];
        letterObjectRectTransforms = new RectTransform[charSets.Length];
        for (int i = 0; i < charSets.Length; i++)
        {
            GameObject cell = getCellObject();
            cell.transform.SetParent(letterTransform, false);
            // Words of up to 7 letters keep full-size cells; 8 or more are shrunk to 0.85.
            if (charSets.Length <= 7)
            {
                cell.transform.localScale = Vector3.one;
            }
            else
            {
                cell.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
            }
            cell.transform.localPosition = Vector3.zero;
            (cell.transform as RectTransform).anchoredPosition = positions[i] * radius;
            WordGestureReceiver receiver = cell.GetComponent<WordGestureReceiver>();
            receiver.wordBackground.color = color;
            receiver.wordBackground.enabled = false;
            receiver.character = charSets[i];
            receiver.letterText.text = charSets[i].ToString().ToUpper();
            // Letter colour follows the background, black when BackgroundControl asks for black
            // and white otherwise, and the receiver is told which was chosen.
            receiver.letterText.color = !BackgroundControl.useBlackColor() ? Color.white : Color.black;
            receiver.textColorIsBlack = receiver.letterText.color == Color.black;
            // Recorded after placement, so index i of both arrays refers to the same letter until
            // the first shuffle.
            letterAnchorPositions[i] = (cell.transform as RectTransform).anchoredPosition;
            letterObjectRectTransforms[i] = cell.transform as RectTransform;
        }
    }

    private void UpdateTrayColor() {
        trayImage.sprite = trayImageSprites[BackgroundControl.useBlackColor() ? 1 : 0];
    }

    public void RearrangeLetter() {
        // Killing unfinished sequences stops two paths from driving one letter; letters stay where
        // the kill left them and new paths start from there.
        if (tweenList.Count > 0)
        {
            foreach (var tween in tweenList)
            {
                tween.Kill();
            }
            tweenList.Clear();
        }
        // The order before shuffling is compared by reference, so the shuffle repeats until at
        // least one letter changes slot.
        Transform[] previousState = letterObjectRectTransforms.ToArray();
        ArrayTool.Shuffle<RectTransform>(letterObjectRectTransforms);
        // just to make sure get different result
        while (arrayEquals(previousState, letterObjectRectTransforms))
        {
            ArrayTool.Shuffle<RectTransform>(letterObjectRectTransforms);
        }
        previousState = null;
        for (int i = 0; i < letterObjectRectTransforms.Length; i++)
        {
            if (letterObjectRectTransforms[i].anchoredPosition == letterAnchorPositions[i]) continue;
            int ran = UnityEngine.Random.Range(0, 100);
            Vector3 p1 = new Vector3(letterObjectRectTransforms[i].anchoredPosition.x, letterObjectRectTransforms[i].anchoredPosition.y, 0);
            Vector3 p3 = new Vector3(letterAnchorPositions[i].x, letterAnchorPositions[i].y, 0);
            Vector3 p2;
            // Random.Range with ints returns 0 to 99, so the first corner is picked for 51 to 99
            // and the other for 0 to 50.
            if (ran > 50)
            {
                p2 = new Vector3(Mathf.Min(p1.x, p3.x), Mathf.Max(p1.y, p3.y), 0);
            }
            else
            {
                p2 = new Vector3(Mathf.Max(p1.x, p3.x), Mathf.Min(p1.y, p3.y), 0);
            }
            // The bend point lies halfway between a corner of the box spanned by p1 and p3 and
            // their midpoint; for p1 (0,0), p3 (100,100) and corner (0,100) it becomes ((0,100) +
            // (50,50)) / 2 = (25,75).
            p2 = (p2 + ((p1 + p3) / 2)) / 2f;
            Vector3[] path = GUIBezierPathTool.bezierPathForPoints(new Vector3[] {p1, p2, p3}, 10);
            Sequence sequence = DOTween.Sequence();
            for (int j = 0; j < path.Length; j++)
            {
                // Each path point gets an equal share of 0.3 seconds, so the whole move takes 0.3
                // seconds however many points the path has.
                sequence.Append(letterObjectRectTransforms[i].DOAnchorPos(new Vector2(path[j].x, path[j].y), 0.3f / path.Length));
            }
            sequence.Play();
            tweenList.Add(sequence);
        }
    }

    bool arrayEquals(Transform[] arr1, Transform[] arr2)
    {
        if (arr1.Length != arr2.Length) return false;
        for (int i = 0; i < arr1.Length; i++)
        {
            if (arr1[i] != arr2[i]) return false;
        }
        return true;
    }

    void onGuideViewPresent(string type)
    {
        if (type == null) return;
        if (type.Equals("FirstEnterGame1"))
        {
            foreach (var rect in letterObjectRectTransforms)
            {
                // An overriding canvas at sorting order 13 draws the letter above other content,
                // and the GraphicRaycaster lets the letter keep receiving pointer input on that
                // canvas.
                var canvas = rect.gameObject.AddComponent<Canvas>();
                canvas.overrideSorting = true;
                canvas.sortingOrder = 13;
                canvas.gameObject.AddComponent<GraphicRaycaster>();
            }
        }
        else if (type.Equals("FirstEnterGame2"))
        {
        }
    }

    void onGuideViewDismiss(string type)
    {
        if (type == null) return;
        if (type.Equals("FirstEnterGame1"))
        {
            // Both guide steps remove the per-letter raycaster and canvas; Destroy takes effect at
            // the end of the frame.
            foreach (var rect in letterObjectRectTransforms)
            {
                var graphicRaycast = rect.gameObject.GetComponent<GraphicRaycaster>();
                GameObject.Destroy(graphicRaycast);
                var canvas = rect.gameObject.GetComponent<Canvas>();
                GameObject.Destroy(canvas);
            }
        }
        else if (type.Equals("FirstEnterGame2"))
        {
            foreach (var rect in letterObjectRectTransforms)
            {
                var graphicRaycast = rect.gameObject.GetComponent<GraphicRaycaster>();
                GameObject.Destroy(graphicRaycast);
                var canvas = rect.gameObject.GetComponent<Canvas>();
                GameObject.Destroy(canvas);
            }
        }
    }
}
