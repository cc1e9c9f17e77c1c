/*
 * Runs a countdown measured from a start timestamp kept in PlayerPrefs, so the remaining time
 * keeps shrinking across sessions. GetSetGo loads or seeds the start ticks for a key, then sets
 * TimeToGo, whose setter starts a once-per-second repeating countDown. Each tick either reports
 * remaining minutes and seconds through UpdateAction, or fires FinishCountDownAction and stops
 * repeating.
 */
using UnityEngine;
using System;

public class GUICountDown : MonoBehaviour {
    public System.Action<long, long> UpdateAction;

    public System.Action FinishCountDownAction;

    int _time = 0;

    long lastCountTime;
    long timeSpan;

    public int TimeToGo {
        get { return _time; }
        set { _time = value;
            StartCountDown();
        }
    }
    /// <summary>
    /// 上次退出游戏的时间
    /// </summary>
    /// <param name="key"></param>
    /// <param name="time">设置的倒计时</param>
    public void GetSetGo(string key,int time) {
        string date = PlayerPrefs.GetString(key,string.Empty);
        long tmpT;
        // A missing key yields an empty string, which fails to parse, so the current ticks are
        // stored as the new start.
        bool convertResult = long.TryParse(date, out tmpT);
        if (!convertResult)
        {
            lastCountTime=DateTime.Now.Ticks;
            PlayerPrefs.SetString(key,lastCountTime.ToString());
        }
        else {
            lastCountTime = tmpT;
        }
        TimeToGo = time;
    }

    private void StartCountDown()
    {
        InvokeRepeating("countDown", 0.1f, 1.0f);
    }

    private void countDown()
    {
        // DateTime ticks are 100 nanoseconds, 10,000,000 per second; integer division floors to
        // whole elapsed seconds.
        timeSpan = (DateTime.Now.Ticks - lastCountTime)/10000000;

        // The comparison is strict: with TimeToGo 60, elapsed 60 still reports 0 and 0, and only
        // elapsed 61 finishes.
        if (timeSpan > TimeToGo)
        {
            if (null != FinishCountDownAction) {
                FinishCountDownAction();
            }
            CancelInvoke("countDown");
        }
        else{
            timeSpan = TimeToGo - timeSpan;
			// Minutes are not capped at the hour, so 3,700 seconds left report 61 minutes and 40
			// seconds.
			long minute=timeSpan/60;
            long s = timeSpan % 60;

			if (null!=UpdateAction) {
				UpdateAction(minute,s);
			}
        }
    }
}
