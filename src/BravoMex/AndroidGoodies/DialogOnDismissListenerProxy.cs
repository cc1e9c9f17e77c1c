/*
 * Bridges Android's dialog dismiss callback to C#: when Java calls onDismiss, the stored Action is
 * passed to GoodiesSceneHelper.Queue instead of being run directly.
 */
using System;
using UnityEngine;

namespace BravoMex.AndroidGoodies
{
    class DialogOnDismissListenerProxy : AndroidJavaProxy
    {
        private readonly Action _onDismiss;

        public DialogOnDismissListenerProxy(Action onDismiss) : base("android.content.DialogInterface$OnDismissListener")
        {
            _onDismiss = onDismiss;
        }

        void onDismiss(AndroidJavaObject dialog)
        {
            GoodiesSceneHelper.Queue(_onDismiss);
        }
    }
}
