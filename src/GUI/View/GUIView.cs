/*
 * Builds popup views from prefabs loaded from Resources or an AssetBundle, parents them, places
 * them, and can scale them in with a DOTween tween played from zero. It also hides, destroys or
 * scales views out. A static subviews dictionary caches created views by key, so a later request
 * with addToSubviews reactivates the existing instance instead of making a new one. Resources
 * views use the path as key; bundle views use objectName plus "_objAtBundle". CleanSubviews nulls
 * the cache, AddSubview recreates it lazily, and ContainView treats a null cache or a destroyed
 * entry as absent.
 */
using DG.Tweening;
using GUI.GameObjectManager;
using System.Collections.Generic;
using UnityEngine;

namespace GUI.View
{
    public class GUIView : MonoBehaviour
    {
        /// <summary>
        /// Any value other than directly plays the scale-in tween; directly shows the view at its
        /// final scale at once.
        /// </summary>
        public enum presentType
        {
            animation,
            directly
        }

        /// <summary>
        /// Static, so every caller in the app shares one cache; it can be null after CleanSubviews
        /// until AddSubview runs again.
        /// </summary>
        static Dictionary<string, RectTransform> subviews = new Dictionary<string, RectTransform>();

        public GUIView()
        {
        }

        /// <summary>
        /// Takes the parent as an object and never uses the subviews cache. If targetObject is
        /// null, it logs and returns null.
        /// </summary>
        public static GameObject PresentPopoverViewFormGameObject(GameObject targetObject, string objectPath, Vector3 localScale, Vector3 targetLocalPos,
             presentType type = presentType.directly, float duration = 0.5f, Ease ease = Ease.Linear, bool ignoreTimeScale = true)
        {
            if (targetObject != null)
            {
                GameObject alertView = GameObject.Instantiate(Resources.Load<GameObject>(objectPath));
                alertView.transform.SetParent(targetObject.transform);
                // Scale and position are set after SetParent, so these local values win over
                // whatever SetParent left after keeping the world transform.
                alertView.transform.localScale = localScale;
                alertView.transform.localPosition = targetLocalPos;
                if (type == presentType.directly)
                {
                    return alertView;
                }
                // From() makes the tween run from zero up to the localScale just assigned, over
                // duration seconds. SetUpdate(true) lets it play while Time.timeScale is 0.
                Tween tween = alertView.GetComponent<RectTransform>().DOScale(Vector3.zero, duration).SetEase(ease).From();
                tween.SetUpdate(ignoreTimeScale);
                return alertView;
            }
            else
            {
                Debug.LogError("targetTransformParent is null.");
                return null;
            }
        }

        /// <summary>
        /// At scale one, at the parent's centre, shown directly.
        /// </summary>
        public static GameObject PresentPopoverViewFormPath(string targetTransformParent, string objectPath)
        {
            return PresentPopoverViewFormPath(targetTransformParent, objectPath, Vector3.one, Vector3.zero);
        }

        /// <summary>
        /// When addToSubviews is set and a live view is cached under objectPath, that view is
        /// reactivated and returned. In that case targetTransformParent, localScale and
        /// targetLocalPos are ignored. Otherwise the parent is looked up by name with
        /// GameObject.Find, which only finds active objects.
        /// </summary>
        public static GameObject PresentPopoverViewFormPath(string targetTransformParent, string objectPath, Vector3 localScale, Vector3 targetLocalPos,
            presentType type = presentType.directly, float duration = 0.5f, Ease ease = Ease.Linear, bool ignoreTimeScale = true, bool addToSubviews = false)
        {
            if (addToSubviews && ContainView(objectPath))
            {
                if (type == presentType.directly)
                {
                    subviews[objectPath].gameObject.SafeSetActive(true);
                    return subviews[objectPath].gameObject;
                }
                subviews[objectPath].gameObject.SafeSetActive(true);
                // For a reused view, the tween grows from zero back to the scale the view already
                // has.
                Tween subTween = subviews[objectPath].DOScale(Vector3.zero, duration).SetEase(ease).From();
                subTween.SetUpdate(ignoreTimeScale);
                return subviews[objectPath].gameObject;
            }

            GameObject transformParent = GameObject.Find(targetTransformParent);
            if (transformParent != null)
            {
                GameObject alertView = GameObject.Instantiate(Resources.Load<GameObject>(objectPath));
                alertView.transform.SetParent(transformParent.transform);
                alertView.transform.localScale = localScale;
                alertView.transform.localPosition = targetLocalPos;
                if (addToSubviews)
                {
                    // Reached only when ContainView was false, so AddSubview either adds a new key
                    // or replaces an entry whose view was destroyed.
                    AddSubview(objectPath, alertView.GetComponent<RectTransform>());
                }
                if (type == presentType.directly)
                {
                    return alertView;
                }
                Tween tween = alertView.GetComponent<RectTransform>().DOScale(Vector3.zero, duration).SetEase(ease).From();
                tween.SetUpdate(ignoreTimeScale);
                return alertView;
            }
            else
            {
                Debug.LogError("targetTransformParent is null.");
                return null;
            }
        }

