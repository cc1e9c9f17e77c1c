/*
 * Draws a smoothed frame time and frame rate in white at the top-left, with text 2% of screen
 * height.
 */
using UnityEngine;

public class FPS : MonoBehaviour
{

    float deltaTime = 0.0f;

    void Update()
    {
        // Exponential average moving 10% toward each new frame time; 0.016 followed by a 0.033
        // frame gives 0.0177.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        UnityEngine.GUI.Label(rect, text, style);
    }
}
