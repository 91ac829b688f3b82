// Stand-in for DOTween's runtime (DG.Tweening): plain working replacement, not DOTween's code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only Linear exists in this stub; DOTween's Ease offers many more curves.
    /// </summary>
    public enum Ease { Linear }

    /// <summary>
    /// DOTween also has LoopType.Incremental, which this stub lacks.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    /// <summary>
    /// DOTween also has RotateMode.WorldAxisAdd, which this stub lacks.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }

    public static class DOTween
    {
        internal static readonly List<Tween> s_Active = new List<Tween>();

        static DOTween()
        {
            EngineHooks.Tick += Update;
            EngineHooks.Resetting += s_Active.Clear;
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        private static void Update(float deltaTime)
        {
            foreach (Tween t in s_Active.ToArray())
            {
                if (!t.m_Killed) t.Advance(deltaTime);
            }
        }

        // Runs action on the live top-level tweens whose target is target; returns how many.
        internal static int ForTarget(Component target, Action<Tween> action)
        {
            int count = 0;
            foreach (Tween t in s_Active.ToArray())
            {
                if ((object)target == null || !ReferenceEquals(t.m_Target, target) || t.m_Killed) continue;
                action(t);
                count++;
            }
            return count;
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    public abstract class Tween
    {
        internal UnityEngine.Object m_Target;
        internal float m_Duration;
        internal int m_Loops = 1;
        internal LoopType m_LoopType;
        internal bool m_AutoKill = true;
        internal TweenCallback m_OnComplete;
        internal TweenCallback m_OnRewind;
        internal bool m_Playing = true, m_Backwards, m_Complete, m_Killed, m_Started;
        internal float m_Elapsed;

        internal Tween()
        {
            DOTween.s_Active.Add(this);
        }

        internal float FullDuration { get { return m_Loops == -1 ? m_Duration : m_Duration * m_Loops; } }

        // The tween's target was destroyed (Unity null).
        internal bool Dead { get { return (object)m_Target != null && m_Target == null; } }

        internal abstract void Render(float local);

        internal void Goto(float position)
        {
            m_Started = true;
            if (m_Duration <= 0f)
            {
                Render(0f);
                return;
            }
            int loop;
            float local;
            if (m_Loops != -1 && position >= m_Duration * m_Loops)
            {
                loop = m_Loops - 1;
                local = m_Duration;
            }
            else
            {
                loop = (int)(position / m_Duration);
                local = position - loop * m_Duration;
            }
            if (m_LoopType == LoopType.Yoyo && loop % 2 == 1) local = m_Duration - local;
            Render(local);
        }

        internal void Advance(float deltaTime)
        {
            if (Dead)
            {
                Kill();
                return;
            }
            if (!m_Playing) return;
            m_Elapsed += m_Backwards ? -deltaTime : deltaTime;
            if (m_Backwards && m_Elapsed <= 0f)
            {
                m_Elapsed = 0f;
                Goto(0f);
                m_Playing = false;
                DOTween.Fire(m_OnRewind);
            }
            else if (!m_Backwards && m_Loops != -1 && m_Elapsed >= FullDuration)
            {
                Finish();
            }
            else
            {
                Goto(m_Elapsed);
            }
        }

        internal void Finish()
        {
            m_Elapsed = FullDuration;
            Goto(m_Elapsed);
            m_Playing = false;
            m_Backwards = false;
            m_Complete = true;
            DOTween.Fire(m_OnComplete);
            if (m_AutoKill) Kill();
        }

        internal void Kill()
        {
            m_Killed = true;
            DOTween.s_Active.Remove(this);
        }
    }

    public abstract class Tweener : Tween
    {
        // Called when the tween first starts: captures the start value, returns the setter for a progress 0..1 (linear).
        internal Func<Action<float>> m_Startup;
        internal Action<float> m_Apply;

        internal override void Render(float local)
        {
            if (Dead) return;
            if (m_Apply == null) m_Apply = m_Startup();
            m_Apply(m_Duration > 0f ? local / m_Duration : 1f);
        }

        internal static float Lerp(float a, float b, float f)
        {
            return a * (1f - f) + b * f;
        }
    }

    internal sealed class TweenerCore : Tweener
    {
        internal TweenerCore(UnityEngine.Object target, float duration, Func<Action<float>> startup)
        {
            m_Target = target;
            m_Duration = duration;
            m_Startup = startup;
        }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> m_Children = new List<KeyValuePair<float, Tween>>();

        internal Sequence()
        {
        }

        internal void Add(float atPosition, Tween t)
        {
            DOTween.s_Active.Remove(t);
            m_Children.Add(new KeyValuePair<float, Tween>(atPosition, t));
            m_Duration = Math.Max(m_Duration, atPosition + t.FullDuration);
        }

        // A child starts (captures its start value) when the sequence first reaches its position.
        internal override void Render(float local)
        {
            foreach (KeyValuePair<float, Tween> child in m_Children)
            {
                Tween t = child.Value;
                if (t.Dead || (local < child.Key && !t.m_Started)) continue;
                t.Goto(Math.Clamp(local - child.Key, 0f, t.FullDuration));
            }
        }
    }
}
