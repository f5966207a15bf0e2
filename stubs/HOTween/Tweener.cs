// Stand-in for HOTween 1.x (Holoville): tween components (Tweener, Sequence) that animate members found by reflection.
using System;
using System.Collections.Generic;
using Holoville.HOTween.Core.Easing;
using Holoville.HOTween.Plugins.Core;
using UnityEngine;

namespace Holoville.HOTween
{
    public interface IHOTweenComponent { }

    public class TweenEvent
    {
        internal TweenEvent(IHOTweenComponent p_tween, object[] p_parms) { tween = p_tween; parms = p_parms; }
        public IHOTweenComponent tween { get; private set; }
        public object[] parms { get; private set; }
    }

    public abstract class ABSTweenComponent : IHOTweenComponent
    {
        internal bool done, paused;
        internal UpdateType updateType = HOTween.defUpdateType;
        internal Sequence owner;

        public void Play() { paused = false; if (!done && owner == null) HOTween.Add(this); }
        public void Kill() { done = true; HOTween.Remove(this); }
        // Advances by dt; returns the time left over once the component has finished, or -1 while it runs.
        internal abstract float Step(float dt);
        internal abstract bool Finish();
        internal abstract void Restart();
    }

    public class Tweener : ABSTweenComponent
    {
        readonly object target;
        readonly float duration;
        readonly TweenParms p;
        readonly List<ABSTweenPlugin> runs = new List<ABSTweenPlugin>();
        float elapsed;
        bool started;

        internal Tweener(object p_target, float p_duration, TweenParms p_parms)
        {
            target = p_target; duration = p_duration; p = p_parms.Copy();
            updateType = p.updateType ?? HOTween.defUpdateType;
        }

        bool TargetGone { get { UnityEngine.Object o = target as UnityEngine.Object; return !ReferenceEquals(o, null) && o == null; } }

        internal override float Step(float dt)
        {
            if (done) return dt;
            if (TargetGone) { Kill(); return dt; }
            elapsed += dt;
            if (elapsed < p.delay) return -1;
            if (!started) Setup();
            float t = elapsed - p.delay;
            if (p.loops >= 0 && t >= duration * p.loops)
            {
                End();
                return t - duration * p.loops;
            }
            int n = duration > 0 ? (int)(t / duration) : 0;
            float f = duration > 0 ? t / duration - n : 1, e = EaseCurve.Get(p.ease, f, p.amplitude, p.period);
            bool back = n % 2 == 1;
            switch (p.loopType)
            {
                case LoopType.Yoyo: Apply(back ? EaseCurve.Get(p.ease, 1 - f, p.amplitude, p.period) : e); break;
                case LoopType.YoyoInverse: Apply(back ? 1 - e : e); break;
                case LoopType.Incremental: Apply(n + e); break;
                default: Apply(e); break;
            }
            if (p.onUpdate != null) p.onUpdate();
            return -1;
        }

        internal override bool Finish()
        {
            if (done || p.loops < 0) return false;
            if (TargetGone) { Kill(); return false; }
            if (!started) Setup();
            End();
            return true;
        }

        internal override void Restart()
        {
            if (started) Apply(0);
            elapsed = 0; done = false; paused = false;
        }

        void End()
        {
            bool odd = p.loops % 2 == 1;
            Apply(p.loopType == LoopType.Incremental ? p.loops : p.loopType == LoopType.Restart || odd ? 1 : 0);
            done = true;
            HOTween.Remove(this);
            if (p.onUpdate != null) p.onUpdate();
            if (p.onComplete != null) p.onComplete();
            if (p.onCompleteWParms != null) p.onCompleteWParms(new TweenEvent(this, p.completeParms));
        }

        // Reads the start values: end values of relative props are added to them.
        void Setup()
        {
            started = true;
            if (target == null) return;
            foreach (TweenParms.PropData d in p.props)
            {
                ABSTweenPlugin r = ABSTweenPlugin.Create(target, d.name, d.end, d.relative);
                if (r != null) runs.Add(r);
            }
        }

        void Apply(float k) { foreach (ABSTweenPlugin r in runs) r.Apply(target, k); }
    }

    // Plays its members one after another; created paused, started with Play().
    public class Sequence : ABSTweenComponent
    {
        readonly List<ABSTweenComponent> items = new List<ABSTweenComponent>();
        int cur;

        public Sequence() { paused = true; HOTween.Add(this); }

        public float Append(IHOTweenComponent p_twMember)
        {
            ABSTweenComponent c = (ABSTweenComponent)p_twMember;
            HOTween.Remove(c);
            c.owner = this;
            items.Add(c);
            // Always 0 in this stub, unlike HOTween, whose Append returns the sequence's total
            // duration once the member is added.
            return 0;
        }

        public float AppendInterval(float p_duration) { return Append(new Tweener(null, p_duration, new TweenParms().Ease(EaseType.Linear))); }

        internal override float Step(float dt)
        {
            if (done) return dt;
            for (; cur < items.Count; cur++)
            {
                dt = items[cur].Step(dt);
                if (dt < 0) return -1;
            }
            done = true;
            return dt;
        }

        internal override bool Finish()
        {
            if (done) return false;
            for (; cur < items.Count; cur++) items[cur].Finish();
            done = true;
            HOTween.Remove(this);
            return true;
        }

        internal override void Restart()
        {
            for (int i = items.Count - 1; i >= 0; i--) items[i].Restart();
            cur = 0; done = false; paused = false;
        }
    }
}
