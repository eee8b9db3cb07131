// Stand-in for Unity's built-in components and assets (Animator, Animation, ParticleSystem, AudioSource,
// Camera, Canvas, CanvasGroup, Sprite, Texture2D, TextAsset, ScriptableObject), the editor attributes,
// Input and UIVertex. They keep the values set on them; nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity's AnimatorStateInfo has no name, only hashes and IsName. Here name holds the string of
    /// the last state entered.
    /// </summary>
    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
        public string name { get; internal set; }
    }

    /// <summary>Keeps its parameters; any change of state (a changed bool, a trigger, Play, CrossFade)
    /// enters a new state whose normalizedTime runs from 0 and passes 1 after StateLength seconds.</summary>
    public class Animator : Behaviour
    {
        public const float StateLength = 0.5f;
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly Dictionary<int, string> hashes = new Dictionary<int, string>();
        private string state = "Entry";
        private float stateTime;

        /// <summary>
        /// Unity's hash stays the same between runs. String.GetHashCode, used here, need not.
        /// </summary>
        public static int StringToHash(string name) => name.GetHashCode();

        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void SetBool(string name, bool value)
        {
            hashes[StringToHash(name)] = name;
            if (GetBool(name) == value) return;
            bools[name] = value;
            Enter(name + "=" + value);
        }
        public void SetBool(int id, bool value) => SetBool(hashes.TryGetValue(id, out var n) ? n : id.ToString(), value);
        public void SetTrigger(string name) => Enter(name);
        public void Play(string stateName) => Enter(stateName);
        public void Play(string stateName, int layer, float normalizedTime) { Enter(stateName); stateTime = normalizedTime * StateLength; }
        public void CrossFade(string stateName, float normalizedTransitionDuration) => Enter(stateName);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { name = state, normalizedTime = stateTime / StateLength };

        private void Enter(string newState) { state = newState; stateTime = 0f; }
        internal void Tick(float dt) { if (enabled) stateTime += dt; }
    }

    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    /// <summary>Legacy animation: plays for ClipLength seconds.</summary>
    public sealed class Animation : Behaviour
    {
        public const float ClipLength = 0.5f;
        private float playedAt = float.NegativeInfinity;
        public bool isPlaying => Time.time - playedAt < ClipLength;
        public bool Play(PlayMode mode = PlayMode.StopSameLayer) { playedAt = Time.time; return true; }
        public void Rewind() { if (isPlaying) playedAt = Time.time; }
        public void Stop() => playedAt = float.NegativeInfinity;
    }

    public sealed class ParticleSystem : Component
    {
        private bool playing = true;
        private EmissionModule emissionModule = new EmissionModule();
        public struct EmissionModule
        {
            public bool enabled { get; set; }
        }
        /// <summary>
        /// Each read gives a detached copy, so setting enabled on it changes nothing. Unity's
        /// module writes through to the system.
        /// </summary>
        public EmissionModule emission => emissionModule;
        public bool isPlaying => playing;
        public void Play(bool withChildren = true) => playing = true;
        public void Stop() => playing = false;
        /// <summary>
        /// Gives false as soon as Stop is called, while Unity keeps reporting alive as long as
        /// emitted particles remain.
        /// </summary>
        public bool IsAlive(bool withChildren = true) => playing;
    }

    public sealed class AudioClip : Object
    {
        public float length { get; set; }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        /// <summary>
        /// Stays true until Pause or Stop. In Unity it turns false when a clip that does not loop
        /// has ended.
        /// </summary>
        public bool isPlaying { get; private set; }
        /// <summary>The clips started on this source, in order (the stand-in plays no sound).</summary>
        public void Play() => isPlaying = true;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
        public void Pause() => isPlaying = false;
        public void Stop() => isPlaying = false;
    }

    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// Returns any camera found, unlike Unity, which returns the first enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();
        public float orthographicSize { get; set; } = 5f;
        /// <summary>An orthographic camera over a Screen-sized view: one world unit is Screen.height / (2 * size) pixels.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Ignores the camera's rotation and keeps p.z as the world z, while Unity takes p.z as
            // the distance in front of the camera.
            float unit = 2f * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            // The returned z is the world z, where Unity gives the distance from the camera.
            float unit = 2f * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / unit + Screen.width / 2f, (p.y - c.y) / unit + Screen.height / 2f, p.z);
        }
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) =>
            cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(screenPoint);
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }

    public class Texture : Object
    {
        public int width { get; set; } = 1;
        public int height { get; set; } = 1;
    }

    /// <summary>
    /// LoadImage here leaves width and height unchanged, while Unity's resizes the texture to the
    /// decoded image.
    /// </summary>
    public sealed class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>The stand-in decodes no image: it reports whether there were bytes to load.</summary>
        public bool LoadImage(byte[] data) => data != null && data.Length > 0;
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, name = texture?.name ?? "" };
    }

    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; } = "";
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Unity's CreateInstance also runs Awake and OnEnable, but Activator runs only the
        /// constructor.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type);
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type requiredType;
        public RequireComponent(Type requiredComponent) { requiredType = requiredComponent; }
    }

    public enum KeyCode { None = 0, Escape = 27, Space = 32 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>Input as the host sets it for the current frame (the stand-in has no device).</summary>
    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
        public static readonly List<Touch> touches = new List<Touch>();
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly HashSet<int> mouseDown = new HashSet<int>(), mouseUp = new HashSet<int>();
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButtonDown(int button) => mouseDown.Contains(button);
        public static bool GetMouseButtonUp(int button) => mouseUp.Contains(button);
        internal static void EndFrame() { keysDown.Clear(); mouseDown.Clear(); mouseUp.Clear(); }
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }
}
