/*
 * Holds the app version string on a component whose Start and Update do nothing.
 */
using UnityEngine;
using NewWord;

public class AppData : MonoBehaviour
{
    public const string version = "1.0.0";

    private void Start()
    {
    }

    private void Update()
    {
    }
}
