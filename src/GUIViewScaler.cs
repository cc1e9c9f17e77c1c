/*
 * Scales the object uniformly by its rect width divided by designedWidth, once at Start.
 */
using UnityEngine;

public class GUIViewScaler : MonoBehaviour {

	public float designedWidth;

	public RectTransform rt;

	public float scaleFactor = 1;

	void Start () {
		rt = GetComponent<RectTransform> ();

		// For example, a rect width of 540 with designedWidth 1080 gives 0.5, which halves the
		// existing x and y scale.
		scaleFactor = rt.rect.width / designedWidth;

		rt.localScale = new Vector3 (rt.localScale.x * scaleFactor,rt.localScale.y * scaleFactor, 1);
	}
}
