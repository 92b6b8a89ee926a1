// Host-only part of the Unity engine stand-in (not Unity API): what the Unity editor and player do for the game —
// registering scenes and resources, setting serialized fields, stepping frames, feeding touches and focus.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class UnityHost
    {
        public static bool Quiet;
        public static readonly List<string> Sounds = new List<string>();
        public static string OpenedUrl { get { return Application.openedUrl; } }
        public static NetworkReachability Reachability { set { Application.internetReachability = value; } }
        public static RuntimePlatform Platform { set { Application.platform = value; } }

        public static string Scene { get { return Engine.scene; } }

        // A fresh start: no objects, scenes, resources, timers or time; a fresh install unless the prefs are kept.
        public static void Reset(bool keepPrefs = false)
        {
            foreach (GameObject go in Engine.objects) { go.destroyed = true; go.components.ForEach(c => c.destroyed = true); }
            Engine.objects.Clear(); Engine.timers.Clear(); Engine.routines.Clear(); Engine.pendingDestroy.Clear();
            Engine.scenes.Clear(); Engine.pendingScene = null; Engine.pendingOp = null;
            Resources.assets.Clear(); Sounds.Clear();
            if (!keepPrefs) PlayerPrefs.values.Clear();
            Input.touchList.Clear(); Input.keysDown.Clear();
            Time.time = Time.unscaledTime = 0f; Time.timeScale = 1f;
            Application.openedUrl = null; Application.platform = RuntimePlatform.Android;
            Random.rng = new System.Random(7);
        }

        public static void RegisterScene(string name, Action build) { Engine.scenes[name] = build; }
        public static void RegisterResource(string path, Object asset) { Resources.assets[path] = asset; }

        // A prefab: an asset object that never wakes and survives scene loads; Instantiate copies it.
        public static GameObject Prefab(string name) { return new GameObject(name) { asset = true, kept = true }; }

        // Loads the first scene at once, as the player does at start.
        public static void Boot(string scene) { Engine.LoadNow(scene); }

        // What Unity's scene loader does with a [SerializeField] value.
        public static void Set(object target, string field, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, value); return; }
            }
            throw new ArgumentException(target.GetType().Name + " has no field " + field);
        }

        // An animation event: when the parameter takes the value (or, with a null parameter, when the
        // animator is enabled), the clip plays for its length and then calls the method on its object.
        public static void ClipEvent(Animator animator, string parameter, int value, float length, string method)
        {
            animator.clips.Add(new Animator.ClipEvent { parameter = parameter, value = value, length = length, method = method });
        }

        public static void Step(float dt = 1f / 30f) { Engine.Step(dt); }
        public static void Run(float seconds, float dt = 1f / 30f) { for (float t = 0f; t < seconds - 1e-4f; t += dt) Engine.Step(dt); }

        // Input of the next frame.
        public static void Touch(TouchPhase phase, Vector2 position) { Input.touchList.Add(new Touch { phase = phase, position = position }); }
        public static void Key(KeyCode key) { Input.keysDown.Add(key); }

        public static void Focus(bool hasFocus) { Engine.Broadcast("OnApplicationFocus", hasFocus); }
        public static void Pause(bool paused) { Engine.Broadcast("OnApplicationPause", paused); }

        public static IEnumerable<GameObject> Objects { get { return Engine.objects.Where(o => !o.transform.root.gameObject.asset); } }
    }
}
