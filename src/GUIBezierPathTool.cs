/*
 * Builds sampled Bezier paths: a smooth cubic path through any list of anchors, and a quadratic
 * path between two points around one control point. bezierPathForPoints copies the anchors into a
 * static list. It computes one bi point per anchor from its neighbours, derives two control points
 * per segment from those bi points and the segment midpoint, then samples each segment. The
 * anchors, bi points and control points are static fields rebuilt on every call, so each result
 * depends only on that call's input.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIBezierPathTool : MonoBehaviour {

	/// <summary>
	/// Working copy of the anchors for the current bezierPathForPoints call; it is cleared at the
	/// start of each call.
	/// </summary>
	static List<Vector3>anchorPointsList=new List<Vector3>();
	static Vector3[] anchorBiPoints;

	/// <summary>
	/// One entry per segment between consecutive anchors, each holding the two inner cubic control
	/// points for that segment.
	/// </summary>
	static Vector3[][] controlPointsVectors;

	/// <summary>
	/// kCtrlPointToLine scales the offset from a bi point to its anchor, and kCtrlPointToNearPoint
	/// is the lerp factor from the bi point toward the segment midpoint. With both at 1 a control
	/// point equals midpoint + (anchor - bi point).
	/// </summary>
	public static float kCtrlPointToLine = 1f;
	public static float kCtrlPointToNearPoint = 1f;

	/*贝塞尔曲线计算公式:*/

	static Vector3 CalculateQuadraticBezierPoint(float t,Vector3 p0, Vector3 p1, Vector3 p2){
		// Here tt holds (1-t)^2 and uu holds t^2, giving (1-t)^2 p0 + 2(1-t)t p1 + t^2 p2; at
		// t=0.5 the weights are 0.25, 0.5 and 0.25.
		float u = 1 - t;
		float tt = u * u;
		float uu = t * t;

		Vector3 p = tt * p0;
		p += 2 * u * t * p1;
		p += uu * p2;

		return p;
	}


	/* 三次方曲线贝塞尔 */
	static Vector3 CalculateCubicBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
	{
		// At t=0.5 the four weights are 1/8, 3/8, 3/8 and 1/8, so the curve passes through p0 at
		// t=0 and p3 at t=1.
		float u = 1 - t;
		float tt = t * t;
		float uu = u * u;
		float uuu = uu * u;
		float ttt = tt * t;

		//第一项：(1-t)^3 *P0
		Vector3 p = uuu * p0;
		p += 3 * uu * t * p1;
		p += 3 * u * tt * p2;
		p += ttt * p3;

		return p;
	}


	/// <summary>
	/// Calculates the control points for all anchor points.
	/// </summary>
	/// <param name="allAnchorPoints">All anchor points.</param>
	static void CalculateControlPointsForAllAnchorPoints(List<Vector3>  allAnchorPoints){
		// For n anchors there are n bi points and n-1 segments.
		anchorBiPoints=new Vector3[allAnchorPoints.Count];
		controlPointsVectors=new Vector3[allAnchorPoints.Count-1][];

		for(int i=0;i<allAnchorPoints.Count;i++){
			// Neighbours wrap around by modulo, so the first anchor's previous point is the last
			// anchor. The two end bi points computed this way are later overridden by the first
			// and last pinning.
			anchorBiPoints[i]=CalculateBiPointForVector(allAnchorPoints[i], allAnchorPoints[(i+1)%allAnchorPoints.Count], allAnchorPoints[(i+allAnchorPoints.Count-1)%allAnchorPoints.Count],i);
		}
		for(int i=0;i< controlPointsVectors.Length;i++){
			controlPointsVectors[i]=CalculateControlerPointsForPosition(i,allAnchorPoints,i==0,i==(controlPointsVectors.Length-1));
		}
	}

	/// <summary>
	/// Calculates the bi point for vector.
	/// 如果有多个点，需要计算分割线
	/// </summary>
	/// <returns>The bi point for vector.</returns>
	/// <param name="positionA">Position a.</param>
	/// <param name="positionB">Position b.</param>
	/// <param name="positionC">Position c.</param>
	static Vector3 CalculateBiPointForVector(Vector3 positionA, Vector3 positionB, Vector3 positionC,int index){
		Vector3 ab=Vector3.Lerp(positionA, positionB,0.5f);
		Vector3 ac=Vector3.Lerp(positionA, positionC,0.5f);
		float ab1=Vector3.Distance(positionA, positionB);
		float ac1=Vector3.Distance(positionA, positionC);

		//权重计算（AB长 /（AB长+AC长））
		float weight=ab1/(ab1+ac1);
		Vector3 bi=Vector3.Lerp(ab, ac, weight);

		return bi;
	}

	/// <summary>
	/// Calculates the controler points for position.
	/// </summary>
	/// <returns>The controler points for position.</returns>
	/// <param name="index">Index.</param>
	/// <param name="allAnchorPoints">All anchor points.</param>
	///  如果i==0，第一个点的beginPoint 是锚点，因为没办法计算分割点。如果i==所有的点数，inputPoint与这这个点重合
	static Vector3[] CalculateControlerPointsForPosition(int index,List<Vector3> allAnchorPoints,bool isFirst=false,bool isLast=false){
		Vector3[] vectors=new Vector3[2];
		//大的中间点
		Vector3 toMiddlePoint=Vector3.Lerp(allAnchorPoints[index], allAnchorPoints[index+1],0.5f);
		// Both controls of a segment are pulled toward the same midpoint, each offset by its
		// anchor minus that anchor's bi point.
		vectors[0]=(allAnchorPoints[index]-anchorBiPoints[index])*kCtrlPointToLine+ Vector3.Lerp(anchorBiPoints[index], toMiddlePoint,kCtrlPointToNearPoint) ;
		vectors[1]=(allAnchorPoints[index+1]-anchorBiPoints[index+1])*kCtrlPointToLine+ Vector3.Lerp(anchorBiPoints[index+1], toMiddlePoint,kCtrlPointToNearPoint) ;

		//第一点没有beginPoint
		if(isFirst){
			vectors[0]=allAnchorPoints[index];
		}

		//最后一点没有endPoint,表示终止点
		if(isLast){
			vectors[1]=allAnchorPoints[index+1];					
		}
		return vectors;
	}

	//计算贝塞尔曲线
	public static Vector3[] bezierPathForPoints(Vector3[]points,int segmentCnt){

		anchorPointsList.Clear();
		for(int i=0;i<points.Length;i++){
			anchorPointsList.Add(points[i]);
		}

		//控制点进行封装
		CalculateControlPointsForAllAnchorPoints(anchorPointsList);

		List<Vector3>bezierPaths=new List<Vector3>();

		for (int index = 0; index < anchorPointsList.Count-1; index++)//起点是0...限定范围，anchorPointsList.Count表示点
		{
			// j starts at 1, so each segment emits samples from t=1/segmentCnt to t=1. The first
			// anchor is never emitted and shared anchors appear once; for example, 3 anchors with
			// segmentCnt 4 give 8 points, and segmentCnt 0 gives none.
			for(int j=1;j<=segmentCnt;j++){ 
				float t = (float)j / (float)segmentCnt ; 
				int pointIndex=index;
				// Because index stays below Count-1, the end index is always index+1.
				Vector3 pp= CalculateCubicBezierPoint(t, anchorPointsList[pointIndex], controlPointsVectors[pointIndex][0], controlPointsVectors[pointIndex][1],anchorPointsList[ (pointIndex+1)>=anchorPointsList.Count?anchorPointsList.Count-1:(pointIndex+1)]);
				bezierPaths.Add(pp);
			}
		}

		Vector3[] bezierPathsArray = new Vector3[bezierPaths.Count];
		bezierPaths.CopyTo(bezierPathsArray);
		return bezierPathsArray;
	}

	//两点带控制点的贝塞尔曲线
	public static Vector3[] bezierPathForTwoPointWithControlPoint(Vector3 pointA,Vector3 pointB,Vector3 control,int segmentCnt){

		List<Vector3>bezierPaths=new List<Vector3>();

		// t runs from 0 to (segmentCnt-1)/segmentCnt, so pointA is included and pointB is not;
		// segmentCnt 4 gives t of 0, 0.25, 0.5 and 0.75.
		for(int i=0;i<segmentCnt;i++){ 
			float t =i* 1f/segmentCnt; 
			// The control point sits in the middle, weighted slot of the quadratic.
			Vector3 pp= CalculateQuadraticBezierPoint(t, pointA, control, pointB);
			bezierPaths.Add(pp);
		}

		Vector3[] bezierPathsArray = new Vector3[bezierPaths.Count];
		bezierPaths.CopyTo(bezierPathsArray);
		return bezierPathsArray;
	}

}
