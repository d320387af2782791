// Plain stand-in for Unity's application services: Application, Screen, PlayerPrefs (one JSON
// file under persistentDataPath), Resources (text assets, .view files, blank placeholders for
// missing art), assets, renderers, audio (records the clip, no sound), 2D physics queries,
// scenes and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor, OSXEditor, LinuxPlayer, Android, IPhonePlayer, WindowsPlayer }
    public enum ScreenOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class Application
    {
        public static int targetFrameRate;
        /// <summary>
        /// The value is always LinuxPlayer, whatever machine the code runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string persistentDataPath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "restaurant-game");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static string streamingAssetsPath => Path.Combine(Engine.ResourcesRoot, "StreamingAssets");
        public static string dataPath => AppContext.BaseDirectory;
        public static string version = "1.0";
        public static void Quit() => Engine.RequestQuit();
        /// <summary>
        /// Nothing opens; the URL is only logged.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class Screen
    {
        public static int width = 720, height = 1280, sleepTimeout;
        public static ScreenOrientation orientation;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => new Guid(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToString("N");
        public static string deviceModel = "stand-in";
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> data;
        static string file;
        static Dictionary<string, string> Data
        {
            get
            {
                var f = Path.Combine(Application.persistentDataPath, "playerprefs.json");
                if (data == null || f != file)
                {
                    file = f;
                    data = File.Exists(f) ? JsonMapper.ToObject<Dictionary<string, string>>(File.ReadAllText(f)) : new Dictionary<string, string>();
                }
                return data;
            }
        }
        public static void Save() => File.WriteAllText(file ?? Path.Combine(Application.persistentDataPath, "playerprefs.json"), JsonMapper.ToJson(Data));
        /// <summary>
        /// Each set or delete writes the whole file at once, unlike Unity, which writes PlayerPrefs
        /// to disk on Save or at quit.
        /// </summary>
        public static void SetString(string k, string v) { Data[k] = v; Save(); }
        public static string GetString(string k, string d = "") => Data.TryGetValue(k, out var v) ? v : d;
        public static void SetInt(string k, int v) => SetString(k, v.ToString());
        public static int GetInt(string k, int d = 0) => Data.TryGetValue(k, out var v) && int.TryParse(v, out var i) ? i : d;
        public static void SetFloat(string k, float v) => SetString(k, v.ToString(System.Globalization.CultureInfo.InvariantCulture));
        public static float GetFloat(string k, float d = 0) => Data.TryGetValue(k, out var v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var f) ? f : d;
        public static bool HasKey(string k) => Data.ContainsKey(k);
        public static void DeleteKey(string k) { Data.Remove(k); Save(); }
        public static void DeleteAll() { Data.Clear(); Save(); }
        internal static void Forget() => data = null;
    }

    public class TextAsset : Object { public string text; public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text); }
    public class Texture : Object { public int width, height; }
    public class Texture2D : Texture { public Texture2D() { } public Texture2D(int w, int h) { width = w; height = h; } }
    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public static Sprite Create(Texture2D t, Rect r, Vector2 pivot) => new Sprite { texture = t, rect = r, name = t?.name };
    }
    public class Material : Object { public Color color = Color.white; }
    public class AudioClip : Object { public float length = 1; }
    public class Shader : Object { }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            if (cache.TryGetValue(key, out var hit)) return hit;
            string baseFile = Path.Combine(Engine.ResourcesRoot, path);
            Object result = null;
            if ((type == typeof(Object) || type == typeof(GameObject)) && File.Exists(baseFile + ".view"))
                result = ViewLoader.Tops(path).FirstOrDefault();
            else if (type == typeof(Object) || type == typeof(TextAsset))
            {
                var f = new[] { ".json", ".txt", ".bytes" }.Select(e => baseFile + e).FirstOrDefault(File.Exists);
                if (f != null) result = new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(f) };
            }
            else if (typeof(Object).IsAssignableFrom(type) && type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
                result = (Object)Activator.CreateInstance(type);
            if (result != null) { if (!(result is GameObject)) result.name = path; cache[key] = result; }
            return result;
        }
        /// <summary>
        /// This does nothing, while Unity's version frees assets and returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public class HideInInspector : Attribute { }
    public class SerializeField : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string h) { } }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string h) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float a, float b) { } }
    public class RequireComponent : Attribute { public RequireComponent(Type t) { } }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonMapper.ToObject<T>(json);
        public static string ToJson(object o) => JsonMapper.ToJson(o);
        public static string ToJson(object o, bool pretty)
        {
            var w = new JsonWriter { PrettyPrint = pretty };
            JsonMapper.ToJson(o, w);
            return w.ToString();
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName;
        public Material material = new Material();
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }
    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5, fieldOfView = 60, aspect = 9f / 16f;
        public bool orthographic = true;
        /// <summary>
        /// Unity's Camera.main gives null when no enabled camera is tagged MainCamera, but here it
        /// falls back to the first active camera of any tag.
        /// </summary>
        public static Camera main => Engine.AllObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null)
                                      ?? Engine.AllObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
        public Rect pixelRect => new Rect(-1e9f, -1e9f, 2e9f, 2e9f);
        /// <summary>
        /// World and screen points are the same here, with no projection through the camera as in
        /// Unity. So a tap passes the object's world x and y as its screen position.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p) => p;
        public Vector3 ScreenToWorldPoint(Vector3 p) => p;
        public Ray ScreenPointToRay(Vector3 p) => new Ray(p, new Vector3(0, 0, 1));
    }
    public class Animation : Behaviour
    {
        public bool isPlaying;
        public string clipName;
        /// <summary>
        /// No clip is played; the calls only set isPlaying and clipName, and isPlaying stays true
        /// until Stop.
        /// </summary>
        public bool Play() { isPlaying = true; return true; }
        public bool Play(string name) { clipName = name; return Play(); }
        public void Stop() { isPlaying = false; }
        public void Stop(string name) { if (name == clipName) isPlaying = false; }
        public bool IsPlaying(string name) => isPlaying && name == clipName;
    }

    // The Java bridge exists only on Android; off it, as in Unity's editor, using it fails.
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) => throw new PlatformNotSupportedException("AndroidJavaObject needs Android");
        public void Call(string method, params object[] args) { }
        public T Call<T>(string method, params object[] args) => default;
        public void CallStatic(string method, params object[] args) { }
        public T GetStatic<T>(string field) => default;
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }

    public struct Ray { public Vector3 origin, direction; public Ray(Vector3 o, Vector3 d) { origin = o; direction = d; } }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute, playOnAwake, isPlaying;
        public float volume = 1;
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        /// <summary>
        /// The clip is stored on the source and isPlaying is left unchanged, while Unity's
        /// PlayOneShot plays the clip once and leaves the source's clip alone.
        /// </summary>
        public void PlayOneShot(AudioClip c) { clip = c; }
    }

    public class Collider2D : Behaviour { public Vector2 size = Vector2.one, offset; }
    public class BoxCollider2D : Collider2D { }
    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform => collider?.transform;
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public int value;
        /// <summary>
        /// An unknown name is added and given the next index, unlike Unity, which returns -1 for a
        /// layer that does not exist.
        /// </summary>
        public static int NameToLayer(string n) { if (!names.Contains(n)) names.Add(n); return names.IndexOf(n); }
        public static string LayerToName(int i) => i < names.Count ? names[i] : "";
        public static int GetMask(params string[] n) => n.Aggregate(0, (m, s) => m | 1 << NameToLayer(s));
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public static class Physics2D
    {
        public static int GetRayIntersectionNonAlloc(Ray ray, RaycastHit2D[] results, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            int n = 0;
            foreach (var g in Engine.AllObjects())
            {
                if (n >= results.Length) break;
                if (!g.activeInHierarchy || (layerMask & (1 << g.layer)) == 0) continue;
                var c = g.GetComponent<Collider2D>();
                if (c == null || !c.enabled) continue;
                var p = g.transform.position + (Vector3)c.offset;
                var s = g.transform.lossyScale;
                // Only the ray's origin is tested against each box, with rotation ignored, so
                // neither the distance argument nor the ray's direction affects the result.
                if (Math.Abs(ray.origin.x - p.x) <= Math.Abs(c.size.x * s.x) / 2 && Math.Abs(ray.origin.y - p.y) <= Math.Abs(c.size.y * s.y) / 2) results[n++] = new RaycastHit2D { collider = c };
            }
            // Nearest to the camera (smallest z) first, as a ray along +z meets them.
            Array.Sort(results, 0, n, Comparer<RaycastHit2D>.Create((a, b) => a.transform.position.z.CompareTo(b.transform.position.z)));
            return n;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
    public static class SceneManager
    {
        /// <summary>
        /// The mode is ignored, so Additive also replaces the current scene here.
        /// </summary>
        public static void LoadScene(int index, LoadSceneMode mode = LoadSceneMode.Single) => Engine.LoadScene(index);
    }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour { public int sortingOrder; public string sortingLayerName; }
}
