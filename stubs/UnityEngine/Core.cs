// Stand-in for Unity's runtime services the scripts call: Time, Debug, Application, PlayerPrefs
// (kept in a file in the data folder), Resources (read from the output's Resources folder),
// SceneManager, Input, Camera, Handheld, and the plain holders for sprites, rendering, audio and
// animation.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;

        public static float time
        {
            get { return (float)Engine.time; }
        }
    }

    public static class Debug
    {
        static void Write(string level, object message)
        {
            string line = level + ": " + message;
            Host.Log.Add(line);
            if (level == "Error" || level == "Exception")
                Host.Errors.Add(line);
            Console.Error.WriteLine(line);
        }

        public static void Log(object message) { Write("Log", message); }
        public static void LogWarning(object message) { Write("Warning", message); }
        public static void LogError(object message) { Write("Error", message); }
        public static void LogException(Exception exception) { Write("Exception", exception); }
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        static readonly string advertisingId = Guid.NewGuid().ToString();

        /// <summary>
        /// The data folder the host set; it always exists, as on a device.
        /// </summary>
        public static string persistentDataPath
        {
            get { return Directory.CreateDirectory(Host.DataPath ?? Path.Combine(Path.GetTempPath(), "unity-stand-in")).FullName; }
        }

        public static string identifier
        {
            get { return Host.Identifier; }
        }

        public static RuntimePlatform platform
        {
            // Always LinuxPlayer here, whatever the device. Unity reports the platform the build
            // runs on.
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static NetworkReachability internetReachability
        {
            get { return Host.Reachability; }
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Host.QuitRequested = true;
        }

        /// <summary>
        /// Answers on the next frame with an id made for this run.
        /// </summary>
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback callback)
        {
            // Here the call always returns true and answers with an id that is made once per run.
            // Unity returns false on platforms that do not support advertising ids.
            Engine.Later(() => callback(advertisingId, true, ""));
            return true;
        }
    }

    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
        }

        static Store Prefs
        {
            get
            {
                if (store == null)
                    store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                return store;
            }
        }

        internal static void Forget()
        {
            store = null;
        }

        static void Remove(string key)
        {
            Prefs.Ints.Remove(key);
            Prefs.Floats.Remove(key);
            Prefs.Strings.Remove(key);
        }

        public static int GetInt(string key) { return Prefs.Ints.TryGetValue(key, out int v) ? v : 0; }
        public static float GetFloat(string key) { return Prefs.Floats.TryGetValue(key, out float v) ? v : 0f; }
        public static string GetString(string key) { return Prefs.Strings.TryGetValue(key, out string v) ? v : ""; }
        public static void SetInt(string key, int value) { Remove(key); Prefs.Ints[key] = value; }
        public static void SetFloat(string key, float value) { Remove(key); Prefs.Floats[key] = value; }
        public static void SetString(string key, string value) { Remove(key); Prefs.Strings[key] = value; }
        public static void DeleteKey(string key) { Remove(key); }
        public static void DeleteAll() { store = new Store(); }

        public static bool HasKey(string key)
        {
            return Prefs.Ints.ContainsKey(key) || Prefs.Floats.ContainsKey(key) || Prefs.Strings.ContainsKey(key);
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
        }
    }

    /// <summary>
    /// Reads the Resources folder beside the program: a .png is a sprite, a .prefab a blank
    /// prefab. One path always gives the same asset object.
    /// </summary>
    public static class Resources
    {
        static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        static Object Asset(string file)
        {
            if (!assets.TryGetValue(file, out Object asset))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                if (file.EndsWith(".png"))
                    asset = new Sprite { name = name };
                else if (file.EndsWith(".prefab"))
                    asset = Host.Prefab(new GameObject(name));
                assets[file] = asset;
            }
            return asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(root, Path.GetDirectoryName(path));
            if (!Directory.Exists(folder))
                return null;
            return Directory.GetFiles(folder, Path.GetFileName(path) + ".*").Select(Asset).OfType<T>().FirstOrDefault();
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(root, path);
            if (!Directory.Exists(folder))
                return new T[0];
            return Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
                .OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal)
                .Select(Asset).OfType<T>().ToArray();
        }
    }

    public class Texture2D : Object
    {
        public int width, height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The rect and pivot are ignored here. The sprite only copies the texture's name.
            return new Sprite { name = texture.name };
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class LineRenderer : Component
    {
        Vector3[] positions = new Vector3[0];

        public Color startColor, endColor;

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, value); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }
    }

    public class ParticleSystem : Component
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // Here isPlaying never turns false again. In Unity it turns false once the clip has
            // finished playing.
            isPlaying = true;
        }

        public void PlayOneShot(AudioClip clip)
        {
            isPlaying = true;
        }
    }

    /// <summary>
    /// Keeps its parameters; a trigger reads as a bool that is set.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        /// <summary>
        /// Here a trigger stays set until it is overwritten. In Unity a transition that uses the
        /// trigger resets it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out bool value) && value; }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed, writable fields here. Unity's Screen.width and height are read-only and
        /// report the device's real resolution.
        /// </summary>
        public static int width = 1080, height = 1920;
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; internal set; }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Here there is always one camera. Unity finds the camera tagged MainCamera and gives null
        /// when there is none.
        /// </summary>
        public static Camera main { get; } = new Camera();

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            // This assumes the camera covers the whole screen. Unity maps the point through the
            // camera's own pixel rect.
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Debug.Log("Handheld.Vibrate");
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
        }
    }

    public enum TextAnchor { UpperLeft, MiddleCenter }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.activeScene };
        }
    }
}
