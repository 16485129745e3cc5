// Stand-in for ExUnity, the scripts' utility library: singletons, the language manager and localized labels,
// PlayerPrefs helpers, the save data's Xifrat encoding, small extensions and the main-thread dispatcher.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace ExUnity
{
    /// <summary>One instance per type: found in the loaded scenes or created; the first awake one is kept across
    /// scene loads and later ones destroy themselves.</summary>
    public class SingletonUnity<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null) _instance = FindObjectOfType<T>();
                if (_instance == null) _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                return _instance;
            }
        }

        public virtual void Awake()
        {
            if (_instance == null) _instance = this as T;
            if (_instance != this)
            {
                Destroy(gameObject);
                return;
            }

            DontDestroyOnLoad(gameObject);
        }
    }

    public class Singleton<T> where T : class, new()
    {
        private static T _instance;

        static Singleton()
        {
            Engine.Resetting += () => _instance = null;
        }

        public static T Instance => _instance ?? (_instance = new T());
    }

    public abstract class Language
    {
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        public SystemLanguage Id { get; protected set; }

        public bool IsInitialized { get; protected set; }

        public abstract bool Initialize();

        protected void AddLocalizedValue(string key, string value) => _values[key] = value;

        public string GetLocalizedValue(string key) => _values.TryGetValue(key, out var value) ? value : key;
    }

    public class LanguageManager
    {
        private readonly Dictionary<SystemLanguage, Language> _languages = new Dictionary<SystemLanguage, Language>();

        public static LanguageManager Instance => Singleton<LanguageManager>.Instance;

        public static SystemLanguage SystemLanguage => Application.systemLanguage;

        public SystemLanguage DefaultLanguage { get; set; }

        public Language CurrentLanguage { get; private set; }

        public void AddLanguage<T>() where T : Language, new()
        {
            var language = new T();
            _languages[language.Id] = language;
        }

        /// <summary>A language that was not added falls back to the default one; false when neither is there.</summary>
        public bool SetCurrentLanguage(SystemLanguage language, bool updateComponents, bool logging)
        {
            if (!_languages.TryGetValue(language, out var chosen) &&
                !_languages.TryGetValue(DefaultLanguage, out chosen)) return false;
            if (!chosen.IsInitialized) chosen.Initialize();
            CurrentLanguage = chosen;
            if (logging) Debug.Log($"Language asked: {language}, set: {chosen.Id}");
            if (updateComponents)
            {
                foreach (var localizedText in Engine.AllComponents(true).OfType<LocalizedText>())
                    localizedText.UpdateLocalization();
            }

            return true;
        }

        public string GetLocalizedValue(string key) => CurrentLanguage?.GetLocalizedValue(key) ?? key;
    }

    /// <summary>Shows the current language's value of its key in the Text beside it.</summary>
    public class LocalizedText : MonoBehaviour
    {
        public string Key;

        private void OnEnable() => UpdateLocalization();

        public void UpdateLocalization() => GetComponent<Text>().text = LanguageManager.Instance.GetLocalizedValue(Key);
    }

    public static class PlayerPrefsEx
    {
        public static bool GetBool(string key, bool defaultValue) => PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;

        public static void SetBool(string key, bool value) => PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    /// <summary>The save data's two-way encoding: the same input always gives the same output.</summary>
    public static class Xifrat
    {
        private static readonly byte[] Key = Encoding.UTF8.GetBytes("ExUnity.Xifrat");

        private static byte[] Mix(byte[] bytes)
        {
            for (var i = 0; i < bytes.Length; i++) bytes[i] ^= Key[i % Key.Length];
            return bytes;
        }

        public static string Encrypt(string value) => Convert.ToBase64String(Mix(Encoding.UTF8.GetBytes(value)));

        public static string Encrypt(int value) => Encrypt(value.ToString());

        public static string Decrypt(string value) => Encoding.UTF8.GetString(Mix(Convert.FromBase64String(value)));
    }

    public static class Extensions
    {
        public static int ToInt(this string value) => int.TryParse(value, out var result) ? result : 0;

        public static int ToInt32(this string value) => ToInt(value);

        public static void Shuffle<T>(this IList<T> list)
        {
            for (var i = list.Count - 1; i > 0; i--)
            {
                var j = UnityEngine.Random.Range(0, i + 1);
                (list[i], list[j]) = (list[j], list[i]);
            }
        }

        public static int ToUnixTimestamp(this DateTime dateTime) =>
            (int) new DateTimeOffset(dateTime.ToUniversalTime()).ToUnixTimeSeconds();
    }

    public static class Helpers
    {
        /// <summary>Inactive objects of the loaded scenes too.</summary>
        public static T FindObjectOfType<T>() => Engine.AllComponents(true).OfType<T>().FirstOrDefault();
    }

    /// <summary>Runs queued actions and coroutines from its Update; Enqueue may be called from any thread.</summary>
    public class UnityMainThreadDispatcher : SingletonUnity<UnityMainThreadDispatcher>
    {
        private readonly Queue<Action> _queue = new Queue<Action>();

        public void Enqueue(Action action)
        {
            lock (_queue) _queue.Enqueue(action);
        }

        public void Enqueue(IEnumerator routine) => Enqueue(() => StartCoroutine(routine));

        private void Update()
        {
            Action[] actions;
            lock (_queue)
            {
                actions = _queue.ToArray();
                _queue.Clear();
            }

            foreach (var action in actions) Engine.Guard(action);
        }
    }
}
