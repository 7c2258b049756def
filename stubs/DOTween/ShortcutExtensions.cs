// Stand-in for DOTween's shortcut extensions (DOMove, DOScale, DOFade, DOAnchorPos...) (the package is not available here).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static TweenerCore<T> To<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp) =>
            DOTween.Lerp(() => get(), v => set(v), end, duration, lerp, target);
        static TweenerCore<Vector3> V3(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration) => To(target, get, set, end, duration, Vector3.LerpUnclamped);
        static TweenerCore<Vector2> V2(object target, Func<Vector2> get, Action<Vector2> set, Vector2 end, float duration) => To(target, get, set, end, duration, Vector2.LerpUnclamped);
        static TweenerCore<float> F(object target, Func<float> get, Action<float> set, float end, float duration) => To(target, get, set, end, duration, Mathf.LerpUnclamped);
        static TweenerCore<float> Alpha(object target, Func<Color> get, Action<Color> set, float end, float duration) =>
            DOTween.Make<float>(() => { float a0 = get().a; return (loop, f) => { var c = get(); c.a = a0 + (end - a0) * f; set(c); }; }, duration, target);
        static Vector3 With(Vector3 v, int axis, float value) { v[axis] = value; return v; }

        // ---- Transform -------------------------------------------------------------------------

        public static TweenerCore<Vector3> DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) => V3(t, () => t.position, v => t.position = v, endValue, duration);
        /// <summary>
        /// The snapping argument is ignored by these shortcuts in this stub. In DOTween, snapping
        /// set to true rounds the tweened values to whole numbers.
        /// </summary>
        public static TweenerCore<Vector3> DOMoveY(this Transform t, float endValue, float duration, bool snapping = false) => AxisMove(t, 1, endValue, duration, false);
        public static TweenerCore<Vector3> DOMoveZ(this Transform t, float endValue, float duration, bool snapping = false) => AxisMove(t, 2, endValue, duration, false);
        public static TweenerCore<Vector3> DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false) => AxisMove(t, 1, endValue, duration, true);
        public static TweenerCore<Vector3> DOLocalMoveZ(this Transform t, float endValue, float duration, bool snapping = false) => AxisMove(t, 2, endValue, duration, true);
        static TweenerCore<Vector3> AxisMove(Transform t, int axis, float end, float duration, bool local) =>
            DOTween.Make<Vector3>(() =>
            {
                float a0 = (local ? t.localPosition : t.position)[axis];
                return (loop, f) => { if (local) t.localPosition = With(t.localPosition, axis, a0 + (end - a0) * f); else t.position = With(t.position, axis, a0 + (end - a0) * f); };
            }, duration, t);

        public static TweenerCore<Vector3> DOScale(this Transform t, Vector3 endValue, float duration) => V3(t, () => t.localScale, v => t.localScale = v, endValue, duration);
        public static TweenerCore<Vector3> DOScale(this Transform t, float endValue, float duration) => t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        public static TweenerCore<Vector3> DOScaleY(this Transform t, float endValue, float duration) => AxisScale(t, 1, endValue, duration);
        static TweenerCore<Vector3> AxisScale(Transform t, int axis, float end, float duration) =>
            DOTween.Make<Vector3>(() => { float a0 = t.localScale[axis]; return (loop, f) => t.localScale = With(t.localScale, axis, a0 + (end - a0) * f); }, duration, t);

        public static TweenerCore<Quaternion> DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) => Rotate(t, endValue, duration, mode, false);
        static TweenerCore<Quaternion> Rotate(Transform t, Vector3 end, float duration, RotateMode mode, bool local) =>
            DOTween.Make<Quaternion>(() =>
            {
                Quaternion q0 = local ? t.localRotation : t.rotation;
                Vector3 e0 = q0.eulerAngles;
                return (loop, f) =>
                {
                    // WorldAxisAdd falls into the last branch along with LocalAxisAdd, so both add
                    // the rotation about the transform's own axes in this stub. DOTween turns
                    // WorldAxisAdd about the world axes.
                    Quaternion q = mode == RotateMode.Fast ? Quaternion.SlerpUnclamped(q0, Quaternion.Euler(end), f)
                        : mode == RotateMode.FastBeyond360 ? Quaternion.Euler(Vector3.LerpUnclamped(e0, end, f))
                        : q0 * Quaternion.Euler(end * f);
                    if (local) t.localRotation = q; else t.rotation = q;
                };
            }, duration, t);
        public static TweenerCore<Quaternion> DOLookAt(this Transform t, Vector3 towards, float duration, AxisConstraint axisConstraint = AxisConstraint.None, Vector3? up = null) =>
            DOTween.Make<Quaternion>(() =>
            {
                Quaternion q0 = t.rotation;
                Vector3 d = towards - t.position;
                // Only the Y constraint is applied in this stub; any other AxisConstraint value is
                // ignored. DOTween applies the other axis constraints too.
                if (axisConstraint == AxisConstraint.Y) d.y = 0f;
                Quaternion q1 = d.sqrMagnitude > 1e-12f ? Quaternion.LookRotation(d, up ?? Vector3.up) : q0;
                return (loop, f) => t.rotation = Quaternion.SlerpUnclamped(q0, q1, f);
            }, duration, t);

        public static Sequence DOJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            int jumps = Math.Max(1, numJumps);
            var move = DOTween.Make<Vector3>(() =>
            {
                Vector3 p0 = t.position;
                return (loop, f) =>
                {
                    float k = f * jumps; k -= (float)Math.Floor(k);
                    if (f >= 1f) k = 0f;
                    t.position = Vector3.LerpUnclamped(p0, endValue, f) + Vector3.up * (jumpPower * 4f * k * (1f - k));
                };
            }, duration, t).SetEase(Ease.Linear);
            return DOTween.Sequence().Append(move).SetTarget(t);
        }

        // Moves along the points at constant speed from where the transform stands (path type and mode are ignored: straight segments).
        public static TweenerCore<Vector3> DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null) =>
            Path(t, path, duration, false);
        static TweenerCore<Vector3> Path(Transform t, Vector3[] path, float duration, bool local)
        {
            TweenerCore<Vector3> tween = null;
            tween = DOTween.Make<Vector3>(() =>
            {
                var pts = new List<Vector3> { local ? t.localPosition : t.position };
                if (path != null) pts.AddRange(path);
                var acc = new float[pts.Count];
                for (int i = 1; i < pts.Count; i++) acc[i] = acc[i - 1] + Vector3.Distance(pts[i - 1], pts[i]);
                float total = acc[acc.Length - 1];
                return (loop, f) =>
                {
                    float d = total * f;
                    int i = 1;
                    while (i < pts.Count - 1 && acc[i] < d) i++;
                    Vector3 p = pts.Count == 1 ? pts[0] : Vector3.LerpUnclamped(pts[i - 1], pts[i], acc[i] - acc[i - 1] <= 0f ? 1f : (d - acc[i - 1]) / (acc[i] - acc[i - 1]));
                    if (local) t.localPosition = p; else t.position = p;
                    if (tween.m_lookAhead >= 0f && pts.Count > 1)
                    {
                        Vector3 dir = pts[i] - pts[i - 1];
                        if (dir.sqrMagnitude > 1e-12f) { var q = Quaternion.LookRotation(dir); if (local) t.localRotation = q; else t.rotation = q; }
                    }
                };
            }, duration, t);
            return tween;
        }

        static Tweener Punch(Transform t, Vector3 punch, float duration, int vibrato, Func<Vector3> get, Action<Vector3> set) =>
            DOTween.Make<Vector3>(() =>
            {
                Vector3 v0 = get();
                return (loop, f) => set(v0 + punch * ((1f - f) * (float)Math.Sin(f * Math.PI * Math.Max(1, vibrato))));
            }, duration, t).SetEase(Ease.Linear);

        // ---- RectTransform and UI ---------------------------------------------------------------

        public static TweenerCore<Vector2> DOAnchorPos(this RectTransform t, Vector2 endValue, float duration, bool snapping = false) => V2(t, () => t.anchoredPosition, v => t.anchoredPosition = v, endValue, duration);
        public static TweenerCore<Vector2> DOAnchorPosX(this RectTransform t, float endValue, float duration, bool snapping = false) =>
            DOTween.Make<Vector2>(() => { float a0 = t.anchoredPosition.x; return (loop, f) => t.anchoredPosition = new Vector2(a0 + (endValue - a0) * f, t.anchoredPosition.y); }, duration, t);
        public static TweenerCore<Vector2> DOAnchorPosY(this RectTransform t, float endValue, float duration, bool snapping = false) =>
            DOTween.Make<Vector2>(() => { float a0 = t.anchoredPosition.y; return (loop, f) => t.anchoredPosition = new Vector2(t.anchoredPosition.x, a0 + (endValue - a0) * f); }, duration, t);
        public static TweenerCore<Vector2> DOSizeDelta(this RectTransform t, Vector2 endValue, float duration, bool snapping = false) => V2(t, () => t.sizeDelta, v => t.sizeDelta = v, endValue, duration);

        public static TweenerCore<float> DOFade(this Graphic g, float endValue, float duration) => Alpha(g, () => g.color, c => g.color = c, endValue, duration);
        public static TweenerCore<float> DOFade(this CanvasGroup g, float endValue, float duration) => F(g, () => g.alpha, a => g.alpha = a, endValue, duration);
        public static TweenerCore<Vector2> DOPreferredSize(this LayoutElement e, Vector2 endValue, float duration, bool snapping = false) =>
            V2(e, () => new Vector2(e.preferredWidth, e.preferredHeight), v => { e.preferredWidth = v.x; e.preferredHeight = v.y; }, endValue, duration);
        public static TweenerCore<float> DOHorizontalNormalizedPos(this ScrollRect s, float endValue, float duration, bool snapping = false) => F(s, () => s.horizontalNormalizedPosition, v => s.horizontalNormalizedPosition = v, endValue, duration);

        public static TweenerCore<float> DOFloat(this Material m, float endValue, string property, float duration) => F(m, () => m.GetFloat(property), v => m.SetFloat(property, v), endValue, duration);

        // ---- control by target ------------------------------------------------------------------

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
        public static int DORestart(this Component target, bool includeDelay = true) => DOTween.Restart(target, includeDelay);
    }

    public enum AxisConstraint { None = 0, X = 2, Y = 4, Z = 8, W = 16 }
}
