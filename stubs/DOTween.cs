// Stand-in for DOTween (Demigiant), written for Crazy Escape: only the members the game calls.
// Tweens run for real on scaled time, driven each frame by a hidden kept object.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease { Linear, InOutSine, OutSine, OutQuad }
    public enum RotateMode { Fast, LocalAxisAdd }

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, wait, pos, at;
        internal int loops = 1, done;
        internal Ease ease = Ease.OutQuad;
        internal bool playing = true, killed, started, fired;
        internal TweenCallback onComplete;

        internal virtual bool Dead { get { return target is Object o && o == null; } }
        internal abstract void Startup();
        internal abstract void Apply(float k);

        // Puts the tween at time p of one loop (0..duration), capturing the start value first.
        internal void Goto(float p)
        {
            if (!started) { started = true; Startup(); }
            float k = duration > 0 ? p / duration : 1;
            Apply(ease == Ease.Linear ? k
                : ease == Ease.InOutSine ? 0.5f - 0.5f * MathF.Cos(MathF.PI * k)
                : ease == Ease.OutSine ? MathF.Sin(MathF.PI / 2 * k)
                : k * (2 - k));
        }

        internal void Step(float dt)
        {
            if (!playing || killed) return;
            if (Dead) { killed = true; return; }
            if (wait > 0) { wait -= dt; if (wait > 0) return; dt = -wait; wait = 0; }
            pos += dt;
            if (pos < duration) Goto(pos);
            else if (loops < 0 || ++done < loops) Goto(pos = duration > 0 ? pos % duration : 0);
            else Complete();
        }

        internal void Complete()
        {
            Goto(duration);
            killed = true;
            playing = false;
            Fire();
        }

        internal void Fire()
        {
            if (fired) return;
            fired = true;
            if (onComplete != null) onComplete();
        }
    }

    public class Tweener : Tween
    {
        internal Func<Action<float>> startup;
        Action<float> set;
        internal Tweener() { }
        internal override void Startup() { set = startup(); }
        internal override void Apply(float k) { set(k); }
    }

    public class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();
        float last;
        internal Sequence() { ease = Ease.Linear; }
        internal override bool Dead { get { return items.Exists(t => t.Dead); } }
        internal override void Startup() { }

        internal override void Apply(float k)
        {
            float time = k * duration;
            foreach (Tween t in items)
            {
                float local = time - t.at;
                if (local < 0 && !t.started) continue;
                t.Goto(Mathf.Clamp(local, 0, t.duration));
                if (local >= t.duration) t.Fire();
            }
        }

        public Sequence Append(Tween t) { return Insert(t, duration); }
        public Sequence Join(Tween t) { return Insert(t, last); }

        Sequence Insert(Tween t, float time)
        {
            if (t == null || killed) return this;
            DOTween.tweens.Remove(t);
            last = time;
            t.at = time + t.delay;
            items.Add(t);
            duration = Mathf.Max(duration, t.at + t.duration);
            return this;
        }
    }

    public static class DOTween
    {
        internal static List<Tween> tweens = new List<Tween>();
        static TweenRunner runner;

        internal static T Add<T>(T t) where T : Tween
        {
            if (runner == null)
            {
                Clear();
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            tweens.Add(t);
            return t;
        }

        // startup captures the start value and returns what applies an eased progress 0..1.
        internal static Tweener Make(object target, float duration, Func<Action<float>> startup)
        {
            return Add(new Tweener { target = target, duration = duration, startup = startup });
        }

        internal static Tweener Float(object target, float duration, Func<float> get, Action<float> set, float end)
        {
            return Make(target, duration, () => { float s = get(); return k => set(s + (end - s) * k); });
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Float(null, duration, () => getter(), x => setter(x), endValue);
        }

        public static Sequence Sequence() { return Add(new Sequence()); }

        internal static void Update()
        {
            foreach (Tween t in tweens.ToArray()) t.Step(Time.deltaTime);
            tweens.RemoveAll(t => t.killed);
        }

        internal static void Clear()
        {
            foreach (Tween t in tweens) t.killed = true;
            tweens.Clear();
        }
    }

    class TweenRunner : MonoBehaviour
    {
        void Update() { DOTween.Update(); }
        void OnDestroy() { DOTween.Clear(); }
    }

    // Settings and controls: like DOTween's, they do nothing on a null or killed tween.
    public static class TweenExtensions
    {
        static bool Ok(Tween t) { return t != null && !t.killed; }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (Ok(t)) t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { if (Ok(t)) t.loops = loops; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (Ok(t)) t.delay = t.wait = delay; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (Ok(t)) t.onComplete = action; return t; }
        public static T Play<T>(this T t) where T : Tween { if (Ok(t)) t.playing = true; return t; }
        public static T Pause<T>(this T t) where T : Tween { if (Ok(t)) t.playing = false; return t; }
        public static bool IsActive(this Tween t) { return Ok(t); }
        public static bool IsPlaying(this Tween t) { return Ok(t) && t.playing; }

        public static void Restart(this Tween t)
        {
            if (!Ok(t)) return;
            t.pos = 0;
            t.wait = t.delay;
            t.done = 0;
            t.playing = true;
            if (t.started) t.Goto(0);
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (!Ok(t)) return;
            if (complete) t.Complete();
            else t.killed = true;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.Float(target, duration, () => target.color.a,
                a => { Color c = target.color; c.a = a; target.color = c; }, endValue);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return DOTween.Float(target, duration, () => target.fillAmount, x => target.fillAmount = x, endValue);
        }

        public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Float(target, duration, () => target.value,
                x => target.value = snapping ? (float)Math.Round(x) : x, endValue);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.Float(target, duration, () => target.position.x,
                x => { Vector3 p = target.position; p.x = x; target.position = p; }, endValue);
        }

        public static Tweener DOMoveZ(this Transform target, float endValue, float duration)
        {
            return DOTween.Float(target, duration, () => target.position.z,
                z => { Vector3 p = target.position; p.z = z; target.position = p; }, endValue);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Make(target, duration, () =>
            {
                Vector3 s = target.localScale;
                return k => target.localScale = Vector3.LerpUnclamped(s, endValue, k);
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        // Fast: to the world euler angles by the shortest way; LocalAxisAdd: adds to the local euler angles.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.Make(target, duration, () =>
            {
                if (mode == RotateMode.LocalAxisAdd)
                {
                    Vector3 l = target.localEulerAngles;
                    return k => target.localEulerAngles = l + endValue * k;
                }
                Vector3 s = target.eulerAngles;
                Vector3 e = s + new Vector3(Mathf.DeltaAngle(s.x, endValue.x),
                    Mathf.DeltaAngle(s.y, endValue.y), Mathf.DeltaAngle(s.z, endValue.z));
                return k => target.eulerAngles = Vector3.LerpUnclamped(s, e, k);
            });
        }

        // Kills every running tween on this target; returns how many.
        public static int DOKill(this Component target, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in DOTween.tweens.ToArray())
            {
                if (t.target == (object)target && t.IsActive()) { t.Kill(complete); n++; }
            }
            return n;
        }
    }
}
