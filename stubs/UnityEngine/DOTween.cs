// Stand-in for DOTween (DG.Tweening): a small working replacement with the members the game's
// scripts call. Tweens run in game time from the engine's frame step, linear, each from the value
// at its own start; a sequence plays its tweens; a tween on a destroyed object stops.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal float m_duration;
        internal float m_elapsed;

        // Moves to the elapsed time; false once a target is destroyed.
        internal abstract bool Goto(float elapsed);
    }

    public class Tweener : Tween
    {
        internal Object m_target;
        internal Func<Action<float>> m_begin;
        private Action<float> m_apply;

        internal override bool Goto(float elapsed)
        {
            if (!ReferenceEquals(m_target, null) && !m_target)
            {
                return false;
            }
            if (m_apply == null)
            {
                m_apply = m_begin();
            }
            // The fraction reaches the setter unchanged, so every tween here moves at a constant
            // rate, while DOTween eases with OutQuad unless told otherwise.
            m_apply(m_duration <= 0f ? 1f : Math.Min(1f, elapsed / m_duration));
            return true;
        }
    }

    public class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> m_tweens = new List<KeyValuePair<float, Tween>>();
        internal TweenCallback m_onComplete;

        public Sequence Append(Tween t)
        {
            return Insert(m_duration, t);
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.s_playing.Remove(t);
            m_tweens.Add(new KeyValuePair<float, Tween>(atPosition, t));
            m_duration = Math.Max(m_duration, atPosition + t.m_duration);
            return this;
        }

        public Sequence OnComplete(TweenCallback action)
        {
            m_onComplete = action;
            return this;
        }

        internal override bool Goto(float elapsed)
        {
            foreach (KeyValuePair<float, Tween> t in m_tweens)
            {
                if (elapsed >= t.Key && !t.Value.Goto(elapsed - t.Key))
                {
                    return false;
                }
            }
            return true;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> s_playing = new List<Tween>();

        public static DG.Tweening.Sequence Sequence()
        {
            return Play(new DG.Tweening.Sequence());
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Play(new Tweener { m_duration = duration, m_begin = () =>
            {
                Color from = getter();
                return f => setter(Color.Lerp(from, endValue, f));
            } });
        }

        internal static T Play<T>(T t) where T : Tween
        {
            s_playing.Add(t);
            return t;
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween t in s_playing.ToArray())
            {
                t.m_elapsed += deltaTime;
                bool alive = t.Goto(t.m_elapsed);
                if (!alive || t.m_elapsed >= t.m_duration)
                {
                    s_playing.Remove(t);
                    Sequence s = t as Sequence;
                    if (alive && s != null && s.m_onComplete != null)
                    {
                        s.m_onComplete();
                    }
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Play(new Tweener { m_target = target, m_duration = duration, m_begin = () =>
            {
                Vector3 from = target.localScale;
                return f => target.localScale = Vector3.Lerp(from, endValue, f);
            } });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Play(new Tweener { m_target = target, m_duration = duration, m_begin = () =>
            {
                float from = target.localPosition.y;
                return f =>
                {
                    float y = from + (endValue - from) * f;
                    target.localPosition = new Vector3(target.localPosition.x, snapping ? (float)Math.Round(y) : y, target.localPosition.z);
                };
            } });
        }
    }
}
