/*
 * Draws a smooth cubic Bézier curve through a list of anchor points on the attached LineRenderer,
 * rebuilding the whole line after every change. Callers add anchors, move the last one, remove one
 * or clear all; each of these edits anchorPointsList and then calls GenerateCurve. GenerateCurve
 * first derives one blended point per anchor, then two control points per segment from those, and
 * samples each segment into the line. Removal and clearing also fire removeAnchorPointAction and
 * cleanAllAnchotPointAction, so a listener can keep its own list in step with the anchors.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GUIBezierPath 基于 无限画线
/// 增加 2次贝塞尔曲线
/// </summary>
[RequireComponent(typeof(LineRenderer))]
public class GUIBezierPath : MonoBehaviour
{
    /// <summary>
    /// Receives the index of the anchor about to be removed, so a parallel list can drop the same
    /// entry.
    /// </summary>
    public Action<int> removeAnchorPointAction;
    public Action cleanAllAnchotPointAction;
    public List<Vector3> anchorPointsList = new List<Vector3>();
    /// <summary>
    /// Samples per segment: n anchors give (n - 1) * 30 line positions.
    /// </summary>
    private int SEGMENT_COUNT = 30;

    /// <summary>
    /// Scales how far each control point is pushed along its anchor's offset from that anchor's
    /// blended point.
    /// </summary>
    public float kCtrlPointToLine = 1.0f;
    /// <summary>
    /// Lerp factor from the blended point toward the segment midpoint; Vector3.Lerp clamps it to
    /// 0..1, so values above 1 act as 1.
    /// </summary>
    public float kCtrlPointToNearPoint = 1.0f;

    private static GUIBezierPath mIns;

    /// <summary>
    /// One pair of control points per segment, so its length is the anchor count minus one.
    /// </summary>
    public Vector3[][] controlPointsVectors;
    public Vector3[] anchorBiPoints;

    public LineRenderer lineRenderer;
    private int layerOrder;

    public static GUIBezierPath Instance
    {
        get
        {
            return mIns;
        }
    }

    void Awake()
    {
        // Set in Awake so components that subscribe in their Start already find the instance.
        mIns = this;
    }

    void Start()
    {
        if (!lineRenderer)
        {
            lineRenderer = this.GetComponent<LineRenderer>();
        }
        lineRenderer.sortingLayerID = layerOrder;
    }


    //在进行提取单词操作后才会调用
    public void removeAnchorPoint(bool atLastIndex = false)
    {
        // With atLastIndex the final anchor goes; otherwise the second-to-last goes and its index
        // is reported first. Example: [A, B, C, P] with Count 4 reports 2 and removes C, leaving
        // [A, B, P].
        if (anchorPointsList.Count == 0)
        {
            return;
        }
        // A lone anchor is removed whatever atLastIndex says, since index Count - 2 would be -1.
        if (anchorPointsList.Count == 1)
        {
            anchorPointsList.RemoveAt(0);

            GenerateCurve();
            return;
        }

        if (atLastIndex)
        {
            anchorPointsList.RemoveAt(anchorPointsList.Count - 1);
        }
        else
        {
          
            if (removeAnchorPointAction != null)
            {
                Debug.LogError("total:" + anchorPointsList.Count);
                removeAnchorPointAction(anchorPointsList.Count - 1 - 1);
            }
            anchorPointsList.RemoveAt(anchorPointsList.Count - 1 - 1);
        }
        GenerateCurve();
    }

    /// <summary>
    /// The first point is always appended; later points from the pointer are appended, while others
    /// are inserted before the last anchor so the pointer-tracking point stays at the end.
    /// </summary>
    public void addAnchorPoint(Vector3 newAnchorPoint, bool isMousePosition = false)
    {

        Debug.LogError("add point");
        if (anchorPointsList.Count == 0)
        {
            anchorPointsList.Add(newAnchorPoint);
            GenerateCurve();
            return;
        }
        if (isMousePosition)
        {
            anchorPointsList.Add(newAnchorPoint);
        }
        else
        {
            anchorPointsList.Insert(anchorPointsList.Count - 1, newAnchorPoint);
        }

        GenerateCurve();
    }

    public void updateLastAnchorPoint(Vector3 newLastAnchorPoint)
    {
        // Requires at least one anchor; on an empty list the indexer throws.
        anchorPointsList[anchorPointsList.Count - 1] = newLastAnchorPoint;
        GenerateCurve();

    }

    public void cleanAllAnchorPoints()
    {
        anchorPointsList.Clear();
        if (cleanAllAnchotPointAction != null)
        {
            cleanAllAnchotPointAction();
        }
        GenerateCurve();
    }

    //重新生成贝塞尔曲线
    private void GenerateCurve()
    {
        // Fewer than two anchors form no segment, so the line is emptied.
        if (anchorPointsList.Count <= 1)
        {
            lineRenderer.positionCount = 0;
            return;
        }
        CalculateControlPointsForAllAnchorPoints(anchorPointsList);
        for (int i = 0; i < anchorPointsList.Count - 1; ++i)
        {
            // t runs 1/30 up to 1, so each segment ends exactly on its next anchor; positionCount
            // grows by one per sample and the write index i * 30 + j - 1 fills positions in order.
            for (int j = 1; j <= SEGMENT_COUNT; ++j)
            {
                float t = (float)j / SEGMENT_COUNT;

                //三次
                int index = i;
                Vector3 vt = CalculateCubicBezierPoint(t, anchorPointsList[index],
                  controlPointsVectors[index][0], controlPointsVectors[index][1],
                  anchorPointsList[(index + 1) >= anchorPointsList.Count ? anchorPointsList.Count - 1 : index + 1]);
                lineRenderer.positionCount = (i * SEGMENT_COUNT + j);
                lineRenderer.SetPosition(i * SEGMENT_COUNT + (j - 1), vt);
            }
        }
    }

    //二次贝塞尔
    private Vector3 CalculateQuadraticBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2)
    {
        float u = 1 - t;
        float tt = t * t;
        float uu = u * u;

        Vector3 p = uu * p0;
        p += 2 * u * t * p1;
        p += tt * p2;
        return p;
    }

    //三次贝塞尔
    private Vector3 CalculateCubicBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
    {
        float u = 1 - t;
        float tt = t * t;
        float uu = u * u;
        float uuu = uu * u;
        float ttt = tt * t;

        Vector3 p = uuu * p0;
        p += 3 * uu * t * p1;
        p += 3 * u * tt * p2;
        p += ttt * p3;

        return p;
    }

    //生成控制点
    private void CalculateControlPointsForAllAnchorPoints(List<Vector3> allAnchorPoints)
    {
        // Each anchor's blended point uses its next and previous anchors with wraparound, so the
        // first anchor pairs with the last; the outer control points of the first and last
        // segments are later replaced by the end anchors.
        anchorBiPoints = new Vector3[allAnchorPoints.Count];
        controlPointsVectors = new Vector3[allAnchorPoints.Count - 1][];
        for (int i = 0; i < allAnchorPoints.Count; ++i)
        {
            anchorBiPoints[i] = CalculateBiPointForVector(allAnchorPoints[i],
            allAnchorPoints[(i + 1) % allAnchorPoints.Count], allAnchorPoints[(i + allAnchorPoints.Count - 1) % allAnchorPoints.Count], i);
        }

        for (int i = 0; i < controlPointsVectors.Length; ++i)
        {
            controlPointsVectors[i] = CalculateControlerPointsForPosition(i, allAnchorPoints, i == 0, i == controlPointsVectors.Length - 1);
        }
    }

    private Vector3 CalculateBiPointForVector(Vector3 positionA, Vector3 positionB, Vector3 positionC, int index)
    {
        // Lies between the midpoints of AB and AC, weighted by the lengths of AB and AC. Example:
        // A (0,0), B (2,0), C (0,2) give midpoints (1,0) and (0,1), scale 2/4 = 0.5, result
        // (0.5,0.5).
        Vector3 pAB = Vector3.Lerp(positionA, positionB, 0.5f);
        Vector3 pAC = Vector3.Lerp(positionA, positionC, 0.5f);
        float d_AB = Vector3.Distance(positionA, positionB);
        float d_AC = Vector3.Distance(positionA, positionC);
        float scale = d_AB / (d_AB + d_AC); //得出 pABC在 pAB-pAC之间的比例
        Vector3 pABC = Vector3.Lerp(pAB, pAC, scale);
        return pABC;
    }

    private Vector3[] CalculateControlerPointsForPosition(int index, List<Vector3> allAnchorPoints, bool isFirst = false, bool isLast = false)
    {
        Vector3[] controlPointVectors = new Vector3[2];
        // With both factors at 1, each control point is the segment midpoint shifted by its
        // anchor's offset from the blended point. Example: anchor (0,0), blended (0.5,0.5), next
        // anchor (2,0): midpoint (1,0), control (-0.5,-0.5) + (1,0) = (0.5,-0.5).
        Vector3 nearPoint = Vector3.Lerp(allAnchorPoints[index], allAnchorPoints[index + 1], 0.5f);
        controlPointVectors[0] = (allAnchorPoints[index] - anchorBiPoints[index]) * kCtrlPointToLine +
        Vector3.Lerp(anchorBiPoints[index], nearPoint, kCtrlPointToNearPoint);
        controlPointVectors[1] = (allAnchorPoints[index + 1] - anchorBiPoints[index + 1]) * kCtrlPointToLine + Vector3.Lerp(anchorBiPoints[index + 1], nearPoint, kCtrlPointToNearPoint);

        // At the ends of the whole curve the anchor itself is used as control point, so the
        // wraparound neighbour does not bend the first or last segment.
        if (isFirst)
        {
            controlPointVectors[0] = allAnchorPoints[index];
        }
        if (isLast)
        {
            controlPointVectors[1] = allAnchorPoints[index + 1];
        }
        return controlPointVectors;
    }
}
