// Stand-in for Unity's audio, animation, physics messages, line drawing, IMGUI and asset bundles:
// plain state holders. AudioSource keeps whether it plays; Animator keeps its current state name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Holds audio, animation, collider, line, curve, asset bundle, layer and IMGUI state as plain
    /// fields, and nothing here produces sound or pictures. AudioSource.Play only sets a flag and
    /// logs the clip name, Animator keeps a state string and a parameter table, and GUI.Label
    /// records text. Curves are evaluated for real.
    /// </summary>
    public class AudioClip : Object { public float length = 1f; }
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool mute, loop, playOnAwake = true;
        /// <summary>
        /// In this stub isPlaying stays true until Stop or Pause is called, while Unity clears it
        /// by itself once a non-looping clip ends.
        /// </summary>
        public bool isPlaying { get; private set; }
        /// <summary>Plays the clip; the log names it (a blank clip stands for the sound).</summary>
        public void Play()
        {
            isPlaying = clip != null && isActiveAndEnabled;
            if (isPlaying && !mute && volume > 0) Debug.Log("sound " + clip.name);
        }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state == name || (state != null && state.EndsWith("." + name)); }
    }
    public class Animator : Behaviour
    {
        /// <summary>The state the controller is in; scripts and the host set it.</summary>
        public string currentState = "Idle";
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { state = currentState }; }
        public void Play(string state) { currentState = state; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && (bool)v; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
    }

    public class Collider : Component { public bool enabled = true; public bool isTrigger; }
    public class BoxCollider : Collider { public Vector3 size = Vector3.one, center; }
    public class Collider2D : Behaviour { public bool isTrigger; }
    public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one, offset; }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];
        public bool loop;
        public int sortingLayerID;
        public int positionCount { get { return points.Length; } set { Array.Resize(ref points, Math.Max(0, value)); } }
        public void SetPosition(int index, Vector3 p) { points[index] = p; }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }
    /// <summary>Evaluated as a cubic Hermite curve through its keys, clamped at the ends.</summary>
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
        public int length { get { return keys.Length; } }
        public static AnimationCurve Linear(float t0, float v0, float t1, float v1)
        {
            float s = (v1 - v0) / (t1 - t0);
            return new AnimationCurve(new Keyframe(t0, v0, 0, s), new Keyframe(t1, v1, s, 0));
        }
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            var last = keys[keys.Length - 1];
            if (t >= last.time) return last.value;
            for (int i = 0; i < keys.Length - 1; i++)
            {
                var a = keys[i]; var b = keys[i + 1];
                if (t > b.time) continue;
                float dt = b.time - a.time, u = (t - a.time) / dt, u2 = u * u, u3 = u2 * u;
                return (2 * u3 - 3 * u2 + 1) * a.value + (u3 - 2 * u2 + u) * dt * a.outTangent + (-2 * u3 + 3 * u2) * b.value + (u3 - u2) * dt * b.inTangent;
            }
            return last.value;
        }
    }

    /// <summary>An asset bundle: named assets, as the host gives them.</summary>
    public class AssetBundle : Object
    {
        public readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public T LoadAsset<T>(string name) where T : Object { return assets.TryGetValue(name, out var o) ? o as T : null; }
        public Object LoadAsset(string name) { return LoadAsset<Object>(name); }
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        /// <summary>
        /// Only the built-in layer names listed here are known, so layers a project defines itself
        /// give -1 in this stub, while Unity resolves them.
        /// </summary>
        public static int NameToLayer(string layerName) { return System.Array.IndexOf(names, layerName); }
    }

    public class GUIStyle
    {
        public int fontSize;
        public TextAnchor alignment;
        public GUIStyleState normal = new GUIStyleState();
        public FontStyle fontStyle;
    }
    public class GUIStyleState { public Color textColor = Color.black; }
    /// <summary>IMGUI: a label drawn this frame is kept, so the host and tests can read it.</summary>
    public static class GUI
    {
        /// <summary>The labels drawn in the last frame's OnGUI.</summary>
        public static readonly List<string> Labels = new List<string>();
        public static Color color = Color.white;
        public static void Label(Rect position, string text) { Labels.Add(text); }
        /// <summary>
        /// The style is ignored and nothing is drawn; Unity renders the label on screen.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) { Labels.Add(text); }
    }
}
