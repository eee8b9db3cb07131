// Stand-in for Unity's platform layer: Application (paths from the settings GAME_DATA_DIR and
// GAME_RESOURCES_DIR), PlayerPrefs kept in a file, Resources (files of the resources folder, blank
// placeholders for missing art), SystemInfo, Screen, WWW (a real HTTP GET through HttpClient), the
// Android bridge (records calls, answers nothing) and SceneManager (runs the builder registered for a
// scene index).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor = 7, Android = 11, LinuxEditor = 16, IPhonePlayer = 8 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.CurrentDirectory, "GameData");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        public static string dataPath => Path.Combine(persistentDataPath, "Assets");
        /// <summary>The Android player, which the game ships for.</summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        /// <summary>
        /// A fixed value here; Unity gives the version set in the player settings.
        /// </summary>
        public static string version => "1.0";
        /// <summary>
        /// Never reports the carrier data network, which Unity can. Any available network interface
        /// counts as the local network.
        /// </summary>
        public static NetworkReachability internetReachability =>
            System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        /// <summary>URLs asked to be opened (the stand-in has no browser).</summary>
        public static void OpenURL(string url) { }
    }

    /// <summary>Kept in PlayerPrefs.txt under Application.persistentDataPath, written on each change.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;
        private static string loadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(loadedFrom)
                        ? File.ReadAllLines(loadedFrom).Select(l => l.Split('\t')).Where(p => p.Length == 2)
                            .ToDictionary(p => Uri.UnescapeDataString(p[0]), p => Uri.UnescapeDataString(p[1]))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static void Save() =>
            File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));

        private static void Set(string key, string value) { Values[key] = value; Save(); }
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? v : defaultValue;
    }

    public static class Resources
    {
        /// <summary>The resources folder: the setting GAME_RESOURCES_DIR, else Resources beside the program.</summary>
        public static string Folder
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_RESOURCES_DIR");
                return string.IsNullOrEmpty(dir) ? Path.Combine(AppContext.BaseDirectory, "Resources") : dir;
            }
        }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        /// <summary>Every scene object of the type, active or not.</summary>
        public static Object[] FindObjectsOfTypeAll(Type type) => Engine.FindObjects(type, true).ToArray();

        public static Object Load(string path, Type type)
        {
            string file = Directory.Exists(Folder)
                ? Directory.GetFiles(Folder, "*", SearchOption.AllDirectories)
                    .FirstOrDefault(f => Path.ChangeExtension(Path.GetRelativePath(Folder, f), null).Replace('\\', '/') == path)
                : null;
            if (type == typeof(TextAsset)) return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            // A prefab GameObject, or below that a new object of any type with a parameterless
            // constructor, is made whether or not a file matched. Unity returns null for a path it
            // does not find.
            if (type == typeof(GameObject)) return EngineLoop.MakePrefab(new GameObject(Path.GetFileName(path)));
            if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
            var o = (Object)Activator.CreateInstance(type);
            o.name = Path.GetFileName(path);
            return o;
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier =>
            BitConverter.ToString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName))).Replace("-", "").ToLowerInvariant();
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here and fixed at a portrait 1080 by 1920. Unity's Screen.width and height are
        /// read-only and report the real display.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    /// <summary>A real HTTP GET, made (synchronously, at most Timeout) when the result is first asked for.
    /// Every request goes to the setting GAME_WEB_HOST ("host:port") of this machine instead of the host the
    /// code names; unset, to a closed port of this machine.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public static TimeSpan Timeout = TimeSpan.FromSeconds(10);
        private static readonly HttpClient client = new HttpClient { Timeout = Timeout };
        private byte[] result;
        private string errorText;
        private bool done;

        public WWW(string url) { this.url = url; }

        public string url { get; }
        public bool isDone
        {
            get
            {
                if (done) return true;
                done = true;
                try
                {
                    string host = Environment.GetEnvironmentVariable("GAME_WEB_HOST");
                    if (string.IsNullOrEmpty(host)) host = "127.0.0.1:9";
                    var address = new Uri("http://" + host + new Uri(url).PathAndQuery);
                    using (var response = client.Send(new HttpRequestMessage(HttpMethod.Get, address)))
                    using (var body = new MemoryStream())
                    {
                        response.EnsureSuccessStatusCode();
                        response.Content.ReadAsStream().CopyTo(body);
                        result = body.ToArray();
                    }
                }
                catch (Exception e) { errorText = e.InnerException?.Message ?? e.Message; }
                return true;
            }
        }
        public override bool keepWaiting => !isDone;
        public string error => isDone ? errorText : null;
        public byte[] bytes => isDone && result != null ? result : new byte[0];
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D();
                t.LoadImage(bytes);
                return t;
            }
        }
        public void Dispose() { }
    }

    /// <summary>The Android bridge: each call is recorded in Calls; nothing answers for the device.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public static readonly List<string> Calls = new List<string>();
        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        private void Record(string method, object[] args) =>
            Calls.Add(className + "." + method + "(" + string.Join(", ", args ?? new object[0]) + ")");

        public void Call(string methodName, params object[] args) => Record(methodName, args);
        public T Call<T>(string methodName, params object[] args) { Record(methodName, args); return Answer<T>(); }
        public void CallStatic(string methodName, params object[] args) => Record(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) { Record(methodName, args); return Answer<T>(); }

        private T Answer<T>() => typeof(AndroidJavaObject).IsAssignableFrom(typeof(T))
            ? (T)(object)new AndroidJavaObject(className + ".result")
            : default(T);

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    /// <summary>Loads a scene at the end of the frame: destroys what is not kept across loads and runs the
    /// builder registered for the index (the scenes are not written; the start registers the builders).</summary>
    public static class SceneManager
    {
        private static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        private static (int index, AsyncOperation op)? pending;
        private static int active;

        public static void RegisterBuilder(int buildIndex, Action build) => builders[buildIndex] = build;
        public static Scene GetActiveScene() => new Scene { buildIndex = active };
        public static event Action<Scene> sceneLoaded;


        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            // Progress starts at 0.9, the value Unity holds while allowSceneActivation is false.
            // Nothing is built until ProcessPending runs with activation allowed, and a second
            // call replaces a load still pending.
            var op = new AsyncOperation { progress = 0.9f };
            pending = (sceneBuildIndex, op);
            return op;
        }

        internal static void ProcessPending()
        {
            if (pending == null || !pending.Value.op.allowSceneActivation) return;
            var (index, op) = pending.Value;
            pending = null;
            foreach (var go in Engine.gameObjects.Where(g => g.transform.parent is null && !g.keepOnLoad && !g.isAsset).ToArray())
                Engine.DestroyNow(go);
            active = index;
            if (builders.TryGetValue(index, out var build)) build();
            else Debug.LogError("No builder registered for scene " + index);
            op.progress = 1f;
            op.isDone = true;
            sceneLoaded?.Invoke(GetActiveScene());
        }

        internal static void Reset() { pending = null; active = 0; }
    }
}

// Imported by the project's files, which use nothing from them.
namespace UnityEngine.Networking { public static class NetworkingNamespace { } }
namespace UnityEngine.SocialPlatforms { public static class SocialPlatformsNamespace { } }
