// Stand-in for Unity's UI (UnityEngine.UI), UnityEngine.Events and UnityEngine.EventSystems: plain
// data holders; Button.onClick is called by the host's taps.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>Art: a blank placeholder.</summary>
    public class Sprite : Object { public Rect rect = new Rect(0, 0, 100, 100); }
    public class Material : Object
    {
        public Color color = Color.white;
        readonly System.Collections.Generic.Dictionary<string, Color> colors = new System.Collections.Generic.Dictionary<string, Color>();
        public Material() { }
        /// <summary>
        /// Copies only color; Unity's copy constructor takes the shader and every property.
        /// </summary>
        public Material(Material m) { color = m.color; }
        /// <summary>
        /// Named colours are stored but never read, and they are kept apart from color; in Unity,
        /// color is the material's _Color property, so SetColor("_Color", c) changes it.
        /// </summary>
        public void SetColor(string property, Color value) { colors[property] = value; }
    }
    public static class ColorUtility
    {
        public static string ToHtmlStringRGBA(Color c) { Color32 x = c; return x.r.ToString("X2") + x.g.ToString("X2") + x.b.ToString("X2") + x.a.ToString("X2"); }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
    }
    public sealed class Canvas : Behaviour
    {
        public int sortingOrder;
        public bool overrideSorting;
        public string sortingLayerName = "Default";
        public float scaleFactor = 1f;
    }
    public abstract class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }
    public class Camera : Behaviour
    {
        /// <summary>
        /// Returns any Camera found; Unity's main is the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
    }

    public static class RectTransformUtility
    {
        /// <summary>Screen pixels are world units here (an overlay canvas), so the point is the rect's local point.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
            return true;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>Runtime listeners, and persistent ones (target and method, as the scene wires them) that Instantiate points at the copies.</summary>
    public abstract class UnityEventBase
    {
        internal readonly List<KeyValuePair<Object, string>> persistent = new List<KeyValuePair<Object, string>>();
        public void AddPersistentListener(Object target, string method) { persistent.Add(new KeyValuePair<Object, string>(target, method)); }
        public abstract void RemoveAllListeners();
        internal UnityEventBase CloneRemapped(Func<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var p in persistent) copy.persistent.Add(new KeyValuePair<Object, string>(map(p.Key), p.Value));
            return copy;
        }
        protected void InvokePersistent(object[] args)
        {
            foreach (var p in persistent.ToArray())
            {
                if (!p.Key) continue;
                var mb = p.Key as MonoBehaviour;
                // Only MonoBehaviour methods, called by name, and GameObject.SetActive with the
                // first argument are run; Unity calls whatever public method was wired, on any
                // target.
                if (mb != null) Engine.CallMessage(mb, p.Value, args);
                else if (p.Key is GameObject go && p.Value == "SetActive" && args != null) go.SetActive((bool)args[0]);
            }
        }
    }
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public override void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke()
        {
            InvokePersistent(null);
            foreach (var l in listeners.ToArray()) Engine.Run(() => l());
        }
    }
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
        public override void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke(T0 arg)
        {
            InvokePersistent(new object[] { arg });
            foreach (var l in listeners.ToArray()) Engine.Run(() => l(arg));
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }
    public class PointerEventData : BaseEventData
    {
        public Vector2 position, delta;
        public int pointerId;
        public PointerEventData(EventSystem system) { }
    }
    public interface IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public class UIBehaviour : MonoBehaviour { }
    public class EventSystem : UIBehaviour
    {
        static EventSystem fallback;
        /// <summary>The scene's event system; one is made when the scene has none.</summary>
        public static EventSystem current
        {
            get
            {
                var es = Object.FindObjectOfType<EventSystem>();
                // Unity's current stays null when no event system exists; here one is made once
                // and kept.
                if (es == null) { if (fallback == null) fallback = new GameObject("EventSystem").AddComponent<EventSystem>(); es = fallback; }
                return es;
            }
        }
        /// <summary>The host says whether the pointer is over a UI element (a tapped button).</summary>
        public static bool PointerOverUI;
        public bool IsPointerOverGameObject() { return PointerOverUI; }
        public bool IsPointerOverGameObject(int pointerId) { return PointerOverUI; }
    }
    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected, Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel }
    public class EventTrigger : MonoBehaviour
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }
        public List<Entry> triggers = new List<Entry>();
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public Material material;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
    }
    public abstract class MaskableGraphic : Graphic { public bool maskable = true; }
    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = "";
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public int fontSize = 14;
        public TextAnchor alignment;
        public FontStyle fontStyle;
    }
    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Type type;
        public float fillAmount = 1f;
    }
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
    }
    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>Host side: a tap, as Unity's pointer click gives it (ignored when not interactable).</summary>
        public void Click() { if (interactable && isActiveAndEnabled) onClick.Invoke(); }
    }
    public class GraphicRaycaster : UIBehaviour { }
    /// <summary>
    /// Layout groups and the aspect fitter here only hold settings and never size or place
    /// children, unlike Unity's.
    /// </summary>
    public abstract class LayoutGroup : UIBehaviour { public RectOffset padding = new RectOffset(); public TextAnchor childAlignment; }
    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
        public Constraint constraint;
    }
    public class AspectRatioFitter : UIBehaviour
    {
        public enum AspectMode { None, WidthControlsHeight, HeightControlsWidth, FitInParent, EnvelopeParent }
        public AspectMode aspectMode;
        public float aspectRatio = 1;
    }
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content;
        public bool horizontal = true;
        /// <summary>
        /// These handlers do nothing, so dragging never moves content; Unity's ScrollRect scrolls
        /// it.
        /// </summary>
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
    }
}

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    [Serializable] public class RectOffset { public int left, right, top, bottom; public RectOffset() { } public RectOffset(int l, int r, int t, int b) { left = l; right = r; top = t; bottom = b; } }
}
