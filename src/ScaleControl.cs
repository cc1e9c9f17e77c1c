/*
 * Caches three scale factors that compare the fixed 1080x1920 design aspect (0.5625) with the
 * screen aspect. A value of -1 marks a factor as not yet computed, so each one is computed on its
 * first read and never refreshed.
 */
using UnityEngine;

public class ScaleControl : MonoBehaviour {

	static Vector2 defaultRatiio = new Vector2 (1080,1920);

	private static float _cr = -1;
    private static float _adcr = -1;
    private static float _rcr = -1;

	public static float currentRatio{
		get{
			if (_cr < 0) {
				// Design aspect divided by screen aspect. A 1536x2048 screen (0.75) gives 0.75. A
				// 1080x2160 screen (0.5) gives 1.125, which the next check caps to 1.
				_cr = (defaultRatiio.x / defaultRatiio.y) / (Screen.width * 1f / Screen.height);
				if (_cr > 1) {
					_cr = 1;
				}
			}

			return _cr;
		}
	}

    public static float currentADRatio
    {
        get
        {
            if (_adcr < 0)
            {
                // Same as currentRatio, but the screen height is first scaled by 182/192 before
                // the aspect is taken. The result is also capped at 1.
                _adcr = (defaultRatiio.x / defaultRatiio.y) / (Screen.width * 1f / (Screen.height * 182f / 192f));
                if (_adcr > 1)
                {
                    _adcr = 1;
                }
            }

            return _adcr;
        }
    }

    public static float currentRatioReal
    {
        get
        {
            if (_rcr < 0)
            {
                // Uncapped version, so screens narrower than the design aspect give values above
                // 1.
                _rcr = (defaultRatiio.x / defaultRatiio.y) / (Screen.width * 1f / Screen.height);
            }

            return _rcr;
        }
    }

}
