/*
 * Sizes an Image so its sprite covers the whole screen without distortion. On Start, if the Image
 * has a sprite, it compares the screen's aspect ratio with the sprite's. It anchors the rect along
 * the axis that must fill. It then lets the AspectRatioFitter derive the other axis from the
 * sprite ratio, so that axis overflows instead of leaving gaps.
 */
using UnityEngine;
using UnityEngine.UI;
using Easy.Dev;

[RequireComponent(typeof (AspectRatioFitter))]
public class AspectRatioFillView : MonoBehaviour {
    /// <summary>
    /// Awake caches these components, and Start reads them. The Image is not a required component,
    /// so it is expected to be on the same object.
    /// </summary>
    AspectRatioFitter scaleFitter;
	Image img;
	RectTransform rt;

    void Awake () {
        scaleFitter = GetComponent<AspectRatioFitter>();

		img = GetComponent<Image> ();

		rt = GetComponent<RectTransform> ();

    }

    void Start () {

		if (img.sprite != null) {
			setImageScaleToFillScreen ();
		}
    }

    void setImageScaleToFillScreen(){
		float screenRatio = ( Screen.width * 1.0f / Screen.height);
		float textureRation;

		textureRation = img.sprite.rect.width / img.sprite.rect.height;

        // For example, a 1080x1920 screen has a ratio of 0.5625 and a 1000x1000 sprite has a ratio
        // of 1. That takes the else branch: height fills the screen, width becomes height × 1, and
        // the sides overflow.
        if (screenRatio >= textureRation)
        {
			rt.pivot = new Vector2 (0.5f,0.5f);
			rt.anchorMin = new Vector2 (0,.5f);
			rt.anchorMax = new Vector2 (1,.5f);
			rt.SetRect (-2f,-2f,-2f,-2f);
            scaleFitter.aspectMode = AspectRatioFitter.AspectMode.WidthControlsHeight;

        }
        else
        {

			rt.pivot = new Vector2 (0.5f,0.5f);
			rt.anchorMin = new Vector2 (.5f,0);
			rt.anchorMax = new Vector2 (.5f,1);
			rt.SetRect (-2f,-2f,-2f,-2f);

            scaleFitter.aspectMode = AspectRatioFitter.AspectMode.HeightControlsWidth;
        }

		scaleFitter.aspectRatio = textureRation;
    }
}