        /// <summary>
        /// Same flow as the path version, but the prefab is loaded by name from the given bundle.
        /// The cache key gets a suffix, for example "Shop" becomes "Shop_objAtBundle", which keeps
        /// bundle keys apart from Resources path keys.
        /// </summary>
        public static GameObject PresentPopoverViewFormAssetBundle(string targetTransformParent, AssetBundle bundle, string objectName, Vector3 localScale, Vector3 targetLocalPos,
            presentType type = presentType.directly, float duration = 0.5f, Ease ease = Ease.Linear, bool ignoreTimeScale = true, bool addToSubviews = false)
        {
            if (addToSubviews)
            {
                string key = string.Format("{0}_objAtBundle", objectName);
                if (ContainView(key))
                {
                    if (type == presentType.directly)
                    {
                        subviews[key].gameObject.SafeSetActive(true);
                        return subviews[key].gameObject;
                    }
                    subviews[key].gameObject.SafeSetActive(true);
                    Tween subTween = subviews[key].DOScale(Vector3.zero, duration).SetEase(ease).From();
                    subTween.SetUpdate(ignoreTimeScale);
                    return subviews[key].gameObject;
                }
            }


            GameObject transformParent = GameObject.Find(targetTransformParent);
            if (transformParent != null)
            {
                GameObject alertView = GameObject.Instantiate(bundle.LoadAsset<GameObject>(objectName));
                alertView.transform.SetParent(transformParent.transform);
                alertView.transform.localScale = localScale;
                alertView.transform.localPosition = targetLocalPos;
                if (addToSubviews)
                {
                    // Must build exactly the same key as the lookup above, or a later call will
                    // not find this view.
                    string key = string.Format("{0}_objAtBundle", objectName);
                    AddSubview(key, alertView.GetComponent<RectTransform>());
                }
                if (type == presentType.directly)
                {
                    return alertView;
                }
                Tween tween = alertView.GetComponent<RectTransform>().DOScale(Vector3.zero, duration).SetEase(ease).From();
                tween.SetUpdate(ignoreTimeScale);
                return alertView;
            }
            else
            {
                Debug.LogError("targetTransformParent is null.");
                return null;
            }
        }

        /// <summary>
        /// Object.Destroy takes effect at the end of the frame. The subviews entry stays, and
        /// ContainView reads it as absent from then on.
        /// </summary>
        public static void DestroyTargetObject(GameObject TargetView)
        {
            if (TargetView == null)
            {
                Debug.LogError("gameobject cann't be null");
                return;
            }
            Destroy(TargetView);
        }

        /// <summary>
        /// Only deactivates the view, so a later present call with addToSubviews finds it and
        /// reactivates it.
        /// </summary>
        public static void HideTargetView(RectTransform TargetView)
        {
            if (TargetView == null)
            {
                Debug.LogError("gameobject cann't be null");
                return;
            }
            TargetView.gameObject.SetActive(false);
        }

        /// <summary>
        /// With directlyDisplay, the scale is set to zero at once; otherwise a tween runs to zero
        /// over duration and the flags act in OnComplete. destroyAfterComplete is checked before
        /// deactiveAfterComplete, so it takes precedence. With neither flag, the view stays active
        /// at zero scale. Unlike the present methods, this tween sets no SetUpdate.
        /// </summary>
        public static void ScaleViewToZero(RectTransform viewToShow, float duration, bool deactiveAfterComplete = false, bool directlyDisplay = false, bool destroyAfterComplete = false)
        {
            if (viewToShow == null)
            {
                Debug.LogError("gameobject cann't be null");
                return;
            }

            if (directlyDisplay)
            {
                viewToShow.localScale = Vector3.zero;
                if (destroyAfterComplete)
                {
                    Destroy(viewToShow.gameObject);
                    return;
                }
                if (deactiveAfterComplete)
                {
                    viewToShow.gameObject.SetActive(false);
                    return;
                }
            }
            else
            {
                viewToShow.DOScale(Vector3.zero, duration).OnComplete(() =>
                {
                    if (destroyAfterComplete)
                    {
                        Destroy(viewToShow.gameObject);
                        return;
                    }
                    if (deactiveAfterComplete)
                    {
                        viewToShow.gameObject.SetActive(false);
                        return;
                    }
                });
            }
        }

        /// <summary>
        /// Drops only the cache references; the views themselves are neither destroyed nor hidden.
        /// </summary>
        public static void CleanSubviews()
        {
            if (subviews != null)
            {
                subviews.Clear();
                subviews = null;
            }
        }

        public static bool ContainView(string key)
        {
            if (subviews == null)
            {
                return false;
            }
            // Unity's overloaded null check makes a destroyed RectTransform compare equal to null,
            // so stale entries count as missing.
            if (subviews.ContainsKey(key) && subviews[key] != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A key that already maps to a live view keeps the old view, and the new rect is not
        /// stored. A key that maps to a destroyed view is replaced.
        /// </summary>
        public static void AddSubview(string key, RectTransform rect)
        {
            if (subviews != null)
            {
                if (subviews.ContainsKey(key))
                {
                    if (subviews[key] == null)
                    {
                        subviews.Remove(key);
                        subviews.Add(key, rect);
                        return;
                    }
                    return;
                }
                else
                {
                    subviews.Add(key, rect);
                    return;
                }
            }
            else
            {
                subviews = new Dictionary<string, RectTransform>();
                subviews.Add(key, rect);
            }
        }
    }
}
