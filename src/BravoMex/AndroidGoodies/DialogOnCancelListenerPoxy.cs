/*
 * Bridges Android's dialog cancel callback to C#: when Java calls onCancel, the stored Action is
 * passed to GoodiesSceneHelper.Queue instead of being run directly.
 */
using System;
using UnityEngine;

namespace BravoMex.AndroidGoodies
{
    class DialogOnCancelListenerPoxy : AndroidJavaProxy
    {
        private readonly Action _onCancel;

        public DialogOnCancelListenerPoxy(Action onCancel) : base("android.content.DialogInterface$OnCancelListener")
        {
            _onCancel = onCancel;
        }

        void onCancel(AndroidJavaObject dialog)
        {
            GoodiesSceneHelper.Queue(_onCancel);
        }
    }
}
