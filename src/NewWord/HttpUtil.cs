/*
 * Polls a WWW request each frame for up to three seconds, then reports success to the callback and
 * disposes the request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace NewWord {
    public static class HttpUtil {

        public static IEnumerator DoHttpRequest(this MonoBehaviour mono, WWW www, System.Action<bool> action) {

            float timer = 0;
            // timer adds Time.deltaTime each frame, so the limit follows scaled game time.
            float timeOut = 3.0f;
            bool failed = false;

            using (www) {

                while (!www.isDone) {

                    if (timer > timeOut) {
                        failed = true;
                        break;
                    }

                    timer += Time.deltaTime;

                    yield return null;
                }

                // Failure covers a timeout, an unfinished request, or any non-empty error text.
                if (failed || !www.isDone || !string.IsNullOrEmpty(www.error)) {
                    failed = true;
                }

                Debug.Log("request end");
                action(!failed);
            }
        }

    }
}
