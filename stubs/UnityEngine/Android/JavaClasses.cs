// Stand-ins for the Java classes of the Android device that the code reaches through the bridge:
// only the members called. Names follow the Java classes (the [JavaClass] attribute).
using System;
using System.Collections.Generic;

namespace UnityEngine.AndroidStandIns
{
    [JavaClass("android.os.Build")]
    public static class Build
    {
        public static string BOARD = "standin";
        public static string BRAND = "generic";
        public static string CPU_ABI = "x86_64";
        public static string DEVICE = "standin_device";
        public static string MANUFACTURER = "StandIn";
        public static string MODEL = SystemInfo.deviceModel;
        public static string PRODUCT = "standin_phone";
        /// <summary>Unknown, as on recent Android versions without the permission.</summary>
        public static string SERIAL = "unknown";
    }

    [JavaClass("java.util.UUID")]
    public class UUID
    {
        readonly Guid value;
        public UUID(long mostSigBits, long leastSigBits)
        {
            var b = new byte[16];
            BitConverter.GetBytes(mostSigBits).CopyTo(b, 0);
            BitConverter.GetBytes(leastSigBits).CopyTo(b, 8);
            value = new Guid(b);
        }
        UUID(Guid g) { value = g; }
        public static UUID randomUUID() { return new UUID(Guid.NewGuid()); }
        public string toString() { return value.ToString(); }
        public override string ToString() { return toString(); }
    }

    [JavaClass("java.util.Locale")]
    public class Locale
    {
        readonly string language;
        public Locale(string language) { this.language = language; }
        /// <summary>From STANDIN_LOCALE (an ISO 639 code), else English.</summary>
        public static Locale getDefault() { return new Locale(Environment.GetEnvironmentVariable("STANDIN_LOCALE") ?? "en"); }
        public string getLanguage() { return language; }
    }

    [JavaClass("android.content.Context")]
    public static class Context
    {
        public const string TELEPHONY_SERVICE = "phone";
        public const string NOTIFICATION_SERVICE = "notification";
        public const string ACTIVITY_SERVICE = "activity";
    }

    [JavaClass("android.telephony.TelephonyManager")]
    public class TelephonyManager
    {
        /// <summary>From STANDIN_COUNTRY, else "us".</summary>
        public string getNetworkCountryIso() { return Environment.GetEnvironmentVariable("STANDIN_COUNTRY") ?? "us"; }
    }

    [JavaClass("android.app.Activity")]
    public class Activity
    {
        public object getSystemService(string name)
        {
            switch (name)
            {
                case Context.TELEPHONY_SERVICE: return new TelephonyManager();
                default: throw new AndroidJavaException("no system service " + name);
            }
        }
        public string getPackageName() { return Application.identifier; }
        public void runOnUiThread(AndroidJavaRunnable runnable) { runnable(); }
    }

    [JavaClass("com.unity3d.player.UnityPlayer")]
    public static class UnityPlayer
    {
        public static readonly Activity currentActivity = new Activity();
    }
}
