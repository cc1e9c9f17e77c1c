/*
 * Decides once per launch whether the game is being entered on a new calendar day, and reads or
 * seeds stored dates per key. On Awake the component registers itself as Instance and copies the
 * result of privateIsNewDay into isNewDay. That check compares a stored yyyyMMdd string with
 * today's, and writes today's date whenever the key is missing or differs. GetLastDateTimeForKey
 * returns the date stored under a key, or stores and returns the current moment on first use.
 */
using UnityEngine;
using GUI.DevPackage;
using GUI.GuiDateTime;
using System;

namespace GUI.GuiDateTime
{
	public class GUIDateTime:SingleInstance<GUIDateTime>{

		//日常赠送（每日登录免费道具）key
		static string key_daily_bonus_collect_time = "another_day";
		/// <summary>
		/// Reading this property writes today's date when the key is missing or differs, so it has
		/// a side effect and is read from UpdateIsNewDay.
		/// </summary>
		private static bool privateIsNewDay
		{
			get
			{
				bool isnew = false;

				System.DateTime now      = System.DateTime.Now;
				string thisTimeDateTime = string.Empty;

				if (!GUIPlayerPrefs.HasKey (key_daily_bonus_collect_time))
				{
					// The date string is zero-padded. For example, January 15 becomes "20240115".
					thisTimeDateTime = now.ToString("yyyyMMdd");
					GUIPlayerPrefs.SetString(key_daily_bonus_collect_time,thisTimeDateTime);
					isnew = true;
				}
				else 
				{
					string preTimeDateTime = GUIPlayerPrefs.GetString(key_daily_bonus_collect_time, "time");
					thisTimeDateTime = now.ToString("yyyyMMdd");

					// Whole date strings are compared, so any change of day, month or year counts
					// as a new day, including a clock moved backwards.
					if (string.Equals(preTimeDateTime, thisTimeDateTime))
					{
						isnew = false;
					}
					else
					{
						PlayerPrefs.SetString(key_daily_bonus_collect_time,thisTimeDateTime);
						isnew = true;
					}
				}
				return isnew;
			}
		}

		private static void UpdateIsNewDay()
		{
			Instance.isNewDay = GUIDateTime.privateIsNewDay;
		}
		public bool isNewDay;


		/// <summary>
		/// 获得上次进入游戏的日期时间
		/// </summary>
		/// <returns>时间</returns>
		/// <param name="key">Key.</param>
		public DateTime GetLastDateTimeForKey(string key){
			// Now is both the fallback handed to GetDate and the value stored for an unseen key,
			// so a new key reports the current moment.
			DateTime lastT= System.DateTime.Now;
			if (GUIPlayerPrefs.HasKey (key)) {
				lastT=GUIPlayerPrefs.GetDate (key, lastT);
			} else {
				GUIPlayerPrefs.SetDate (key, lastT);
			}
			return lastT;
		}

		void Awake(){
			// Instance is assigned first because UpdateIsNewDay writes isNewDay through Instance.
			Instance = this;
			UpdateIsNewDay ();
		}


	}
}
