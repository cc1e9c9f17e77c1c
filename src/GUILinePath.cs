/*
 * Keeps a list of anchor points that GameEventController events add, move and remove, and redraws
 * a line through them after every change. The line is drawn either as one LineRenderer polyline or
 * as separate two-point LineSegment renderers; useLineSegment starts true and nothing in this
 * class changes it. The list is emptied when a popup appears, when the component is disabled, and
 * when a guide view other than the two first-enter guides is presented. Line colour follows
 * ColorConfig's current series colour and is reapplied each time the play view is about to appear.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent (typeof (LineRenderer))]
public class GUILinePath : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the most recently awakened instance is the one Instance returns.
	/// </summary>
	private static GUILinePath mIns;
    public List<Vector3> anchorPointsList = new List<Vector3>();
	/// <summary>
	/// Segment i joins anchor i to anchor i+1, so drawing n anchors needs at least n-1 entries
	/// here.
	/// </summary>
	public LineRenderer[] LineSegment;
	public LineRenderer lineRenderer;
	private int layerOrder;

	private bool useLineSegment = true;

	public static GUILinePath Instance{ 	get { return mIns; }    }
	void Awake()
 	{
		mIns = this;
 	}
	void SetLineColor() {
		Color color = SingleInstance<ColorConfig>.Instance.currentSeriesColor;
		lineRenderer.material.SetColor ("_EmisColor", color);
		foreach (var item in LineSegment)
		{
			item.material.SetColor ("_EmisColor", color);
		}
	}
    void Start()
	{
		if(!lineRenderer)
		{
			lineRenderer = this.GetComponent<LineRenderer>();
		}
		// Re-colours the line whenever the play view reappears, in case the series colour has
		// changed.
		SingleInstance<PlayGameViewController>.Instance.onViewWillAppear += SetLineColor;


		SetLineColor ();
		lineRenderer.sortingLayerID = layerOrder;
		this.loadUserEvent();
		SingleInstance<GuideViewController>.Instance.onGuideViewPresent  += OnGuideViewPresent;
		SingleInstance<GuideViewController>.Instance.onGuideViewDismiss  += OnGuideViewDismiss;
	}
	void OnEnable()
	{ 
		SingleInstance <UIViewController>.Instance.onPopupViewOnScreen += Reset;
		// This lower-case handler clears the line; the OnGuideViewPresent handler added in Start
		// only changes sorting order, and both run on the same event.
		SingleInstance<GuideViewController>.Instance.onGuideViewPresent  += onGuideViewPresent;
	}

    void OnDisable()
    {
        Reset();
		SingleInstance <UIViewController>.Instance.onPopupViewOnScreen -= Reset;
		SingleInstance<GuideViewController>.Instance.onGuideViewPresent  -= onGuideViewPresent;
    }

	void onGuideViewPresent(string type)
	{
		// The two first-enter guides keep the current line.
		if ( type.Equals("FirstEnterGame1") || type.Equals("FirstEnterGame2") )
		{
			return;
		}

		this.Reset();
	}

    void Reset()
    {
        anchorPointsList.Clear();
        GenerateCurve();
    }
	void SetLineRendererColor()
	{
	}

	private void loadUserEvent()
	{
		SingleInstance<GameEventController>.Instance.onAddAnchorPoint 		+= addAnchorPoint;
		SingleInstance<GameEventController>.Instance.onUpdateLastAnchorPoint 	+= updateLastAnchorPoint;
		SingleInstance<GameEventController>.Instance.onRemoveAnchorPoint 		+= removeAnchorPoint;
		SingleInstance<GameEventController>.Instance.onCleanAllSelectWord 		+= cleanAllAnchorPoints;
		
	}
	private void unloadUserEvent()
	{
		SingleInstance<GameEventController>.Instance.onAddAnchorPoint 		-= addAnchorPoint;
		SingleInstance<GameEventController>.Instance.onUpdateLastAnchorPoint 	-= updateLastAnchorPoint;
		SingleInstance<GameEventController>.Instance.onRemoveAnchorPoint 		-= removeAnchorPoint;
		SingleInstance<GameEventController>.Instance.onCleanAllSelectWord 		-= cleanAllAnchorPoints;
	}

	/// <summary>
	/// The last anchor is the live end that updateLastAnchorPoint moves. By default the point just
	/// before it is removed, so [A,B,C] becomes [A,C]; atLastIndex removes the live end. A single
	/// remaining point is removed either way.
	/// </summary>
	public void removeAnchorPoint(bool atLastIndex = false)
	{
		if (anchorPointsList.Count == 0)
		{
			return;
		}

		if (anchorPointsList.Count == 1)
		{
			anchorPointsList.RemoveAt(0);
			this.GenerateCurve();
		}
		else
		{
			if(atLastIndex)
			{
				anchorPointsList.RemoveAt(anchorPointsList.Count - 1);
			}
			else
			{
				// GameEventController is told the index before the local removal, so both refer to
				// the same point.
				SingleInstance<GameEventController>.Instance.RemoveAnchorPointAtIndex(anchorPointsList.Count - 1 - 1);
				anchorPointsList.RemoveAt(anchorPointsList.Count - 1 - 1);
			}
			this.GenerateCurve();
		}
	}

	/// <summary>
	/// Mouse positions are appended as the new live end. Other points are inserted before the last
	/// element so the live end stays last: [A,M] plus B gives [A,B,M]. An empty list simply
	/// appends.
	/// </summary>
	public void addAnchorPoint(Vector3 newAnchorPoint, bool isMousePosition = false)
	{
		if(anchorPointsList.Count == 0)
		{
			if(isMousePosition)
			{
				anchorPointsList.Add(newAnchorPoint);
				this.GenerateCurve();
				return;
			}
		}

		if(isMousePosition)
		{
			anchorPointsList.Add(newAnchorPoint);
		}
		else
		{
			if (anchorPointsList.Count == 0)
			{
				anchorPointsList.Add(newAnchorPoint);
			}
			else
			{
				anchorPointsList.Insert(anchorPointsList.Count - 1, newAnchorPoint);
			}
		}

		this.GenerateCurve();
	}

	/// <summary>
	/// Does nothing on an empty list.
	/// </summary>
	public void updateLastAnchorPoint(Vector3 newLastAnchorPoint)
	{
		if (anchorPointsList.Count > 0)
		{
			anchorPointsList[anchorPointsList.Count - 1] = newLastAnchorPoint;
			this.GenerateCurve();
		}
	}

	public void cleanAllAnchorPoints()
	{
		anchorPointsList.Clear();
		this.GenerateCurve();
	}
	private void GenerateCurve()
   	{
		
		if(useLineSegment) 
		{
			GenerateSegmentLine();
			return;
		}

		// Fewer than two points cannot form a line, so it is hidden.
		if (this.anchorPointsList.Count <= 1)
		{
			lineRenderer.positionCount = 0;
		}
		else
		{
			for (var i = 0; i < this.anchorPointsList.Count; i++)
			{
				// positionCount is raised before each SetPosition, because SetPosition needs an
				// index below positionCount; it ends at Count.
				lineRenderer.positionCount = i + 1;
				lineRenderer.SetPosition(i, this.anchorPointsList[i]);
			}
		}
	}
	/// <summary>
	/// n anchors give n-1 segments. With 3 anchors and 5 segments, segments 0 and 1 are drawn and
	/// segments 2 to 4 are hidden.
	/// </summary>
	private void GenerateSegmentLine() 
	{
		if (this.anchorPointsList.Count <= 1)
		{
			foreach (var item in LineSegment)
			{
				item.positionCount = 0;
			}
		}
		else
		{
			for (var i = 0; i < this.anchorPointsList.Count - 1; i++)
			{
				for (var j = 0; j < 2; j++) 
				{
					LineSegment[i].positionCount = j + 1;
					LineSegment[i].SetPosition(j, this.anchorPointsList[i + j]);
				}
			}
			// Count-1 is the first unused segment.
			for (var i = anchorPointsList.Count - 1; i < LineSegment.Length; i ++)
			{
				LineSegment[i].positionCount = 0;
			}
		}
	}

	private void OnGuideViewPresent(string type)
	{
		if(type == null) return;

		// Raises segments to sorting order 12 while this guide is shown; FirstEnterGame2 leaves
		// them unchanged.
		if(type.Equals("FirstEnterGame1"))
		{
			foreach (LineRenderer line in LineSegment)
			{
				line.sortingOrder = 12;	
			}
			return;
		}
		
		if(type.Equals("FirstEnterGame2"))
		{	
			return;
		}
	}


	/// <summary>
	/// Dismissing either first-enter guide sets segments back to order 2.
	/// </summary>
	private void OnGuideViewDismiss(string type)
	{
		if(type == null) return;
		if(type.Equals("FirstEnterGame1"))
		{
			foreach (LineRenderer line in LineSegment)
			{
				line.sortingOrder = 2;	
			}
			return;
		}
		
		if(type.Equals("FirstEnterGame2"))
		{
			foreach (LineRenderer line in LineSegment)
			{
				line.sortingOrder = 2;	
			}

			return;
		}
	}
}
