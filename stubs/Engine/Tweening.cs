// Stand-in for DOTween (DG.Tweening): each tween moves its value over frames in scaled time, loops
// (restart or yoyo) and calls OnComplete when it ends.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum LoopType { Restart, Yoyo, Incremental }

    public class Tween
    {
        internal object target;
        internal bool paused;
    }

    public class Tweener : Tween
    {
        static readonly List<Tweener> running = new List<Tweener>();
        readonly float duration;
        readonly Action<float> apply;
        float elapsed;
        int loops = 1;
        LoopType loopType;
        TweenCallback onComplete;
        AnimationCurve ease;

        internal Tweener(object target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = Math.Max(duration, 1e-4f);
            this.apply = apply;
            running.Add(this);
            if (!Runtime.tickers.Contains(Tick)) Runtime.tickers.Add(Tick);
        }

        public Tweener SetLoops(int loops, LoopType loopType) { this.loops = loops; this.loopType = loopType; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }
        public Tweener SetEase(AnimationCurve curve) { ease = curve; return this; }

        internal static int Pause(object target)
        {
            var found = running.Where(t => t.target == target && !t.paused).ToList();
            found.ForEach(t => t.paused = true);
            return found.Count;
        }

        internal static int Kill(object target) => running.RemoveAll(t => t.target == target);

        static void Tick()
        {
            foreach (Tweener t in running.ToList())
            {
                if (t.target is UnityEngine.Object o && o == null) { running.Remove(t); continue; }
                if (!t.paused) t.Advance();
            }
        }

        void Advance()
        {
            elapsed += Time.deltaTime;
            int cycle = (int)(elapsed / duration);
            bool finished = loops >= 0 && cycle >= Math.Max(loops, 1);
            float f = finished ? 1 : elapsed / duration - cycle;
            int lastCycle = finished ? Math.Max(loops, 1) - 1 : cycle;
            // When no curve is set, the value moves linearly, unlike DOTween, whose default ease
            // is OutQuad; LoopType.Incremental is treated here like Restart, whereas DOTween adds
            // each loop's change onto the last.
            if (loopType == LoopType.Yoyo && lastCycle % 2 == 1) f = 1 - f;
            apply(ease != null ? ease.Evaluate(f) : f);
            if (!finished) return;
            running.Remove(this);
            try { onComplete?.Invoke(); }
            catch (Exception e) { Runtime.Report(e); }
        }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float f) => a + (b - a) * f;
        static Color Alpha(Color c, float a) => new Color(c.r, c.g, c.b, a);

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 from = target.localScale, to = Vector3.one * endValue;
            return new Tweener(target, duration, f => target.localScale = Lerp(from, to, f));
        }

        /// <summary>
        /// The elasticity and snapping arguments are ignored here, unlike DOTween, which uses them
        /// to shape and round the punch.
        /// </summary>
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity, bool snapping)
        {
            Vector3 start = target.localPosition;
            return new Tweener(target, duration, f =>
                target.localPosition = start + punch * ((float)Math.Sin(f * Math.PI * Math.Max(vibrato, 1)) * (1 - f)));
        }

        public static int DOPause(this Component target) => Tweener.Pause(target);
        public static int DOKill(this Component target) => Tweener.Kill(target);

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            float from = target.color.a;
            return new Tweener(target, duration, f => target.color = Alpha(target.color, from + (endValue - from) * f));
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float from = target.color.a;
            return new Tweener(target, duration, f => target.color = Alpha(target.color, from + (endValue - from) * f));
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping)
        {
            Vector2 from = target.anchoredPosition;
            return new Tweener(target, duration, f => target.anchoredPosition = Lerp(from, endValue, f));
        }

        /// <summary>
        /// Randomness, snapping and fadeOut are ignored here and the shake is a fixed horizontal
        /// sine, unlike DOTween's random shake.
        /// </summary>
        public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            Vector2 start = target.anchoredPosition;
            return new Tweener(target, duration, f =>
                target.anchoredPosition = f >= 1 ? start : start + new Vector2(strength * (float)Math.Sin(f * Math.PI * vibrato), 0));
        }
    }
}
