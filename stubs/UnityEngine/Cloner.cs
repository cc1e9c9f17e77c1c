// Stand-in for Unity's Object.Instantiate: copies a GameObject with its children and components,
// serialized field values copied and references inside the copied tree pointed at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Anything that is neither a GameObject nor a Component comes back as a new
            // constructor-built instance holding none of the original's field values, whereas
            // Unity's Instantiate copies a ScriptableObject's serialized fields.
            if (source == null) return (Object)Activator.CreateInstance(original.GetType(), true);
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            Engine.BeginDeferred();
            GameObject copy;
            try
            {
                copy = CopyTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
                    else if (pair.Key is Transform t) ((Transform)pair.Value).CopyFrom(t);
                foreach (var pair in map) if (pair.Value is Component c && !(c is Transform)) FillDefaults(c);
                if (parent != null) copy.transform.SetParent(parent, worldStays);
            }
            finally { Engine.EndDeferredQuiet(); }
            if (copy.activeInHierarchy) Engine.ActivateNow(copy);
            return original is GameObject ? (Object)copy : (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            bool rect = src.transform is RectTransform;
            var go = rect ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            go.tag = src.tag; go.layer = src.layer;
            go.activeSelfValue = src.activeSelf;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AttachComponent(nc);
                map[c] = nc;
            }
            foreach (var child in src.transform.children.ToArray())
            {
                var cc = CopyTree(child.gameObject, map);
                cc.transform.SetParent(go.transform, false);
            }
            return go;
        }

        /// <summary>What Unity's deserialization gives a scene or prefab component: a serialized field that is
        /// null holds an empty string, an empty array or list, or a new instance of its [Serializable] class.</summary>
        internal static void FillDefaults(object target, int depth = 0)
        {
            if (depth > 6) return;
            for (var t = target.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f) || f.GetValue(target) != null) continue;
                    var ft = f.FieldType;
                    object value = null;
                    if (ft == typeof(string)) value = "";
                    else if (ft.IsArray && ft.GetArrayRank() == 1) value = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(ft);
                    else if (ft.IsClass && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft)
                        && ft.IsDefined(typeof(SerializableAttribute), false) && !ft.IsGenericType && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        value = Activator.CreateInstance(ft);
                        FillDefaults(value, depth + 1);
                    }
                    if (value != null) f.SetValue(target, value);
                }
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField));
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) f.SetValue(dst, Remap(f.GetValue(src), map));
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (value is Events.UnityEventBase ev) return ev.CloneRemapped(x => x != null && map.TryGetValue(x, out var mm) ? (Object)mm : x);
            if (value is Array arr)
            {
                var copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map), i);
                return copy;
            }
            var vt = value.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(vt);
                foreach (var item in (IList)value) list.Add(Remap(item, map));
                return list;
            }
            if (vt.IsClass && vt != typeof(string) && vt.IsDefined(typeof(SerializableAttribute)) && !typeof(Delegate).IsAssignableFrom(vt))
            {
                var copy = Activator.CreateInstance(vt, true);
                // Private fields declared on base classes are not returned here, so a nested
                // object keeps its constructor values for them, whereas Unity copies those
                // serialized fields too.
                foreach (var f in vt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (Serialized(f)) f.SetValue(copy, Remap(f.GetValue(value), map));
                return copy;
            }
            // Other values, such as structs or a Dictionary, go over as is: a struct's Object
            // references still point into the original tree and both objects share one Dictionary,
            // unlike Unity.
            return value;
        }
    }
}
