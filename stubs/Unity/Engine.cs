// Stand-in for the Unity engine: the player loop (frames, Invoke timers, coroutines, Destroy, scene loads, Instantiate).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal class Timer
        {
            public MonoBehaviour owner; public string method; public float due, rate; public bool dead;
            public Timer(MonoBehaviour o, string m, float d, float r) { owner = o; method = m; due = d; rate = r; }
        }
        internal class Routine { public MonoBehaviour owner; public IEnumerator it; public float until; public int frame; }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Timer> timers = new List<Timer>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pendingScene, scene;
        internal static AsyncOperation pendingOp;
        internal static bool building;
        internal static int frame;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Send(Component c, string name, object arg = null)
        {
            MethodInfo m;
            Type type = c.GetType();
            if (!methods.TryGetValue((type, name), out m))
            {
                for (Type t = type; m == null && t != null && t != typeof(Component); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[(type, name)] = m;
            }
            if (m != null)
                m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
        }

        internal static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                foreach (GameObject g in Tree(child.gameObject)) yield return g;
        }

        static IEnumerable<Behaviour> Behaviours(IEnumerable<GameObject> gos)
        {
            return gos.ToArray().SelectMany(g => g.components.ToArray()).OfType<Behaviour>();
        }

        internal static void Wake(GameObject go)
        {
            if (building) return;
            foreach (Behaviour b in Behaviours(Tree(go))) b.Wake();
        }

        internal static void Sleep(GameObject go)
        {
            foreach (Behaviour b in Behaviours(Tree(go)))
                if (b.on) { b.on = false; Send(b, "OnDisable"); }
        }

        internal static void Broadcast(string message, object arg = null)
        {
            foreach (Behaviour b in Behaviours(objects)) if (b.on && b is MonoBehaviour) Send(b, message, arg);
        }

        internal static void Step(float dt)
        {
            frame++;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += dt;

            foreach (Behaviour b in Behaviours(objects))
                if (b.on && !b.started) { b.started = true; Send(b, "Start"); }
            foreach (Behaviour b in Behaviours(objects))
                if (b.on && b.started) Send(b, "Update");

            foreach (Timer t in timers.ToArray())
            {
                if (t.dead || t.owner.destroyed) { t.dead = true; continue; }
                if (Time.time < t.due) continue;
                if (t.rate > 0f) t.due += t.rate; else t.dead = true;
                Send(t.owner, t.method);
            }
            timers.RemoveAll(t => t.dead);

            foreach (Routine r in routines.ToArray())
            {
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
                if (r.frame < frame && Time.time >= r.until) Advance(r);
            }

            foreach (Behaviour b in Behaviours(objects))
                if (b.on && b.started) Send(b, "LateUpdate");

            while (pendingDestroy.Count > 0)
            {
                Object o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
            if (pendingScene != null)
            {
                string s = pendingScene;
                pendingScene = null;
                LoadNow(s);
            }
            Input.touchList.Clear();
            Input.keysDown.Clear();
        }

        internal static void Advance(Routine r)
        {
            r.frame = frame;
            if (!r.it.MoveNext()) { routines.Remove(r); return; }
            WaitForSeconds w = r.it.Current as WaitForSeconds;
            r.until = w == null ? 0f : Time.time + w.seconds;
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is Component c)
            {
                if (c is Behaviour b && b.on) { b.on = false; Send(b, "OnDisable"); }
                if (c is Behaviour a && a.awoken) Send(a, "OnDestroy");
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            GameObject go = (GameObject)o;
            List<GameObject> tree = Tree(go).ToList();
            Sleep(go);
            foreach (Behaviour b in Behaviours(tree)) if (b.awoken) Send(b, "OnDestroy");
            if (!(go.transform.parent is null)) go.transform.parent.children.Remove(go.transform);
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                g.components.ForEach(x => x.destroyed = true);
                objects.Remove(g);
            }
        }

        internal static void LoadNow(string name)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build)) { Debug.Log("Scene '" + name + "' couldn't be loaded: not registered"); return; }
            scene = name;
            foreach (GameObject go in objects.Where(g => g.transform.parent is null && !g.kept).ToList()) DestroyNow(go);
            int first = objects.Count;
            building = true;
            try { build(); } finally { building = false; }
            foreach (Behaviour b in Behaviours(objects.Skip(first))) b.Wake();
            if (pendingOp != null) { pendingOp.isDone = true; pendingOp = null; }
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject src = (GameObject)original;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool wasBuilding = building;
            building = true;
            GameObject copy = CopyTree(src, null, map);
            foreach (object c in map.Values) if (c is Component && !(c is Transform)) Remap(c, map);
            building = wasBuilding;
            copy.name = src.name + "(Clone)";
            if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
            Wake(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(src.name) { tag = src.tag, active = src.active };
            map[src] = go;
            map[src.transform] = go.transform;
            if (!(parent is null)) go.transform.SetParent(parent);
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component n = (Component)c.Copy();
                n.OnCloned();
                go.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.children) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        // Points the references that lead inside the prefab (fields, arrays, lists) at the copies, as Unity does.
        static void Remap(object target, Dictionary<object, object> map)
        {
            for (Type t = target.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(target), n;
                    if (v is Object && map.TryGetValue(v, out n)) f.SetValue(target, n);
                    else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                    {
                        Array copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) != null && map.TryGetValue(copy.GetValue(i), out n)) copy.SetValue(n, i);
                        f.SetValue(target, copy);
                    }
                    else if (v is IList l && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
                    {
                        IList copy = (IList)Activator.CreateInstance(v.GetType());
                        foreach (object e in l) copy.Add(e != null && map.TryGetValue(e, out n) ? n : e);
                        f.SetValue(target, copy);
                    }
                }
        }
    }
}
