// Stand-in for the rest of the Unity engine API the scripts call: time, input, screen, application, saved
// preferences, resources, logging, maths, assets, audio, animation and the device's Java bridge.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// The host drives the clock and key input here. Time moves only by the delta the host passes
    /// on each step, where Unity measures real frame time. Input makes a pressed key read as down
    /// for one following frame. The Reset methods, along with PlayerPrefs.Reload, clear this static
    /// state between engine starts.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float delta)
        {
            frameCount++;
            deltaTime = delta;
            time += delta;
        }

        internal static void Reset()
        {
            frameCount = 0;
            deltaTime = 0;
            time = 0;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> Pressed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>();

        /// <summary>The key reads as down during the next frame (the host's back key).</summary>
        public static void Press(KeyCode key) => Pressed.Add(key);

        /// <summary>
        /// Unlike Unity, which reads the device's keys, only keys given to Press count here, and
        /// each reads as down just for the frame after NextFrame moves it over.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => Down.Contains(key);

        internal static void NextFrame()
        {
            Down.Clear();
            Down.UnionWith(Pressed);
            Pressed.Clear();
        }

        internal static void Reset()
        {
            Pressed.Clear();
            Down.Clear();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed in portrait here, while Unity reports the actual screen.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown
    }

    public static class Application
    {
        /// <summary>The folder named by GAME_DATA_DIR, else "data" in the working folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                path = Path.GetFullPath(string.IsNullOrEmpty(path) ? "data" : path);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>The language of the environment (LC_ALL, LC_MESSAGES or LANG, as "pl_PL.UTF-8").</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                var setting = new[] {"LC_ALL", "LC_MESSAGES", "LANG"}.Select(Environment.GetEnvironmentVariable)
                    .FirstOrDefault(v => !string.IsNullOrEmpty(v)) ?? string.Empty;
                var code = setting.Split('_', '.', '-')[0];
                try
                {
                    var english = CultureInfo.GetCultureInfo(code).EnglishName.Split(' ')[0];
                    return Enum.TryParse(english, out SystemLanguage language) ? language : SystemLanguage.Unknown;
                }
                catch (CultureNotFoundException)
                {
                    return SystemLanguage.Unknown;
                }
            }
        }

        /// <summary>
        /// The link is only reported here, while Unity hands it to the device to open.
        /// </summary>
        public static void OpenURL(string url) => Engine.Report("opened " + url);
    }

    /// <summary>Saved in playerprefs.json under Application.persistentDataPath by Save.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> _strings;
        private static Dictionary<string, int> _ints;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        internal static void Reload()
        {
            _strings = new Dictionary<string, string>();
            _ints = new Dictionary<string, int>();
            if (!File.Exists(FilePath)) return;
            var saved = JsonSerializer.Deserialize<Saved>(File.ReadAllText(FilePath));
            _strings = saved.Strings ?? _strings;
            _ints = saved.Ints ?? _ints;
        }

        private static void Loaded()
        {
            if (_strings == null) Reload();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            Loaded();
            return _strings.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Loaded();
            _strings[key] = value;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            Loaded();
            return _ints.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Loaded();
            _ints[key] = value;
        }

        public static bool HasKey(string key)
        {
            Loaded();
            return _strings.ContainsKey(key) || _ints.ContainsKey(key);
        }

        /// <summary>
        /// Changes reach the file only through this call, while Unity also writes preferences to
        /// disk when the application quits.
        /// </summary>
        public static void Save()
        {
            Loaded();
            File.WriteAllText(FilePath, JsonSerializer.Serialize(new Saved {Strings = _strings, Ints = _ints}));
        }

        private sealed class Saved
        {
            public Dictionary<string, string> Strings { get; set; }
            public Dictionary<string, int> Ints { get; set; }
        }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions {IncludeFields = true};

        /// <summary>
        /// System.Text.Json with fields included writes public fields and public properties but not
        /// private [SerializeField] fields. Unity's JsonUtility takes public and [SerializeField]
        /// fields and no properties.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), Options);

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, Options);
    }

    /// <summary>Prefabs come from stubs/Scenes/SceneBuilder, one object per path, outside every scene.</summary>
    public static class Resources
    {
        private static readonly Dictionary<string, GameObject> Loaded = new Dictionary<string, GameObject>();

        public static Object Load(string path)
        {
            if (Loaded.TryGetValue(path, out var prefab)) return prefab;
            Engine.Building = true;
            try
            {
                return Loaded[path] = Scenes.SceneBuilder.Prefab(path);
            }
            finally
            {
                Engine.Building = false;
            }
        }

        internal static void Reset() => Loaded.Clear();
    }

    /// <summary>Writes to standard error, so the host's screen output stays readable.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);

        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);

        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);

        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));

        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Round(float f) => (float) Math.Round(f);
        public static float Floor(float f) => (float) Math.Floor(f);
        public static float Clamp01(float f) => Math.Clamp(f, 0f, 1f);
        public static float Min(float a, float b) => Math.Min(a, b);
        public static int Max(int a, int b) => Math.Max(a, b);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    }

    public static class Random
    {
        private static readonly System.Random Generator = new System.Random();

        /// <summary>The maximum is excluded.</summary>
        public static int Range(int min, int max) => max <= min ? min : Generator.Next(min, max);

        public static float Range(float min, float max) => min + (float) Generator.NextDouble() * (max - min);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0f)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        /// <summary>
        /// Each component is compared exactly here, where Unity's operator treats vectors within a
        /// small tolerance of each other as equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object obj) => obj is Vector3 v && v == this;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
            Type = type;
        }

        public Type Type { get; }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    /// <summary>Blank art: a named sprite with no content.</summary>
    public class Sprite : Object
    {
    }

    /// <summary>A named clip with no content and a nonzero length.</summary>
    public class AudioClip : Object
    {
        public float length = 60f;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T {name = typeof(T).Name};
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public AudioClip clip;

        /// <summary>
        /// This stays true after Play until Pause or Stop is called, whereas in Unity it turns
        /// false by itself when a clip that does not loop ends.
        /// </summary>
        public bool isPlaying { get; private set; }

        /// <summary>The playback position in seconds: no sound plays here, so it stays where it was set.</summary>
        public float time;

        /// <summary>The last one-shot clip, for a look at what sounded.</summary>
        public AudioClip LastOneShot { get; private set; }

        public void Play() => isPlaying = true;

        public void Pause() => isPlaying = false;

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip audioClip) => LastOneShot = audioClip;
    }

    public struct AnimatorStateInfo
    {
        internal string State;

        public bool IsName(string name) => State == name;
    }

    public class Animator : Behaviour
    {
        public string State;

        public void Play(string stateName) => State = stateName;

        /// <summary>
        /// The layer index is ignored, and the state last given to Play is reported at once.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo {State = State};
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    /// <summary>Writes an empty placeholder file under Application.persistentDataPath.</summary>
    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, filename), new byte[0]);
            Engine.Report("screenshot " + filename);
        }
    }

    /// <summary>The device's Java bridge: a phone with no other app installed.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public void Dispose()
        {
        }

        /// <summary>
        /// Arguments are ignored. getLaunchIntentForPackage gives the default (null), as no app is
        /// found, and any other call gives a new bridge object, so a T of string or a value type
        /// throws InvalidCastException. Unity calls the real Java method.
        /// </summary>
        public T Call<T>(string methodName, params object[] args) =>
            methodName == "getLaunchIntentForPackage" ? default : (T) (object) new AndroidJavaObject();
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// The class name is ignored, as is the field name in GetStatic.
        /// </summary>
        public AndroidJavaClass(string className)
        {
        }

        public T GetStatic<T>(string fieldName) => (T) (object) new AndroidJavaObject();
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>Imported by RateDialogController, which calls nothing of it.</summary>
    public interface ILocalUser
    {
    }
}
