// Stand-in for the Unity engine: time, input, animators, audio, prefs, resources, application and logging.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None = 0, Escape = 27 }
    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static readonly List<Touch> touchList = new List<Touch>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static bool multiTouchEnabled = true;
        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static Touch GetTouch(int index) { return touchList[index]; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        // The mouse as Unity simulates it from the first touch.
        public static Vector3 mousePosition { get { return touchList.Count > 0 ? (Vector3)touchList[0].position : Vector3.zero; } }
        public static bool GetMouseButtonDown(int button) { return button == 0 && touchList.Exists(t => t.phase == TouchPhase.Began); }
        public static bool GetMouseButtonUp(int button) { return button == 0 && touchList.Exists(t => t.phase == TouchPhase.Ended); }
        public static bool GetMouseButton(int button) { return button == 0 && touchList.Exists(t => t.phase != TouchPhase.Ended); }
    }

    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public class Animator : Behaviour
    {
        internal class ClipEvent { public string parameter; public int value; public float length; public string method; }
        internal List<ClipEvent> clips = new List<ClipEvent>();
        Dictionary<string, int> values = new Dictionary<string, int>();
        List<KeyValuePair<ClipEvent, float>> playing = new List<KeyValuePair<ClipEvent, float>>();
        public AnimatorUpdateMode updateMode;

        public void SetBool(string name, bool value) { Set(name, value ? 1 : 0); }
        public void SetInteger(string name, int value) { Set(name, value); }
        public bool GetBool(string name) { return GetInteger(name) != 0; }
        public int GetInteger(string name) { int v; return values.TryGetValue(name, out v) ? v : 0; }

        void Set(string name, int value)
        {
            if (GetInteger(name) == value) return;
            values[name] = value;
            playing.RemoveAll(p => p.Key.parameter == name);
            foreach (ClipEvent e in clips)
                if (e.parameter == name && e.value == value) playing.Add(new KeyValuePair<ClipEvent, float>(e, e.length));
        }

        void OnEnable()
        {
            foreach (ClipEvent e in clips)
                if (e.parameter == null) playing.Add(new KeyValuePair<ClipEvent, float>(e, e.length));
        }

        void OnDisable() { playing.Clear(); }

        void Update()
        {
            float dt = updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            for (int i = 0; i < playing.Count; i++)
                playing[i] = new KeyValuePair<ClipEvent, float>(playing[i].Key, playing[i].Value - dt);
            foreach (KeyValuePair<ClipEvent, float> p in playing.ToArray())
                if (p.Value <= 0f && playing.Remove(p)) gameObject.SendMessage(p.Key.method);
        }

        internal override void OnCloned()
        {
            base.OnCloned();
            values = new Dictionary<string, int>(values);
            playing = new List<KeyValuePair<ClipEvent, float>>();
        }
    }

    public class AudioClip : Object { public float length = 1f; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        bool playing, paused;
        float left;
        public bool isPlaying { get { return playing && !paused; } }
        public void Play() { playing = true; paused = false; left = clip == null ? 0f : clip.length; Heard(clip); }
        public void Stop() { playing = paused = false; }
        public void Pause() { paused = true; }
        public void UnPause() { paused = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { Heard(clip); }
        static void Heard(AudioClip c) { UnityHost.Sounds.Add(c == null ? "none" : c.name); }

        void Update()
        {
            if (isPlaying && !loop && (left -= Time.unscaledDeltaTime) <= 0f) playing = false;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { GameObject go = GameObject.FindGameObjectWithTag("MainCamera"); return go == null ? null : go.GetComponent<Camera>(); }
        }
    }

    public class Collider : Component { }
    public class Sprite : Object { }
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static T Get<T>(string key, T defaultValue) { object v; return values.TryGetValue(key, out v) && v is T t ? t : defaultValue; }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void Save() { }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static Object Load(string path) { Object o; return assets.TryGetValue(path, out o) ? o : null; }
    }

    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        internal static string openedUrl;
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.Android;
        public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate = -1;
        public static void OpenURL(string url) { openedUrl = url; Debug.Log("Open URL " + url); }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }
    public static class Screen { public static int sleepTimeout = SleepTimeout.SystemSetting; }

    public static class Debug
    {
        public static void Log(object message) { if (!UnityHost.Quiet) Console.WriteLine("  [log] " + message); }
    }
}
