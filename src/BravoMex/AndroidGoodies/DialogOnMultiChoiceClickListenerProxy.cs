/*
 * Bridges Android's multi-choice click callback to C#. The item index and checked state are
 * captured in a closure, which is passed to GoodiesSceneHelper.Queue instead of being run
 * directly.
 */
using System;
using UnityEngine;

namespace BravoMex.AndroidGoodies
{
    class DialogOnMultiChoiceClickListenerProxy : AndroidJavaProxy
    {
        private readonly Action<int, bool> _onClick;

        public DialogOnMultiChoiceClickListenerProxy(Action<int, bool> onClick) : base(
            "android.content.DialogInterface$OnMultiChoiceClickListener")
        {
            _onClick = onClick;
        }

        void onClick(AndroidJavaObject dialog, int which, bool isChecked)
        {
            GoodiesSceneHelper.Queue(() => { _onClick(which, isChecked); });
        }
    }
}
