using UnityEngine;

public class UseShuffleGuide : MonoBehaviour
{
    [SerializeField] RectTransform container; //shuffle guide container

    // Start is called before the first frame update
    void Start()
    {
        // Below ratio 1, y is screen height less 140, scaled by 50/91. For example, ratio 0.75
        // gives (1440-140)*50/91 ≈ 714.3.
        if (ScaleControl.currentRatio < 1f)
        {
            float y = (ScaleControl.currentRatio * 1920 - 140) * (50f / 91f);
            container.anchoredPosition = new Vector2(0, y);
        }
        else
        {
            container.anchoredPosition = new Vector2(0, container.anchoredPosition.y * ScaleControl.currentRatio);
        }
    }
}
