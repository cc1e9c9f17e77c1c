/*
 * Schedules local Android reminder notifications through Assets.SimpleAndroidNotifications and
 * remembers their ids in PlayerPrefs so later runs can cancel them. Set stores the on/off choice
 * in GameSetting and then calls UpdateTasks, which reschedules through UpdateInviteTask only while
 * notifications are on. UpdateInviteTask and SendNotice are two independent schedulers. The first
 * times reminders from the next 20:00 using GameConfig.Notifications texts. The second clears
 * everything and queues day-one to day-three reminders from GameData language strings. Both fill
 * their second and third messages with a random entry of the unmatched-word list, and only when
 * that list is not empty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Class to access noticiation
/// </summary>
public class AccessAndroidNotification {
	
	/// <summary>
	/// Single shared instance; the private constructor keeps other code from creating more.
	/// </summary>
	public static readonly AccessAndroidNotification
	Instance = new AccessAndroidNotification();
	
	/// <summary>
	/// PlayerPrefs keys that hold the ids returned by SendWithAppIcon; UpdateInviteTask reads them
	/// back to cancel the previous batch before scheduling a new one.
	/// </summary>
	private static string key_invite_notification_id = "key_invite_notification_id";
	private static string key_invite_notification_id2 = "key_invite_notification_id2";
	private static string key_invite_notification_id3 = "key_invite_notification_id3";
	private static string key_invite_notification_id4 = "key_invite_notification_id4";
	private static string key_invite_notification_id5 = "key_invite_notification_id5";

	/// <summary>
	/// Passed as the second argument of each SendWithAppIcon call in this class.
	/// </summary>
	private const string AppName = "WordCross";

	private AccessAndroidNotification() {
	}

	/// <summary>
	/// Sets the notification.
	/// </summary>
	/// <param name="on">If set to <c>true</c> on.</param>
	public void Set(bool on)
	{
		// Turning off clears all pending notifications first. Turning on cancels nothing here, and
		// UpdateTasks then schedules a fresh set because the flag is already stored.
		if (!on) {
			Assets.SimpleAndroidNotifications.NotificationManager.CancelAll();
		}
        SingleInstance<GameSetting>.Instance.NotificaitonOn = on;
		UpdateTasks();
	}

	public void CancelNotification()
	{
        Debug.Log("NOTIFY:CANCELALL");
		Assets.SimpleAndroidNotifications.NotificationManager.CancelAll();
	}

	/// <summary>
	/// Update tasks
	/// </summary>
	public void UpdateTasks()
	{
        // Reads the stored flag, so with notifications off this does nothing and notifications
        // already pending are left as they are.
        if (SingleInstance<GameSetting>.Instance.NotificaitonOn)
		{
			UpdateInviteTask();
		}
	}

	/// <summary>
	/// Updates the invite task.
	/// </summary>
	public void UpdateInviteTask(){
		// -1 is the default when no id has been saved yet.
		int notificationId = PlayerPrefs.GetInt(key_invite_notification_id, - 1);
		int notificationId2 = PlayerPrefs.GetInt(key_invite_notification_id2, - 1);     
		int notificationId3 = PlayerPrefs.GetInt(key_invite_notification_id3, - 1);   
		
		// Cancel old one
		int notificationId5 = PlayerPrefs.GetInt(key_invite_notification_id5, - 1);     
		// Only the first id gates the cancels: if it is missing or not positive, none of the
		// stored ids are cancelled, even when the others are set.
		if (notificationId > 0)
		{
			Assets.SimpleAndroidNotifications.NotificationManager.Cancel(notificationId);
			Assets.SimpleAndroidNotifications.NotificationManager.Cancel(notificationId2);
			Assets.SimpleAndroidNotifications.NotificationManager.Cancel(notificationId3);
			Assets.SimpleAndroidNotifications.NotificationManager.Cancel(notificationId5);
		}
		
		DateTime now = DateTime.Now;
		// The target is 20:00 today, or 20:00 tomorrow once that hour has passed. Example: at
		// 15:00 delta is 5 hours, and at 21:00 it is 23 hours.
		DateTime today = new DateTime(now.Year, now.Month, now.Day, 20, 00, 0); 
		if (now.Hour >= 20)
			today+=new TimeSpan(24,0,0);

		TimeSpan delta = today - now;
		// Each reminder fires at delta plus (AfterDay - 1) whole days, so AfterDay 1 means the
		// coming 20:00 and AfterDay 3 means two days after it. GameConfig.Notifications must have
		// at least four entries, read at indexes 0 to 3.
		notificationId = Assets.SimpleAndroidNotifications.NotificationManager.SendWithAppIcon(delta + new TimeSpan(SingleInstance<GameConfig>.Instance.Notifications[0].AfterDay - 1, 0, 0, 0), 
		                                                                                           AppName, 
                                                                                                   SingleInstance<GameConfig>.Instance.Notifications[0].Content,
		                                                                                           new Color(0, 0.6f, 1), 
		                                                                                           Assets.SimpleAndroidNotifications.Enums.NotificationIcon.Hand);

		List<string> langs = GameData.stringToList(SingleInstance<GameData>.Instance.UnMatchLevelWordString);
		// With an empty word list the second and third reminders are skipped, and their ids keep
		// the values read above, which are written back unchanged.
		if (langs.Count > 0) {
			// Random.Range with int bounds excludes the upper bound, so ind is always a valid
			// index; the two picks are independent and may choose the same word.
			int ind = UnityEngine.Random.Range(0, langs.Count);
			notificationId2 = Assets.SimpleAndroidNotifications.NotificationManager.SendWithAppIcon(delta + new TimeSpan(SingleInstance<GameConfig>.Instance.Notifications[1].AfterDay - 1, 0, 0, 0), 
			    AppName, 
                string.Format(SingleInstance<GameConfig>.Instance.Notifications[1].Content, langs[ind]),
			    new Color(0, 0.6f, 1), 
			    Assets.SimpleAndroidNotifications.Enums.NotificationIcon.Event);
			
			ind = UnityEngine.Random.Range(0, langs.Count);
			notificationId3 = Assets.SimpleAndroidNotifications.NotificationManager.SendWithAppIcon(delta + new TimeSpan(SingleInstance<GameConfig>.Instance.Notifications[2].AfterDay - 1, 0, 0, 0), 
			    AppName, 
				string.Format(SingleInstance<GameConfig>.Instance.Notifications[2].Content, langs[ind]),
			    new Color(0, 0.6f, 1), 
			    Assets.SimpleAndroidNotifications.Enums.NotificationIcon.Event);
		}
		
		notificationId5 = Assets.SimpleAndroidNotifications.NotificationManager.SendWithAppIcon(delta + new TimeSpan(SingleInstance<GameConfig>.Instance.Notifications[3].AfterDay - 1, 0, 0, 0), 
		                                                                                            AppName, 
                                                                                                    SingleInstance<GameConfig>.Instance.Notifications[3].Content,
		                                                                                            new Color(0, 0.6f, 1), 
		                                                                                            Assets.SimpleAndroidNotifications.Enums.NotificationIcon.Event);
		
		//save the new notifications id
		PlayerPrefs.SetInt(key_invite_notification_id, notificationId);
		PlayerPrefs.SetInt(key_invite_notification_id2, notificationId2);
		PlayerPrefs.SetInt(key_invite_notification_id3, notificationId3);
		PlayerPrefs.SetInt(key_invite_notification_id5, notificationId5);
	}

	/// <summary>
	/// Randoms the message.
	/// </summary>
	/// <returns>The message.</returns>
	/// <param name="msgs">Msgs.</param>
	private string RandomMessageWithFallback(string[] msgs, string[] fallback)
	{
		int index = UnityEngine.Random.Range(0, msgs.Length);
		return fallback[index];
	}
	
	private string RandomMessage(string[] msgs)
	{
		return msgs[UnityEngine.Random.Range(0, msgs.Length)];
	}

	//for fake features
	public void FakeFeatureMessage(string message, long ticks) {
        // Ticks are 100-nanosecond units, so 10,000,000 ticks delay the message by one second. Its
        // id is not stored, so UpdateInviteTask's per-id cancels never reach it.
        TimeSpan t = new TimeSpan(ticks);

		Assets.SimpleAndroidNotifications.NotificationManager.SendWithAppIcon(t, 
		                                                                               AppName, 
		                                                                               message, 
		                                                                               new Color(0, 0.6f, 1), 
		                                                                               Assets.SimpleAndroidNotifications.Enums.NotificationIcon.Event);
	}
    
    public void SendNotice() {
        // Nothing is scheduled while notifications are off.
        if (!SingleInstance<GameSetting>.Instance.NotificaitonOn)
			return ;
        Debug.Log("NOTIFY:REGISTER");

		// Within the last five levels of allLevelsData the method returns before CancelAll, so
		// notifications already pending stay in place.
		if (SingleInstance<GameData>.Instance.LastPlayingLevelOrder >= SingleInstance<LevelData>.Instance.allLevelsData.Count - 5)
			return ;

		//cancel history, re-register
		Assets.SimpleAndroidNotifications.NotificationManager.CancelAll();
        
        // seconds is the signed distance from now to 19:00 today, or, with a 50% chance, to
        // GameConfig.LaunchHour; it goes negative once that hour has passed.
        int seconds = 19 * 3600 - DateTime.Now.Hour * 3600 - DateTime.Now.Minute * 60 - DateTime.Now.Second;
        if (UnityEngine.Random.value <= 0.5) {
            seconds = GameConfig.LaunchHour * 3600 - DateTime.Now.Hour * 3600 - DateTime.Now.Minute * 60 - DateTime.Now.Second;
        }
        // Integer division and % truncate toward zero, so every part keeps the sign of seconds.
        // Example at 21:30:00: seconds = -9000, hours -2, minutes -30, and TimeSpan(22, -30, 0) is
        // 21.5 hours, landing at 19:00 tomorrow. At 10:00:00 hours is 9, and 33 hours also lands
        // at 19:00 tomorrow.
        int hours = seconds / 3600;
        seconds %= 3600;
        int minutes = seconds / 60;
        int seconds1 = seconds % 60;
		
        //d1
        string s1 = GameData.language_notification1;
        string s2 = GameData.language_notification2;
        string s3 = GameData.language_notification3;
        
		// The day-one, day-two and day-three reminders share the same clock time, offset by 24, 48
		// and 72 hours.
		TimeSpan t = new TimeSpan(hours + 24, minutes, seconds1);
		notice(1, t, s1);
		
		//d2
        List<string> langs = GameData.stringToList(SingleInstance<GameData>.Instance.UnMatchLevelWordString);
        if (langs.Count > 0) {
            int ind = UnityEngine.Random.Range(0, langs.Count);
            t = new TimeSpan(hours + 48, minutes, seconds1);
			// When BackgroundControl.is_ar_language is set, the word is appended after a space
			// instead of being formatted into s2 as a template.
			if (BackgroundControl.is_ar_language) {
				notice(2, t, s2 + " " + langs[ind]);
			} else {
				notice(2, t, string.Format(s2, langs[ind]));
			}

            ind = UnityEngine.Random.Range(0, langs.Count);
            t = new TimeSpan(hours + 72, minutes, seconds1);
			if (BackgroundControl.is_ar_language) {
				notice(3, t, s3 + " " + langs[ind]);
			} else {
				notice(3, t, string.Format(s3, langs[ind]));
			}
        }
    }
    
    /// <summary>
    /// Sends one notification with the Hand icon after the delay dt. The id SendWithAppIcon returns
    /// is not kept, so these are cleared by the CancelAll at the start of SendNotice.
    /// </summary>
    public static void notice(int id, TimeSpan dt, string value) {
        Assets.SimpleAndroidNotifications.NotificationManager.SendWithAppIcon(dt, 
		                                                                  AppName, 
                                                                          value,
		                                                                  new Color(0, 0.6f, 1), 
		                                                                  Assets.SimpleAndroidNotifications.Enums.NotificationIcon.Hand);
    }
}
