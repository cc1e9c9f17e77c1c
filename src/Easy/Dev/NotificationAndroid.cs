/*
 * Cancels Android notifications from Unity by getting the system notification manager through the
 * Java bridge and calling its cancel methods. Each cancel method fetches a fresh manager and
 * disposes it when the method ends through its using declaration. If no manager comes back, the
 * method logs and returns without cancelling.
 */
using UnityEngine;


namespace Easy.Dev
{
	public class NotificationAndroid {
        public static void Cancel(int id)
        {
            using AndroidJavaObject notifyManager = GetNotificationManager();
            if (notifyManager == null)
            {
                Debug.Log("notifyManager not get");
                return;
            }
            // cancel(int) removes the notification posted with this id and no tag.
            notifyManager.Call("cancel", id);

        }

        public static void Cancel(string tag, int id)
        {
            using AndroidJavaObject notifyManager = GetNotificationManager();
            if (notifyManager == null)
            {
                Debug.Log("notifyManager not get");
                return;
            }
            // Both tag and id must match for Android to remove the notification.
            notifyManager.Call("cancel", tag, id);
        }


        public static void CancelAll()
        {
            using AndroidJavaObject notifyManager = GetNotificationManager();
            if (notifyManager == null)
            {
                Debug.Log("notifyManager not get");
                return;
            }
            notifyManager.Call("cancelAll");

        }

        /// <summary>
        /// Reads the NOTIFICATION_SERVICE key from android.content.Context at runtime and asks
        /// Unity's current activity for that service. The returned object is not disposed here; the
        /// caller owns it.
        /// </summary>
        public static AndroidJavaObject GetNotificationManager()
        {

            using AndroidJavaClass jcContext = new AndroidJavaClass("android.content.Context");
            string KEY = jcContext.GetStatic<string>("NOTIFICATION_SERVICE");

            using AndroidJavaClass jcUnity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            using AndroidJavaObject jo = jcUnity.GetStatic<AndroidJavaObject>("currentActivity");

            return jo.Call<AndroidJavaObject>("getSystemService", KEY);

        }
    }
}
