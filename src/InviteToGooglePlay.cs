using UnityEngine;
using UnityEngine.UI;


using BravoMex.AndroidGoodies;

public class InviteToGooglePlay
{
    public InviteToGooglePlay()
    {
    }
    public void GoToGooglePlayRate()
    {
        RateUs();
    }
    public static  void RateUs()
    {
        if (AndroidUtils.IsNotAndroidCheck())
            return;

        // Set before the store activity starts, so the pause that follows when the app leaves the
        // foreground is flagged.
        SingleInstance<ApplicationController>.Instance.applicationPauseByAd = true;

        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager");
        var packageName = activity.Call<string>("getPackageName");

        AndroidJavaObject uriUrl;
        if (AndroidUtils.IsPackageInstalled("com.android.vending"))
        {
            uriUrl = AndroidUtils.UriParse("market://details?id=" + packageName);
        }
        else
        {
            uriUrl = AndroidUtils.UriParse("http://play.google.com/store/apps/details?id=" + packageName);
        }

        AndroidIntent intent = new AndroidIntent()
            .SetAction("android.intent.action.VIEW")
            .SetData(uriUrl);
        AndroidUtils.StartActivity(intent.JavaObj);
        PlayerPrefs.SetInt("rted", 1); PlayerPrefs.Save();

    }
}
