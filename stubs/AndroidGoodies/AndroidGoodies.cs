// Stand-in for the Android Goodies plug-in (BravoMex.AndroidGoodies): the helpers the game calls,
// on the Android bridge stand-in (UnityPlayer's activity, its package manager, Uri, Intent).
using System;
using UnityEngine;

namespace BravoMex.AndroidGoodies
{
    /// <summary>Runs plug-in callbacks on the main thread, in the next frame.</summary>
    public static class GoodiesSceneHelper
    {
        public static void Queue(Action action) { Engine.Later(0f, action); }
    }

    public static class AndroidUtils
    {
        static AndroidJavaObject Activity
        {
            get { return new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity"); }
        }

        public static bool IsNotAndroidCheck() { return Application.platform != RuntimePlatform.Android; }

        public static bool IsPackageInstalled(string package)
        {
            try
            {
                Activity.Call<AndroidJavaObject>("getPackageManager").Call<AndroidJavaObject>("getPackageInfo", package, 0);
                return true;
            }
            catch (AndroidJavaException) { return false; }
        }

        public static AndroidJavaObject UriParse(string uri) { return new AndroidJavaClass("android.net.Uri").CallStatic<AndroidJavaObject>("parse", uri); }

        public static void StartActivity(AndroidJavaObject intent) { Activity.Call("startActivity", intent); }
    }

    public class AndroidIntent
    {
        public AndroidJavaObject JavaObj { get; private set; }
        public AndroidIntent() { JavaObj = new AndroidJavaObject("android.content.Intent"); }
        public AndroidIntent SetAction(string action) { JavaObj.Call<AndroidJavaObject>("setAction", action); return this; }
        public AndroidIntent SetData(AndroidJavaObject uri) { JavaObj.Call<AndroidJavaObject>("setData", uri); return this; }
    }
}
