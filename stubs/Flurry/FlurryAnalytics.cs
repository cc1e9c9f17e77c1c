// Stand-in for the Flurry analytics plug-in (TORVONO.FlurryAnalytics): logs each event.
using System.Collections.Generic;
using UnityEngine;

namespace TORVONO
{
    public class FlurryAnalytics
    {
        static FlurryAnalytics instance;
        public static FlurryAnalytics Instance { get { return instance ?? (instance = new FlurryAnalytics()); } }
        public readonly List<string> Events = new List<string>();
        public void LogEvent(string eventName)
        {
            Events.Add(eventName);
            Debug.Log("Flurry event " + eventName);
        }
        public void LogEvent(string eventName, Dictionary<string, string> parameters)
        {
            Events.Add(eventName);
            Debug.Log("Flurry event " + eventName + " " + string.Join(",", parameters));
        }
    }
}
