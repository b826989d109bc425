// HOTween stand-in (small): tweens of a Vector3 or Color property (or field) of
// any object, stepped every frame by Time.deltaTime from a hidden runner on a "HOTween" object;
// plus TweenVar, an eased value read at a given time.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween.Core
{
    public static class TweenDelegate
    {
        public delegate void TweenCallback();
    }
}

namespace Holoville.HOTween
{
    public enum EaseType
    {
        EaseInOutSine, EaseInQuad, EaseOutQuad, EaseInOutQuad, EaseInCubic, EaseOutBack
    }

    public enum LoopType
    {
        Restart, Yoyo
    }

    internal static class Easing
    {
        // 时间进度 t（0..1）对应的数值进度（Back 会略微越界）
        public static float Apply(EaseType ease, float t)
        {
            const float s = 1.70158f;
            float u = 1f - t;
            switch (ease)
            {
                case EaseType.EaseInOutSine: return (1f - (float)Math.Cos(t * Math.PI)) / 2f;
                case EaseType.EaseInQuad: return t * t;
                case EaseType.EaseOutQuad: return 1f - u * u;
                case EaseType.EaseInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * u * u;
                case EaseType.EaseInCubic: return t * t * t;
                case EaseType.EaseOutBack: return 1f - u * u * ((s + 1f) * u - s);
                default: return t;
            }
        }

        // a + (b - a) * k，逐分量
        public static object Lerp(object a, object b, float k)
        {
            if (a is Vector3)
            {
                Vector3 v = (Vector3)a, w = (Vector3)b;
                return new Vector3(v.x + (w.x - v.x) * k, v.y + (w.y - v.y) * k, v.z + (w.z - v.z) * k);
            }
            // Anything that is not a Vector3 is cast to Color here, so a float, int or other
            // property fails with an invalid cast, unlike HOTween, which also tweens those types.
            Color c = (Color)a, d = (Color)b;
            return new Color(c.r + (d.r - c.r) * k, c.g + (d.g - c.g) * k, c.b + (d.b - c.b) * k, c.a + (d.a - c.a) * k);
        }
    }

    public class TweenParms
    {
        internal List<string> props = new List<string>();
        internal List<object> ends = new List<object>();
        internal EaseType ease = EaseType.EaseOutQuad;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal TweenDelegate.TweenCallback onComplete;

        public TweenParms Prop(string p_propName, object p_endVal)
        {
            props.Add(p_propName);
            ends.Add(p_endVal);
            return this;
        }

        public TweenParms Ease(EaseType p_easeType)
        {
            ease = p_easeType;
            return this;
        }

        public TweenParms Loops(int p_loops, LoopType p_loopType)
        {
            loops = p_loops;
            loopType = p_loopType;
            return this;
        }

        public TweenParms OnComplete(TweenDelegate.TweenCallback p_function)
        {
            onComplete = p_function;
            return this;
        }
    }

    public class Tweener
    {
        internal object target;
        private float duration, elapsed;
        private int played;
        private TweenParms parms;
        private PropertyInfo[] props;
        private FieldInfo[] fields;
        private object[] starts, ends;

        internal Tweener(object target, float duration, TweenParms parms, bool from)
        {
            this.target = target;
            this.duration = duration;
            this.parms = parms;
            int n = parms.props.Count;
            props = new PropertyInfo[n];
            fields = new FieldInfo[n];
            starts = new object[n];
            ends = new object[n];
            for (int i = 0; i < n; i++)
            {
                props[i] = target.GetType().GetProperty(parms.props[i]);
                if (props[i] == null)
                    fields[i] = target.GetType().GetField(parms.props[i]);
                if (props[i] == null && fields[i] == null)
                    throw new ArgumentException("HOTween: " + target.GetType().Name + " has no property " + parms.props[i]);
                object now = Get(i);
                // From：先跳到给定值，再回到现在的值
                starts[i] = from ? parms.ends[i] : now;
                ends[i] = from ? now : parms.ends[i];
                Set(i, starts[i]);
            }
        }

        // 前进 dt 秒；最后一遍播完时返回 true
        internal bool Step(float dt)
        {
            elapsed += dt;
            int loops = parms.loops;
            while (duration > 0f && elapsed >= duration && (loops < 0 || played + 1 < loops))
            {
                elapsed -= duration;
                played++;
            }
            bool done = duration <= 0f || (loops >= 0 && played + 1 >= loops && elapsed >= duration);
            float t = done ? 1f : elapsed / duration;
            // Yoyo：单数遍倒着播
            if (parms.loopType == LoopType.Yoyo && played % 2 == 1)
                t = 1f - t;
            float k = Easing.Apply(parms.ease, t);
            for (int i = 0; i < props.Length; i++)
                Set(i, Easing.Lerp(starts[i], ends[i], k));
            if (done && parms.onComplete != null)
                parms.onComplete();
            return done;
        }

        private object Get(int i)
        {
            return props[i] != null ? props[i].GetValue(target, null) : fields[i].GetValue(target);
        }

        private void Set(int i, object value)
        {
            if (props[i] != null)
                props[i].SetValue(target, value, null);
            else
                fields[i].SetValue(target, value);
        }
    }

    public static class HOTween
    {
        private static List<Tweener> tweens = new List<Tweener>();
        private static Runner runner;

        public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
        {
            return Add(new Tweener(p_target, p_duration, p_parms, false));
        }

        public static Tweener To(object p_target, float p_duration, string p_propName, object p_endVal)
        {
            return To(p_target, p_duration, new TweenParms().Prop(p_propName, p_endVal));
        }

        public static Tweener From(object p_target, float p_duration, TweenParms p_parms)
        {
            return Add(new Tweener(p_target, p_duration, p_parms, true));
        }

        private static Tweener Add(Tweener tween)
        {
            // 驱动者所在的物体被销毁过（如换了场景）就重建
            if (runner == null)
                runner = new GameObject("HOTween").AddComponent<Runner>();
            tweens.Add(tween);
            return tween;
        }

        // 隐藏的驱动者：每帧推进所有补间；目标已被销毁的补间直接丢掉
        private class Runner : MonoBehaviour
        {
            private void Update()
            {
                foreach (Tweener tween in tweens.ToArray())
                {
                    UnityEngine.Object unityTarget = tween.target as UnityEngine.Object;
                    if ((tween.target is UnityEngine.Object && unityTarget == null) || tween.Step(Time.deltaTime))
                        tweens.Remove(tween);
                }
            }
        }
    }

    public class TweenVar
    {
        private float startVal, endVal, duration;

        public TweenVar(float p_startVal, float p_endVal, float p_duration)
        {
            startVal = p_startVal;
            endVal = p_endVal;
            duration = p_duration;
        }

        public EaseType easeType { get; set; } = EaseType.EaseOutQuad;

        // 经过 p_elapsed 秒时的缓动值（时间夹在 0..duration）
        public float Update(float p_elapsed)
        {
            float t = duration > 0f ? Math.Max(0f, Math.Min(1f, p_elapsed / duration)) : 1f;
            return startVal + (endVal - startVal) * Easing.Apply(easeType, t);
        }
    }
}
