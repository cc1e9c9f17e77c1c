/*
 * A singleton component that keeps install facts in GUIPlayerPrefs: the first launch time, days
 * since install, and two flags for whether a first-purchase event was reported by install day or
 * by level. Awake registers the instance and stores the launch time only when none is stored yet.
 */
using GUI.DevPackage;
using System;
using UnityEngine;

public class GUIStatisticalData : SingleInstance<GUIStatisticalData>
{
    #region //extract keyword
    private const string FirstLaunchTimeKey = "hajimemashite";

    private const string FirstPurchaseDay = "FirstPurchaseDay";//付费上报依据，安装几天就报

    private const string FirstPurchaseLevel = "FirstPurchaseLevel";//付费上报依据，游戏进入多少关之后报

    #endregion

    void Awake()
    {
        SingleInstance<GUIStatisticalData>.Instance = this;

        OnAppLaunch();
    }

    private void OnAppLaunch()
    {
        // The HasKey check keeps the earliest time, so later launches never overwrite it.
        if (!GUIPlayerPrefs.HasKey(FirstLaunchTimeKey))
            FirstLaunchTime = DateTime.Now;
    }

    /// <summary>
    /// 第一次打开游戏时间
    /// </summary>
    public System.DateTime FirstLaunchTime
    {
        get
        {
            // With nothing stored, the current time is returned.
            return GUIPlayerPrefs.GetDate(FirstLaunchTimeKey, System.DateTime.Now);
        }
        set
        {
            GUIPlayerPrefs.SetDate(FirstLaunchTimeKey, value);
        }
    }

    /// <summary>
    /// 安装几天
    /// </summary>
    public int InstalledDays
    {
        get
        {
            DateTime _firstLaunch = GUIPlayerPrefs.GetDate(FirstLaunchTimeKey, DateTime.Now);
            // The cast truncates, so 1 day and 23 hours gives 1. With no stored time, the fallback
            // to now gives 0.
            return (int)(DateTime.Now - _firstLaunch).TotalDays;//注意类型转换
        }
    }

    /// <summary>
    /// 是否曾上报过首充事件（上报依据：安装几天）
    /// </summary>
    public bool didReportFirstPurchaseDay
    {
        get
        {
            return GUIPlayerPrefs.GetBool(FirstPurchaseDay, false);
        }
        set
        {
            GUIPlayerPrefs.SetBool(FirstPurchaseDay, value);
        }
    }
    /// <summary>
    /// 是否曾上报过首充事件（上报依据：通过N关）
    /// </summary>
    public bool didReportFirstPurchaseLevel
    {
        get
        {
            return GUIPlayerPrefs.GetBool(FirstPurchaseLevel, false);
        }
        set
        {
            GUIPlayerPrefs.SetBool(FirstPurchaseLevel, value);
        }
    }
}
