// Stand-in for the Flurry analytics plug-in (TORVONO.FlurryAnalytics): logs each event.
using System.Collections.Generic;
using UnityEngine;

namespace TORVONO
{
    public class FlurryAnalytics
    {
        static FlurryAnalytics instance;
        public static FlurryAnalytics Instance { get { return instance ?? (instance = new FlurryAnalytics()); } }
        /// <summary>
        /// Only writes to the Unity log; the Flurry plug-in sends the event to Flurry.
        /// </summary>
        public void LogEvent(string eventName)
        {
            Debug.Log("Flurry event " + eventName);
        }
        public void LogEvent(string eventName, Dictionary<string, string> parameters)
        {
            Debug.Log("Flurry event " + eventName + " " + string.Join(",", parameters));
        }
    }
}
