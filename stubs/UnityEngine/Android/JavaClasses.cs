// Stand-ins for the Java classes of the Android device that the code reaches through the bridge:
// only the members called. Names follow the Java classes (the [JavaClass] attribute).
using System;
using System.Collections.Generic;

namespace UnityEngine.AndroidStandIns
{
    [JavaClass("android.os.Build")]
    public static class Build
    {
        /// <summary>
        /// Fixed values here, unlike android.os.Build, whose fields are read from the device.
        /// </summary>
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
        /// <summary>
        /// Gives other text than Java for the same two longs: on a little-endian machine
        /// UUID(0x0123456789ABCDEF, 0) prints 89abcdef-4567-0123-0000-000000000000 here, where Java
        /// prints 01234567-89ab-cdef-0000-000000000000.
        /// </summary>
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
                // Any name but the telephony service throws here, NOTIFICATION_SERVICE included;
                // Android returns null for a name that is not a system service.
                default: throw new AndroidJavaException("no system service " + name);
            }
        }
        public string getPackageName() { return Application.identifier; }
        public PackageManager getPackageManager() { return new PackageManager(); }
        /// <summary>
        /// Runs the runnable at once on the calling thread; Android posts it to the UI thread
        /// unless the caller is already on it.
        /// </summary>
        public void runOnUiThread(AndroidJavaRunnable runnable) { runnable(); }
        /// <summary>Logs the started intent, as the device would open the app that takes it; that app comes in
        /// front of the game (OnApplicationPause true) until the player comes back (false).</summary>
        public void startActivity(Intent intent)
        {
            Debug.Log("startActivity " + intent);
            Engine.Broadcast("OnApplicationPause", true);
            Engine.Broadcast("OnApplicationPause", false);
        }
    }

    [JavaClass("android.content.Intent")]
    public class Intent
    {
        public const string ACTION_SEND = "android.intent.action.SEND";
        public const string EXTRA_EMAIL = "android.intent.extra.EMAIL";
        public const string EXTRA_TITLE = "android.intent.extra.TITLE";
        public const string EXTRA_SUBJECT = "android.intent.extra.SUBJECT";
        public const string EXTRA_TEXT = "android.intent.extra.TEXT";
        public const int FLAG_GRANT_READ_URI_PERMISSION = 1;
        public string action, type, data;
        public readonly Dictionary<string, object> extras = new Dictionary<string, object>();
        public Intent() { }
        public Intent(string action) { this.action = action; }
        public Intent setAction(string a) { action = a; return this; }
        public Intent setType(string t) { type = t; return this; }
        public Intent setData(object uri) { data = uri == null ? null : uri.ToString(); return this; }
        public Intent putExtra(string name, object value) { extras[name] = value; return this; }
        /// <summary>
        /// The flags are dropped here; Android adds them to the intent's flags.
        /// </summary>
        public Intent addFlags(int f) { return this; }
        public override string ToString()
        {
            var parts = new List<string> { "action=" + action };
            if (type != null) parts.Add("type=" + type);
            if (data != null) parts.Add("data=" + data);
            foreach (var kv in extras) parts.Add(kv.Key.Substring(kv.Key.LastIndexOf('.') + 1) + "=" + (kv.Value is string[] a ? string.Join(",", a) : kv.Value));
            return "Intent(" + string.Join(", ", parts) + ")";
        }
    }

    [JavaClass("android.content.pm.PackageManager")]
    public class PackageManager
    {
        /// <summary>The apps on the stand-in device: the Play Store.</summary>
        static readonly string[] installed = { "com.android.vending" };
        public object getPackageInfo(string package, int flags)
        {
            if (Array.IndexOf(installed, package) < 0) throw new AndroidJavaException("android.content.pm.PackageManager$NameNotFoundException: " + package);
            // Returns the package name itself, where Android returns a PackageInfo.
            return package;
        }
    }

    [JavaClass("android.net.Uri")]
    public class Uri
    {
        readonly string value;
        Uri(string value) { this.value = value; }
        public static Uri parse(string s) { return new Uri(s); }
        public override string ToString() { return value; }
    }

    [JavaClass("com.unity3d.player.UnityPlayer")]
    public static class UnityPlayer
    {
        public static readonly Activity currentActivity = new Activity();
    }
}
