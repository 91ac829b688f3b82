// Stand-in for DOTween's runtime (DG.Tweening, uGUI shortcuts): plain working replacement, not DOTween's code.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        /// <summary>
        /// snapping is ignored in this stub; in DOTween, passing true rounds the tweened values to
        /// whole numbers.
        /// </summary>
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return new TweenerCore(target, duration, () =>
            {
                Vector2 s = target.anchoredPosition;
                return f => target.anchoredPosition = new Vector2(Tweener.Lerp(s.x, endValue.x, f), Tweener.Lerp(s.y, endValue.y, f));
            });
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return new TweenerCore(target, duration, () =>
            {
                float s = target.anchoredPosition.x;
                return f => target.anchoredPosition = new Vector2(Tweener.Lerp(s, endValue, f), target.anchoredPosition.y);
            });
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return new TweenerCore(target, duration, () =>
            {
                float s = target.anchoredPosition.y;
                return f => target.anchoredPosition = new Vector2(target.anchoredPosition.x, Tweener.Lerp(s, endValue, f));
            });
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return new TweenerCore(target, duration, () =>
            {
                Vector2 s = target.sizeDelta;
                return f => target.sizeDelta = new Vector2(Tweener.Lerp(s.x, endValue.x, f), Tweener.Lerp(s.y, endValue.y, f));
            });
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return new TweenerCore(target, duration, () =>
            {
                Color s = target.color;
                return f => target.color = new Color(Tweener.Lerp(s.r, endValue.r, f), Tweener.Lerp(s.g, endValue.g, f),
                    Tweener.Lerp(s.b, endValue.b, f), Tweener.Lerp(s.a, endValue.a, f));
            });
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return new TweenerCore(target, duration, () =>
            {
                float s = target.color.a;
                return f =>
                {
                    Color c = target.color;
                    target.color = new Color(c.r, c.g, c.b, Tweener.Lerp(s, endValue, f));
                };
            });
        }

        // Types endValue in: its first characters (growing with progress) over the rest of the start text.
        public static Tweener DOText(this Text target, string endValue, float duration)
        {
            return new TweenerCore(target, duration, () =>
            {
                string s = target.text ?? string.Empty;
                return f =>
                {
                    int n = (int)Math.Round(endValue.Length * f);
                    target.text = endValue.Substring(0, n) + (n < s.Length ? s.Substring(n) : string.Empty);
                };
            });
        }
    }
}
