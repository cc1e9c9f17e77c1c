/*
 * Turns game moments into named Flurry events and sends each one through the shared
 * TORVONO.FlurryAnalytics instance, some with a one-entry string parameter dictionary.
 */
using System.Collections.Generic;

/// <summary>
/// Reports the game's analytics events through Flurry.
/// </summary>
public class FlurryManager : SingleInstance<FlurryManager>
{
    void Awake()
    {
        // Registers this component as the shared Instance when it wakes.
        Instance = this;
    }

    public void ReportHintUse()
    {
        TORVONO.FlurryAnalytics.Instance.LogEvent("UseHint");
    }

    public void LogPurchaseItem(string itemName)
    {
        // The item name is appended to the event name; for example, "coins" gives the event
        // "Purchase_coins".
        TORVONO.FlurryAnalytics.Instance.LogEvent("Purchase_" + itemName);
    }

    public void LogFirstPurchaseDay(int installedDays)
    {
        // The day count is sent as a string under the key "days"; for example, 3 becomes "3".
        TORVONO.FlurryAnalytics.Instance.LogEvent("FirstPurchaseDay", new Dictionary<string, string> { { "days", installedDays.ToString() } });
    }

    public void LogFirstPurchaseLevel(int level)
    {
        TORVONO.FlurryAnalytics.Instance.LogEvent("FirstPurchaseLevel", new Dictionary<string, string> { { "level", level.ToString() } });
    }
}
