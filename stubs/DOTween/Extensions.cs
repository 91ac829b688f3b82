// Stand-in for DOTween's runtime (DG.Tweening): plain working replacement, not DOTween's code.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(s.m_Duration, t);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            s.Add(atPosition, t);
            return s;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_OnComplete = action;
            return t;
        }

        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_OnRewind = action;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            t.m_AutoKill = autoKillOnCompletion;
            return t;
        }

        // Every tween here runs linearly, the one ease the game asks for.
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            // The ease argument is dropped in this stub. DOTween applies it, and with no SetEase
            // call it eases with its default OutQuad, not linearly.
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            return t.SetLoops(loops, LoopType.Restart);
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.m_Loops = loops;
            t.m_LoopType = loopType;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween
        {
            t.m_Playing = false;
            return t;
        }

        // Jumps to the end and fires OnComplete (infinite loops are left alone, as DOTween does).
        public static void Complete(this Tween t)
        {
            if (t.m_Killed || t.m_Loops == -1 || t.m_Complete) return;
            if (t.Dead) t.Kill();
            else t.Finish();
        }

        public static void PlayBackwards(this Tween t)
        {
            if (t.m_Killed || t.m_Elapsed <= 0f) return;
            t.m_Backwards = true;
            t.m_Playing = true;
            t.m_Complete = false;
        }

        public static void PlayForward(this Tween t)
        {
            if (t.m_Killed || t.m_Complete) return;
            t.m_Backwards = false;
            t.m_Playing = true;
        }

        public static void Restart(this Tween t)
        {
            if (t.m_Killed) return;
            t.m_Elapsed = 0f;
            t.Goto(0f);
            t.m_Backwards = false;
            t.m_Complete = false;
            t.m_Playing = true;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// snapping is ignored in this stub, while DOTween rounds the tweened values to whole
        /// numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new TweenerCore(target, duration, () =>
            {
                Vector3 s = target.position;
                return f => target.position = Lerp(s, endValue, f);
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new TweenerCore(target, duration, () =>
            {
                Vector3 s = target.localPosition;
                return f => target.localPosition = Lerp(s, endValue, f);
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new TweenerCore(target, duration, () =>
            {
                Vector3 s = target.localScale;
                return f => target.localScale = Lerp(s, endValue, f);
            });
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, endValue, duration, mode, mode == RotateMode.LocalAxisAdd);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, endValue, duration, mode, true);
        }

        // Oscillates around the start rotation, fading out, and ends on it.
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            return new TweenerCore(target, duration, () =>
            {
                Vector3 s = target.localEulerAngles;
                return f =>
                {
                    // elasticity is ignored in this stub; in DOTween it sets how far the punch
                    // swings back past the start rotation.
                    float k = (1f - f) * MathF.Sin(f * MathF.PI * vibrato);
                    target.localEulerAngles = new Vector3(s.x + punch.x * k, s.y + punch.y * k, s.z + punch.z * k);
                };
            });
        }

        public static int DOComplete(this Component target)
        {
            return DOTween.ForTarget(target, t => t.Complete());
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.ForTarget(target, t =>
            {
                if (complete) t.Complete();
                t.Kill();
            });
        }

        public static int DOPause(this Component target)
        {
            return DOTween.ForTarget(target, t => t.Pause());
        }

        public static int DOPlayForward(this Component target)
        {
            return DOTween.ForTarget(target, t => t.PlayForward());
        }

        private static Tweener Rotate(Transform target, Vector3 endValue, float duration, RotateMode mode, bool local)
        {
            return new TweenerCore(target, duration, () =>
            {
                Vector3 s = local ? target.localEulerAngles : target.eulerAngles;
                Vector3 e = endValue;
                if (mode == RotateMode.LocalAxisAdd) e = new Vector3(s.x + e.x, s.y + e.y, s.z + e.z);
                if (mode == RotateMode.Fast) e = new Vector3(s.x + DeltaAngle(s.x, e.x), s.y + DeltaAngle(s.y, e.y), s.z + DeltaAngle(s.z, e.z));
                if (local) return f => target.localEulerAngles = Lerp(s, e, f);
                return f => target.eulerAngles = Lerp(s, e, f);
            });
        }

        // The shortest signed turn from a to b, in (-180, 180].
        private static float DeltaAngle(float a, float b)
        {
            float d = (b - a) % 360f;
            if (d > 180f) d -= 360f;
            if (d <= -180f) d += 360f;
            return d;
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float f)
        {
            return new Vector3(Tweener.Lerp(a.x, b.x, f), Tweener.Lerp(a.y, b.y, f), Tweener.Lerp(a.z, b.z, f));
        }
    }
}
