// Stand-in for HOTween 1.x (Holoville): TweenParms (the fluent tween settings), TweenDelegate and the ease curves.
using System;
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween.Core
{
    public static class TweenDelegate
    {
        public delegate void TweenCallback();
        public delegate void TweenCallbackWParms(TweenEvent p_callbackData);
    }
}

namespace Holoville.HOTween
{
    /// <summary>
    /// HOTween's TweenParms has many more settings, such as Id, AutoKill, Pause, SpeedBased and the
    /// OnStart, OnStepComplete and OnPause callbacks, and its Prop also takes plugin objects. This
    /// stub keeps only the settings listed here.
    /// </summary>
    public class TweenParms
    {
        internal class PropData { public string name; public object end; public bool relative; }
        internal List<PropData> props = new List<PropData>();
        internal EaseType ease = EaseType.EaseOutQuad;
        internal float amplitude = HOTween.defEaseOvershootOrAmplitude, period = HOTween.defEasePeriod, delay;
        internal UpdateType? updateType;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal TweenDelegate.TweenCallback onComplete, onUpdate;
        internal TweenDelegate.TweenCallbackWParms onCompleteWParms;
        internal object[] completeParms;

        public TweenParms Prop(string p_propName, object p_endVal) { return Prop(p_propName, p_endVal, false); }
        public TweenParms Prop(string p_propName, object p_endVal, bool p_isRelative)
        {
            props.Add(new PropData { name = p_propName, end = p_endVal, relative = p_isRelative });
            return this;
        }
        public TweenParms Ease(EaseType p_easeType) { return Ease(p_easeType, HOTween.defEaseOvershootOrAmplitude, HOTween.defEasePeriod); }
        public TweenParms Ease(EaseType p_easeType, float p_overshoot) { return Ease(p_easeType, p_overshoot, HOTween.defEasePeriod); }
        public TweenParms Ease(EaseType p_easeType, float p_amplitude, float p_period)
        {
            ease = p_easeType; amplitude = p_amplitude; period = p_period;
            return this;
        }
        public TweenParms Delay(float p_delay) { delay = p_delay; return this; }
        public TweenParms UpdateType(UpdateType p_updateType) { updateType = p_updateType; return this; }
        public TweenParms Loops(int p_loops, LoopType p_loopType) { loops = p_loops; loopType = p_loopType; return this; }
        public TweenParms OnComplete(TweenDelegate.TweenCallback p_function) { onComplete = p_function; return this; }
        public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms p_function, params object[] p_funcParms)
        {
            onCompleteWParms = p_function; completeParms = p_funcParms;
            return this;
        }
        public TweenParms OnUpdate(TweenDelegate.TweenCallback p_function) { onUpdate = p_function; return this; }

        // A tween keeps its own copy: the game changes a TweenParms after handing it to HOTween.To.
        internal TweenParms Copy()
        {
            TweenParms c = (TweenParms)MemberwiseClone();
            c.props = new List<PropData>(props);
            return c;
        }
    }
}

namespace Holoville.HOTween.Core.Easing
{
    // Robert Penner's curves as HOTween has them, on normalised time t in [0,1].
    internal static class EaseCurve
    {
        public static float Get(EaseType type, float t, float a, float p)
        {
            const float TwoPi = (float)(2 * Math.PI);
            switch (type)
            {
                case EaseType.Linear: return t;
                case EaseType.EaseOutQuad: return -t * (t - 2);
                case EaseType.EaseInOutQuad: t *= 2; return t < 1 ? 0.5f * t * t : -0.5f * ((t - 1) * (t - 3) - 1);
                case EaseType.EaseOutExpo: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
                case EaseType.EaseInOutExpo:
                    if (t <= 0) return 0;
                    if (t >= 1) return 1;
                    t *= 2;
                    return t < 1 ? 0.5f * (float)Math.Pow(2, 10 * (t - 1)) : 0.5f * (2 - (float)Math.Pow(2, -10 * (t - 1)));
                case EaseType.EaseInBack: return t * t * ((a + 1) * t - a);
                case EaseType.EaseOutBack: t -= 1; return t * t * ((a + 1) * t + a) + 1;
                case EaseType.EaseInOutBack:
                    a *= 1.525f; t *= 2;
                    if (t < 1) return 0.5f * (t * t * ((a + 1) * t - a));
                    t -= 2;
                    return 0.5f * (t * t * ((a + 1) * t + a) + 2);
                case EaseType.EaseOutElastic:
                case EaseType.EaseInOutElastic:
                {
                    bool inOut = type == EaseType.EaseInOutElastic;
                    if (t <= 0) return 0;
                    if (t >= 1) return 1;
                    if (p == 0) p = inOut ? 0.45f : 0.3f;
                    float s;
                    if (a < 1) { a = 1; s = p / 4; }
                    else s = p / TwoPi * (float)Math.Asin(1 / a);
                    if (!inOut) return a * (float)Math.Pow(2, -10 * t) * (float)Math.Sin((t - s) * TwoPi / p) + 1;
                    t = t * 2 - 1;
                    if (t < 0) return -0.5f * a * (float)Math.Pow(2, 10 * t) * (float)Math.Sin((t - s) * TwoPi / p);
                    return a * (float)Math.Pow(2, -10 * t) * (float)Math.Sin((t - s) * TwoPi / p) * 0.5f + 1;
                }
                case EaseType.EaseOutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
            }
            return t;
        }
    }
}
