/*
 * Keeps three on/off preferences through GUIPlayerPrefs, each reading as on when nothing was
 * saved. Every setter writes the value and then raises SettingChange with the matching name
 * constant, so open views can refresh.
 */
using UnityEngine;
using GUI.DevPackage;
using System;
public class GameSetting : SingleInstance<GameSetting>
{
    /// <summary>
    /// Storage keys; changing one makes earlier saved choices unreadable and they fall back to
    /// true.
    /// </summary>
    public const string SoundSettingKey = "word_scape_sound_setting";
    public const string MusicSettingKey = "word_scape_music_setting";
    public const string NotificationSettingKey = "notification_setting";
    /// <summary>
    /// Names passed to SettingChange; listeners compare against these constants.
    /// </summary>
    public const string Sound = "Sound";
    public const string Music = "Music";
    public const string Notification = "Notification";

    public Action<string, bool> SettingChange;

    private void Awake()
    {
        // Registers this component as the shared instance that
        // SingleInstance<GameSetting>.Instance returns.
        Instance = this;

    }

    public bool SoundOn
    {
        get { return GUIPlayerPrefs.GetBool(SoundSettingKey, true); }
        set
        {
            GUIPlayerPrefs.SetBool(SoundSettingKey, value);
            if (SettingChange != null)
            {
                SettingChange(Sound, value);
            }
        }
    }

    public bool MusicOn
    {
        get { return GUIPlayerPrefs.GetBool(MusicSettingKey, true); }
        set
        {
            GUIPlayerPrefs.SetBool(MusicSettingKey, value);
            if (SettingChange != null)
            {
                SettingChange(Music, value);
            }
        }
    }

    public bool NotificaitonOn
    {
        get
        {
            return GUIPlayerPrefs.GetBool(NotificationSettingKey, true);
        }
        set
        {
            GUIPlayerPrefs.SetBool(NotificationSettingKey, value);
            if (SettingChange != null)
            {
                SettingChange(Notification, value);
            }
        }
    }


}
