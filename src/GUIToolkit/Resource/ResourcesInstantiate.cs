/*
 * Creates UI prefab instances from Resources or an AssetBundle and parents them under a scene
 * object found by name. It then sets the active state, scale, local position and anchored position
 * on the RectTransform.
 */
using UnityEngine;

namespace GUIToolkit.Resource
{
    public class ResourcesInstantiate
    {
        public static GameObject InstantiatePrefab(string prefabPath, string transformParentInScene
            , bool active, Vector3 localScale, Vector3 localPos, Vector2 anchoredPos)
        {
            GameObject tmpObj = Resources.Load<GameObject>(prefabPath);
            GameObject newParent = Object.Instantiate(tmpObj);
            // The parent must exist and be active, since GameObject.Find returns only active
            // objects.
            GameObject tmpParent = GameObject.Find(transformParentInScene);

            newParent.transform.SetParent(tmpParent.transform);
            newParent.SetActive(active);

            RectTransform rect = newParent.GetComponent<RectTransform>();
            rect.localScale = localScale;
            rect.localPosition = localPos;
            // Set after localPosition, so anchoredPos decides the final x and y, and localPos
            // keeps only its z.
            rect.anchoredPosition = anchoredPos;

            return newParent;
        }

        public static GameObject InstantiatePrefabForImage()
        {
            // Uses a fixed Resources path; the copy is not parented, placed or toggled.
            GameObject tmpObj = Resources.Load<GameObject>("fire_cannon/Prefabs/UI/Image");
            GameObject newParent = GameObject.Instantiate(tmpObj);
            return newParent;
        }

        public static GameObject InstantiatePrefabFromAssetBundle(AssetBundle bundle, string prefabName, string transformParentInScene
            , bool active, Vector3 localScale, Vector3 localPos, Vector2 anchoredPos)
        {
            // The bundle asset must carry a RectTransform, as the steps below read one.
            GameObject tmpObj = bundle.LoadAsset<GameObject>(prefabName);
            GameObject newParent = Object.Instantiate(tmpObj);
            GameObject tmpParent = GameObject.Find(transformParentInScene);

            newParent.transform.SetParent(tmpParent.transform);
            newParent.SetActive(active);

            RectTransform rect = newParent.GetComponent<RectTransform>();
            rect.localScale = localScale;
            rect.localPosition = localPos;
            rect.anchoredPosition = anchoredPos;

            return newParent;
        }

    }
}
