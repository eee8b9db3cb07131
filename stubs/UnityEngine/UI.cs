// Stand-in for Unity's UI package (UnityEngine.UI), its event system (UnityEngine.EventSystems) and
// UnityEvent (UnityEngine.Events). Controls keep their values; a Graphic builds a quad mesh when dirty
// and runs its mesh effects on it at the end of the frame, as the canvas does.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] internal readonly List<Delegate> listeners = new List<Delegate>();
        public void RemoveAllListeners() => listeners.Clear();
        /// <summary>Whether this method of the target listens (stand-in only: the host's typed taps find their control by it).</summary>
        public bool Calls(object target, string method) => listeners.Any(d => d.Target == target && d.Method.Name == method);
        protected void InvokeAll(params object[] args)
        {
            foreach (var d in listeners.ToArray()) d.DynamicInvoke(args);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void Invoke() => InvokeAll();
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void Invoke(T0 arg0) => InvokeAll(arg0);
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }

    public class EventSystem : UIBehaviour
    {
        private static EventSystem currentSystem;
        public static EventSystem current
        {
            // Finds the scene's EventSystem or creates one on first use, unlike Unity, where
            // current stays null until an EventSystem is enabled.
            get => currentSystem != null ? currentSystem : currentSystem = FindObjectOfType<EventSystem>() ?? new GameObject("EventSystem").AddComponent<EventSystem>();
            set => currentSystem = value;
        }
        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
            if (selected == null) return;
            // Only the new selection is told. Unlike Unity, the old selection gets no deselect.
            // Selecting the same object again sends select again, where Unity does nothing.
            foreach (var h in selected.GetComponents<ISelectHandler>()) h.OnSelect(new BaseEventData());
        }
    }
}

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        private readonly List<UIVertex> vertices = new List<UIVertex>();
        public int currentVertCount => vertices.Count;
        public void AddVert(UIVertex v) => vertices.Add(v);
        public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = vertices[i];
        public void SetUIVertex(UIVertex vertex, int i) => vertices[i] = vertex;
        public void Clear() => vertices.Clear();
    }

    public abstract class Graphic : UIBehaviour
    {
        private static readonly HashSet<Graphic> dirty = new HashSet<Graphic>();
        private Color colorValue = Color.white;

        public Color color { get => colorValue; set { colorValue = value; SetVerticesDirty(); } }
        public RectTransform rectTransform => (RectTransform)transform;
        /// <summary>The mesh built at the last rebuild, after the mesh effects ran (stand-in only).</summary>
        public VertexHelper mesh { get; private set; }

        public virtual void SetVerticesDirty() { lock (dirty) dirty.Add(this); }
        protected override void OnEnable() => SetVerticesDirty();

        internal static void RebuildDirty()
        {
            Graphic[] list;
            lock (dirty) { list = dirty.ToArray(); dirty.Clear(); }
            foreach (var g in list) if (g != null && g.IsActive()) g.Rebuild();
        }

        /// <summary>Builds the rect's quad in the graphic's colour and lets each enabled mesh effect modify it.</summary>
        public void Rebuild()
        {
            var vh = new VertexHelper();
            Rect r = rectTransform.rect;
            // Every graphic gets this same four-corner quad. So Text has no glyph geometry and
            // Image ignores its sprite, type and fill here, unlike Unity.
            foreach (var (x, y) in new[] { (r.x, r.y), (r.x, r.y + r.height), (r.x + r.width, r.y + r.height), (r.x + r.width, r.y) })
                vh.AddVert(new UIVertex { position = new Vector3(x, y, 0f), color = colorValue });
            foreach (var effect in GetComponents<BaseMeshEffect>())
                if (effect.enabled) effect.ModifyMesh(vh);
            mesh = vh;
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        private string textValue = "";
        public string text { get => textValue; set { textValue = value ?? ""; SetVerticesDirty(); } }
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        private float fill = 1f;
        /// <summary>
        /// Setting sprite or type marks nothing dirty in this stub, whereas Unity rebuilds the
        /// image when either changes.
        /// </summary>
        public Sprite sprite { get; set; }
        public Type type { get; set; }
        public float fillAmount { get => fill; set { fill = Mathf.Clamp01(value); SetVerticesDirty(); } }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        protected Graphic graphicComponent => GetComponent<Graphic>();
        protected override void OnEnable() => graphicComponent?.SetVerticesDirty();
        protected override void OnDisable() => graphicComponent?.SetVerticesDirty();
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public struct Navigation
    {
        public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }
        public Mode mode { get; set; }
        public Selectable selectOnLeft { get; set; }
        public Selectable selectOnRight { get; set; }
        public Selectable selectOnUp { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
        public Navigation navigation { get; set; }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        /// <summary>A tap: runs the listeners when the button is interactable (stand-in only).</summary>
        public void Press() { if (interactable && IsActive()) onClick.Invoke(); }
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        private bool on;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        /// <summary>Turning a toggle of a group on turns the group's other toggles off (switching off is allowed).</summary>
        public ToggleGroup group { get; set; }
        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                if (value && group != null)
                    foreach (Toggle other in Object.FindObjectsOfType<Toggle>().Where(t => t != this && t.group == group)) other.isOn = false;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
        public void SetIsOnWithoutNotify(bool value) => on = value;
    }

    public class ToggleGroup : UIBehaviour { }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        private float current;
        /// <summary>
        /// Changing minValue, maxValue or wholeNumbers leaves the current value as it is here,
        /// unlike Unity, which clamps and rounds it again.
        /// </summary>
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public bool wholeNumbers { get; set; }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float value
        {
            get => current;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers) v = Mathf.Round(v);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class InputField : Selectable
    {
        /// <summary>
        /// Setting text raises no event here, whereas Unity's InputField fires onValueChanged.
        /// </summary>
        public string text { get; set; } = "";
    }

    public class ScrollRect : UIBehaviour
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        private Vector2 position;
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
        /// <summary>
        /// Stores the value and fires onValueChanged at once, without moving content. Unity moves
        /// the content and reports the change from its late update.
        /// </summary>
        public Vector2 normalizedPosition { get => position; set { if (position == value) return; position = value; onValueChanged.Invoke(value); } }
        public RectTransform content { get; set; }
        public bool horizontal { get; set; } = true;
        public bool inertia { get; set; } = true;
        public Vector2 velocity { get; set; }
        public float horizontalNormalizedPosition { get => position.x; set => normalizedPosition = new Vector2(value, position.y); }
        public float verticalNormalizedPosition { get => position.y; set => normalizedPosition = new Vector2(position.x, value); }
    }

    public class GridLayoutGroup : UIBehaviour
    {
        public Vector2 spacing { get; set; }
    }
}
