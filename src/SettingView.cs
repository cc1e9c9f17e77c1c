/*
 * Mirrors the sound, music and notification preferences on three switch buttons and flips them on
 * request. While enabled it listens to GameSetting.SettingChange: a toggle writes the new value,
 * the setting raises the event, and onSettingChange refreshes only the matching button. It also
 * opens the URL held in GameConfig.privacy_policy_url and composes a support email through an
 * Android send intent, with device and game details placed below blank space.
 */
using UnityEngine;
using System;



public class SettingView : MonoBehaviour
{
    [SerializeField]
    private UISwitchButton soundBtn;
    [SerializeField]
    private UISwitchButton musicBtn;
    [SerializeField]
    private UISwitchButton NotificationBtn;

    void OnEnable()
    {
        // Refresh before subscribing, since changes made while this view was disabled raised no
        // event here.
        updateBtnAppearence();
        SingleInstance<GameSetting>.Instance.SettingChange += onSettingChange;
    }

    void OnDisable()
    {
        // Unsubscribing keeps a disabled view from being updated and drops the delegate's
        // reference to it.
        SingleInstance<GameSetting>.Instance.SettingChange -= onSettingChange;
    }

    private void updateBtnAppearence()
    {
        soundBtn.SetButtonState(SingleInstance<GameSetting>.Instance.SoundOn);
        musicBtn.SetButtonState(SingleInstance<GameSetting>.Instance.MusicOn);
        NotificationBtn.SetButtonState(SingleInstance<GameSetting>.Instance.NotificaitonOn);
    }

    public void onSettingChange(string changeSettingName, bool newValue)
    {
        // The state is read back from GameSetting rather than from newValue; both agree because
        // each setter writes before raising the event.
        if (changeSettingName.Equals(GameSetting.Sound))
        {
            soundBtn.SetButtonState(SingleInstance<GameSetting>.Instance.SoundOn);
        }

        if (changeSettingName.Equals(GameSetting.Music))
        {
            musicBtn.SetButtonState(SingleInstance<GameSetting>.Instance.MusicOn);
        }

        if (changeSettingName.Equals(GameSetting.Notification))
        {
            NotificationBtn.SetButtonState(SingleInstance<GameSetting>.Instance.NotificaitonOn);
        }
    }

    public void ChangeSound()
    {
        // The setter persists the flipped value and raises SettingChange, which in turn updates
        // soundBtn.
        SingleInstance<GameSetting>.Instance.SoundOn = !SingleInstance<GameSetting>.Instance.SoundOn;
    }

    public void ChangeMusic()
    {
        SingleInstance<GameSetting>.Instance.MusicOn = !SingleInstance<GameSetting>.Instance.MusicOn;
    }

    public void ChangeNotification()
    {
        SingleInstance<GameSetting>.Instance.NotificaitonOn = !SingleInstance<GameSetting>.Instance.NotificaitonOn;
    }

    public void OpenShop()
    {
        // Opens the URL stored in GameConfig.privacy_policy_url.
        Application.OpenURL(GameConfig.privacy_policy_url);
    }

    public void GetSupport()
    {
        // The view is closed and applicationPauseByAd is set before the mail app is started below.
        SettingViewController.Instance.CloseView();
        SingleInstance<ApplicationController>.Instance.applicationPauseByAd = true;

        int level = SingleInstance<GameData>.Instance.LastPlayingLevelOrder;
        string deviceProSize = Screen.width + "-" + Screen.height;
        string os = SystemInfo.operatingSystem;
        string model = SystemInfo.deviceModel;
        string game_version = Application.version;
        string game_lan = "EN";
        // The system language maps to a two-letter upper-case code; Unknown and any language not
        // listed keep "EN".
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Afrikaans: game_lan = "AF"; break;
            case SystemLanguage.Arabic: game_lan = "AR"; break;
            case SystemLanguage.Czech: game_lan = "CS"; break;
            case SystemLanguage.Danish: game_lan = "DA"; break;
            case SystemLanguage.Dutch: game_lan = "NL"; break;
            case SystemLanguage.English: game_lan = "EN"; break;
            case SystemLanguage.Finnish: game_lan = "FI"; break;
            case SystemLanguage.French: game_lan = "FR"; break;
            case SystemLanguage.German: game_lan = "DE"; break;
            case SystemLanguage.Greek: game_lan = "EL"; break;
            case SystemLanguage.Hungarian: game_lan = "HU"; break;
            case SystemLanguage.Indonesian: game_lan = "ID"; break;
            case SystemLanguage.Italian: game_lan = "IT"; break;
            case SystemLanguage.Norwegian: game_lan = "NO"; break;
            case SystemLanguage.Polish: game_lan = "PL"; break;
            case SystemLanguage.Portuguese: game_lan = "PT"; break;
            case SystemLanguage.Russian: game_lan = "RU"; break;
            case SystemLanguage.Spanish: game_lan = "ES"; break;
            case SystemLanguage.Swedish: game_lan = "SV"; break;
            case SystemLanguage.Turkish: game_lan = "TR"; break;
            case SystemLanguage.Unknown: game_lan = "EN"; break;
        }
        
        
        // English and unmapped languages take their code from BackgroundControl.GetLanguageCode
        // instead.
        if(game_lan == "EN"){
            game_lan = BackgroundControl.GetLanguageCode();
        }

        // Twenty line breaks put the diagnostic block well below the space left for the player's
        // own message.
        string separator = string.Empty;
        for (int i = 0; i < 20; i++)
        {
            separator += System.Environment.NewLine;
        }

        // Diagnostics are joined with '-' between two dashed rules: device id without its "Guest_"
        // prefix, OS, model, screen size, language, last played level, app version, country code
        // and IAP count. Example: a 1080 by 1920 screen contributes "1080-1920".
        string mailText = separator + string.Format("------------------------------------------------------" + System.Environment.NewLine + GameData.GetDeviceId().Replace("Guest_", string.Empty) + "-" + os + "-" + model + "-" + deviceProSize + "-" + game_lan + "-" + level
                                                + "-" + game_version + "-" + GameData.GetISOCountryCode() + "-" + GameData.TryGetRealIAPCount()) + System.Environment.NewLine + "------------------------------------------------------";

        // GameData.language_support serves as both title and subject.
        ShareImageByEmail("", new string[] { "player.support@mail.example" }, GameData.language_support, mailText);
    }

    void SendEmailRequest() {
        SingleInstance<UIViewController>.Instance.HandleSendEmail(null, null, SingleInstance<UIViewController>.Instance.SendEmail);
    }

    /// <param name="path">暂不支持传图，因为太模煳了</param>
    /// <param name="to">邮箱地址</param>
    /// <param name="title">标题</param>
    /// <param name="text">内容</param>
    public static void ShareImageByEmail(string path, string[] to, string title, string text)
    {
        // Builds an ACTION_SEND intent of type message/rfc822 through the Android Java bridge and
        // starts it from UnityPlayer.currentActivity, so it runs only in an Android player.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "message/rfc822");
        // Recipients are attached only when the array is non-null and non-empty.
        if (to != null && to.Length > 0)
        {
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_EMAIL"), to);
        }
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), title);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), title);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), text);
        intentObject.Call<AndroidJavaObject>("addFlags", intentClass.GetStatic<int>("FLAG_GRANT_READ_URI_PERMISSION"));

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("startActivity", intentObject);
    }
}
