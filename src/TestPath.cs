/*
 * Tweens moveObj from its position to endPoint along points produced by GUIBezierPathTool from
 * three control points.
 */
using UnityEngine;
using DG.Tweening;

public class TestPath : MonoBehaviour {
    [SerializeField]
    private GameObject moveObj;
    [SerializeField]
    private Transform midPoint;
    [SerializeField]
    private Transform endPoint;
    [SerializeField]
    private float duration;
    [SerializeField]
    private int pathCount;

	public void Animate () {
        Vector3 startPos = moveObj.transform.position;
        Vector3 midPos = midPoint.position;
        Vector3 endPos = endPoint.position;
        Vector3 p = new Vector3(Mathf.Min(startPos.x, endPos.x), Mathf.Min(startPos.y, endPos.y), startPos.z);
        Vector3 e = Vector3.Lerp(startPos, endPos, 0.5f);
        // midPoint's own position is replaced: p is the lower-left corner of the start/end box,
        // and midPos lies 60% from p toward the midpoint, e.g. start (0,0), end (4,2) gives e
        // (2,1), midPos (1.2,0.6).
        midPos = Vector3.Lerp(p, e, 0.6f);
        Vector3[] paths = GUIBezierPathTool.bezierPathForPoints(new Vector3[]{startPos, midPos, endPos}, 10);
        pathCount = paths.Length;
        Sequence seq = DOTween.Sequence();
        for (int i = 0; i < pathCount; i++) {
            // Each step gets duration/pathCount, so the whole move takes duration.
            seq.Append(moveObj.transform.DOMove(paths[i], duration/pathCount));
        }
    }
}
