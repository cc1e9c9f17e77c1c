/*
 * Plays a looping DOTween sequence of move, rotate and scale steps on one transform.
 */
using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour
{
    public Transform target;

    void Start()
    {
        // Create a Sequence
        Sequence s = DOTween.Sequence();
        // s.Duration() is read after both Appends, so the relative X move starts at 0 and spans 2
        // seconds.
        s.Append(target.DOMoveY(2, 1)).Join(target.DORotate(new Vector3(0, 135, 0), 1)).Append(target.DOScaleY(0.2f, 1))
        .Insert(0, target.DOMoveX(4, s.Duration()).SetRelative());
        s.SetLoops(4, LoopType.Yoyo);
    }
}
