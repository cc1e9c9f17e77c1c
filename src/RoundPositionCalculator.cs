using UnityEngine;

/// <summary>
/// Positions for the tray letters: n points spread evenly on the unit circle, the first at the top
/// and the rest clockwise. LetterTray scales them by its radius.
/// </summary>
public static class RoundPositionCalculator
{
    public static Vector2[] positionForItemCount(int count)
    {
        Vector2[] positions = new Vector2[count];
        for (int i = 0; i < count; i++)
        {
            float angle = Mathf.PI / 2 - 2 * Mathf.PI * i / count;
            positions[i] = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
        }
        return positions;
    }
}
