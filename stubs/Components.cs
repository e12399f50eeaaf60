// Stand-in for Unity's plain components, UI (UnityEngine.UI), PlayerPrefs and AndroidJavaObject.
// They hold the values the scripts set; nothing is drawn or played. No Java VM here.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public string state;
        /// <summary>Played each time the Animator is enabled, when set.</summary>
        public string defaultState;
        /// <summary>A state's animation event: the method sent to this GameObject, after a delay.</summary>
        public readonly Dictionary<string, (string method, float delay)> events = new Dictionary<string, (string, float)>();

        public void Play(string stateName)
        {
            state = stateName;
            if (events.TryGetValue(stateName, out var e)) Engine.Schedule(this, e.delay, () => gameObject.SendMessage(e.method), null);
        }

        public void Play(int stateNameHash) => Play(stateNameHash.ToString());

        internal override void OnActivate()
        {
            if (enabled && defaultState != null) Play(defaultState);
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, spatialBlend = 1f;
        /// <summary>
        /// Play does nothing in this stub, unlike Unity, which starts playing the clip through this
        /// source.
        /// </summary>
        public void Play() { }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class ParticleSystem : Component { }
    public class Camera : Behaviour { }
    public class Sprite : Object { }
    public class TextMesh : Component { public string text; }
    public class CanvasGroup : Component { public float alpha = 1f; public bool blocksRaycasts = true; }
    public class SpriteRenderer : Component { public Color color = Color.white; public int sortingOrder; }

    /// <summary>In memory; loaded from and saved to the file the host names.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs = new Dictionary<string, object>();
        static string path;

        public static void Load(string file)
        {
            path = file;
            prefs = File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file)) : new Dictionary<string, object>();
        }

        public static void Save()
        {
            if (path != null) File.WriteAllText(path, JsonConvert.SerializeObject(prefs));
        }

        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && !(v is string) ? Convert.ToInt32(v) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteKey(string key) => prefs.Remove(key);
        public static void DeleteAll() => prefs.Clear();
    }

    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Debug.Log("AndroidJavaObject " + className);
        }

        /// <summary>
        /// The call is only logged in this stub; Unity invokes the named Java method through JNI.
        /// </summary>
        public void Call(string methodName, params object[] args) => Debug.Log(className + "." + methodName);
        /// <summary>
        /// Always throws in this stub, unlike Unity, which calls the Java method and converts its
        /// return value to T.
        /// </summary>
        public T Call<T>(string methodName, params object[] args) => throw new InvalidOperationException("No Java VM: " + className + "." + methodName);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text; }
    public class Image : Component { public Sprite sprite; public float fillAmount = 1f; }
    public class Slider : Component { public float value, maxValue = 1f; }
    public class Button : Component { public bool interactable = true; }
}
