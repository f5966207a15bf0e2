// Stand-in for HOTween 1.x (Holoville): the static HOTween API, its enums, and the hidden driver that ticks every tween.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
    /// <summary>
    /// Fewer values than HOTween's EaseType, which also has sine, cubic, quartic, quintic and
    /// circular curves, plus EaseInQuad, EaseInExpo, EaseInElastic, EaseInBounce and
    /// EaseInOutBounce.
    /// </summary>
    public enum EaseType { Linear, EaseOutQuad, EaseInOutQuad, EaseOutExpo, EaseInOutExpo, EaseInBack, EaseOutBack, EaseInOutBack, EaseOutElastic, EaseInOutElastic, EaseOutBounce }
    public enum UpdateType { Update, LateUpdate, FixedUpdate, TimeScaleIndependentUpdate }
    public enum LoopType { Restart, Yoyo, YoyoInverse, Incremental }

    // The static API; an instance of it on a DontDestroyOnLoad GameObject "HOTween" is the driver.
    public class HOTween : MonoBehaviour
    {
        public static UpdateType defUpdateType = UpdateType.Update;
        public static float defEasePeriod = 0f;
        public static float defEaseOvershootOrAmplitude = 1.70158f;
        static readonly List<ABSTweenComponent> tweens = new List<ABSTweenComponent>();
        static HOTween driver;
        float lastReal;

        static HOTween()
        {
            Engine.OnReset += () =>
            {
                tweens.Clear(); driver = null;
                defUpdateType = UpdateType.Update; defEasePeriod = 0f; defEaseOvershootOrAmplitude = 1.70158f;
            };
        }

        public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
        {
            Tweener t = new Tweener(p_target, p_duration, p_parms);
            Add(t);
            return t;
        }

        public static int Kill()
        {
            ABSTweenComponent[] all = tweens.ToArray();
            foreach (ABSTweenComponent t in all) t.Kill();
            tweens.Clear();
            return all.Length;
        }

        // Jumps every tween to its end and fires its OnComplete (infinite loops cannot be completed).
        public static int Complete()
        {
            int n = 0;
            foreach (ABSTweenComponent t in tweens.ToArray()) if (t.Finish()) n++;
            return n;
        }

        public static int Complete(Tweener p_tweener) { return p_tweener != null && p_tweener.Finish() ? 1 : 0; }

        public static int Restart()
        {
            foreach (ABSTweenComponent t in tweens) t.Restart();
            return tweens.Count;
        }

        internal static void Add(ABSTweenComponent t)
        {
            if (driver == null)
            {
                GameObject go = new GameObject("HOTween");
                DontDestroyOnLoad(go);
                driver = go.AddComponent<HOTween>();
                driver.lastReal = Time.realtimeSinceStartup;
            }
            if (!tweens.Contains(t)) tweens.Add(t);
        }

        internal static void Remove(ABSTweenComponent t) { tweens.Remove(t); }

        void Update()
        {
            if (driver != this) return;
            float now = Time.realtimeSinceStartup, real = now - lastReal;
            lastReal = now;
            foreach (ABSTweenComponent t in tweens.ToArray())
            {
                if (t.done || t.paused) continue;
                // LateUpdate and FixedUpdate tweens are stepped here too, in Update by
                // Time.deltaTime, whereas HOTween advances them in LateUpdate and FixedUpdate.
                try { t.Step(t.updateType == UpdateType.TimeScaleIndependentUpdate ? real : Time.deltaTime); }
                catch (Exception e) { Debug.LogError(e); }
            }
            tweens.RemoveAll(t => t.done);
        }
    }
}
