/*
 * Exposes the current series colour, recomputed from the last played level on every read, and a
 * fixed white text colour, caching each last value in a private field.
 */
using UnityEngine;

public class ColorConfig : SingleInstance<ColorConfig>
{
    Color lastCurrentSeriesColor;
    Color lastCurrentSeriesTextColor;

    void Awake()
    {
        Instance = this;
    }

    public Color currentSeriesColor
    {
        get
        {
            lastCurrentSeriesColor = BackgroundControl.ColorByLevel(GameData.Instance.LastPlayingLevelOrder);
            return lastCurrentSeriesColor;
        }
    }

    public Color currentSeriesTextColor
    {
        get
        {
            lastCurrentSeriesTextColor = Color.white;
            return lastCurrentSeriesTextColor;
        }
    }
}
