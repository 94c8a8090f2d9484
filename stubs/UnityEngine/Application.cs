// Stand-in for the Unity engine: Application, scene loading, PlayerPrefs, Resources, TextAsset, WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WP8Player = 20, MetroPlayerX86 = 18 }
    public enum SystemLanguage { English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Portuguese = 28, Russian = 30, Spanish = 34, Unknown = 43 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        internal static string s_loadedLevelName = "";
        internal static string s_pendingLevel;
        internal static readonly List<AsyncOperation> s_loading = new List<AsyncOperation>();
        internal static readonly List<string> s_openedUrls = new List<string>();
        internal static string s_persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Valbezo");

        /// <summary>
        /// Platform, language and network reach are fixed values here, whatever machine runs the
        /// game, while Unity reports the real ones.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return false; } }
        public static string persistentDataPath { get { Directory.CreateDirectory(s_persistentDataPath); return s_persistentDataPath; } }
        /// <summary>
        /// Gives the shared system temp folder, not a folder of the app's own as Unity does.
        /// </summary>
        public static string temporaryCachePath { get { return Path.GetTempPath(); } }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static string identifier { get { return "com.valbezo.game"; } }
        public static string bundleIdentifier { get { return identifier; } }
        public static string version { get { return "1.0"; } }
        public static string productName { get { return "Valbezo"; } }
        public static string companyName { get { return "Valbezo"; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static int targetFrameRate { get; set; }
        public static bool runInBackground { get; set; }
        public static string loadedLevelName { get { return s_loadedLevelName; } }
        public static int loadedLevel { get { return Math.Max(0, EngineHost.s_sceneOrder.IndexOf(s_loadedLevelName)); } }
        public static bool isLoadingLevel { get { return s_pendingLevel != null || s_loading.Count > 0; } }

        public static void LoadLevel(int index) { LoadLevel(EngineHost.s_sceneOrder[index]); }
        public static void LoadLevel(string name)
        {
            if (World.s_inStep) s_pendingLevel = name;
            else World.LoadScene(name);
        }
        public static AsyncOperation LoadLevelAsync(int index) { return LoadLevelAsync(EngineHost.s_sceneOrder[index]); }
        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation op = new AsyncOperation { _level = name };
            s_loading.Add(op);
            return op;
        }
        /// <summary>
        /// Only records the URL in s_openedUrls and opens no browser, as Unity's OpenURL would.
        /// </summary>
        public static void OpenURL(string url) { s_openedUrls.Add(url); }
        public static void Quit()
        {
            foreach (GameObject go in World.Live())
            {
                if (go.activeInHierarchy) World.Send(go, "OnApplicationQuit", null);
            }
            PlayerPrefs.Save();
            EngineHost.QuitRequested = true;
        }

        // Loads over a few frames; the scene is activated once allowSceneActivation is true.
        internal static void EndFrame()
        {
            foreach (AsyncOperation op in new List<AsyncOperation>(s_loading))
            {
                // Each EndFrame adds 0.3, so progress reads 0.3, then 0.6, then 0.9. The scene
                // loads on that third frame if activation is allowed, while Unity's progress
                // follows the real load.
                op.progress = Math.Min(0.9f, op.progress + 0.3f);
                if (op.progress >= 0.9f && op.allowSceneActivation)
                {
                    s_loading.Remove(op);
                    World.LoadScene(op._level);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
            if (s_pendingLevel != null)
            {
                string level = s_pendingLevel;
                s_pendingLevel = null;
                World.LoadScene(level);
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string _level;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        internal override bool KeepWaiting { get { return !isDone; } }
    }

    // Typed values in memory, written to a file under the persistent data path on Save.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_values;
        static string s_file;

        static Dictionary<string, string> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (s_values == null || s_file != file)
                {
                    s_file = file;
                    s_values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
                }
                return s_values;
            }
        }

        static string Get(string key, char type)
        {
            string v;
            return Values.TryGetValue(key, out v) && v[0] == type ? v.Substring(2) : null;
        }

        public static void SetInt(string key, int value) { Values[key] = "i:" + value; }
        public static void SetFloat(string key, float value) { Values[key] = "f:" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }
        public static void SetString(string key, string value) { Values[key] = "s:" + value; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { string v = Get(key, 'i'); return v != null ? int.Parse(v) : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { string v = Get(key, 'f'); return v != null ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, 's') ?? defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }
        /// <summary>
        /// Writes every value as JSON under the persistent data path, each with a type letter and
        /// colon in front, while Unity uses the platform's own preference store.
        /// </summary>
        public static void Save() { File.WriteAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), JsonSerializer.Serialize(Values)); }
        internal static void Reset() { s_values = null; }
    }

    public class TextAsset : Object
    {
        readonly byte[] _bytes;
        public TextAsset(byte[] bytes) { _bytes = bytes; }
        public TextAsset(string text) { _bytes = Encoding.UTF8.GetBytes(text); }
        public string text { get { return Encoding.UTF8.GetString(_bytes); } }
        public byte[] bytes { get { return _bytes; } }
    }

    // Host-registered objects first, then files under <output>/Resources/<path>.*, text as TextAsset.
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_registered = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            Object found;
            if (s_registered.TryGetValue(path, out found) && !Object.IsNull(found)) return found;
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Directory.GetFiles(dir, name + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(file) == name)
                {
                    // Any file with the asked name comes back as a TextAsset of its raw bytes,
                    // whatever its extension, while Unity returns the imported asset's own type.
                    return new TextAsset(File.ReadAllBytes(file)) { name = name };
                }
            }
            return null;
        }
        public static Object Load(string path, Type type) { Object o = Load(path); return type.IsInstanceOfType(o) ? o : null; }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
        // As Unity, an array of the asked type, so callers may cast it.
        public static Object[] FindObjectsOfTypeAll(Type type) { List<Object> found = World.Find(type, true); Object[] typed = (Object[])Array.CreateInstance(type, found.Count); found.CopyTo(typed); return typed; }
        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return World.Find(typeof(T), true).ConvertAll(o => (T)o).ToArray(); }
        /// <summary>
        /// Does nothing, and UnloadUnusedAssets reports itself done at once, while Unity unloads
        /// over later frames.
        /// </summary>
        public static void UnloadAsset(Object asset) { }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
    }

    public sealed class WWWForm
    {
        internal readonly Dictionary<string, string> _fields = new Dictionary<string, string>();
        public void AddField(string fieldName, string value) { _fields[fieldName] = value; }
        public void AddField(string fieldName, int value) { _fields[fieldName] = value.ToString(); }
    }

    // file:// URLs are read from disk; http(s):// URLs go through HttpClient.
    public class WWW : YieldInstruction, IDisposable
    {
        static readonly HttpClient s_http = new HttpClient();
        readonly Task<byte[]> _task;
        public string url { get; private set; }

        public WWW(string url) : this(url, (WWWForm)null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            if (url.StartsWith("file://"))
            {
                string path = Uri.UnescapeDataString(url.Substring(7));
                _task = File.Exists(path) ? Task.FromResult(File.ReadAllBytes(path)) : Task.FromException<byte[]>(new FileNotFoundException("Couldn't open file " + path));
            }
            else if (form != null)
            {
                _task = Fetch(s_http.PostAsync(url, new FormUrlEncodedContent(form._fields)));
            }
            else
            {
                _task = Fetch(s_http.GetAsync(url));
            }
        }

        static async Task<byte[]> Fetch(Task<HttpResponseMessage> request)
        {
            HttpResponseMessage response = await request.ConfigureAwait(false);
            if (!response.IsSuccessStatusCode) throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
            return await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
        }

        internal override bool KeepWaiting { get { return !_task.IsCompleted; } }
        public bool isDone { get { return _task.IsCompleted; } }
        /// <summary>
        /// Only 0 or 1, unlike Unity, which reports the fraction downloaded so far.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public byte[] bytes { get { return _task.IsCompletedSuccessfully ? _task.Result : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public string error
        {
            get { return _task.IsFaulted ? _task.Exception.GetBaseException().Message : null; }
        }
        /// <summary>
        /// Does nothing, while Unity's Dispose aborts a download that is still running.
        /// </summary>
        public void Dispose() { }
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
        // No bundle cache here: every version is fetched from the URL.
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
    }
}
