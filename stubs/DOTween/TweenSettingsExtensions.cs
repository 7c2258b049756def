// Stand-in for DOTween's chained settings and callbacks (SetId, SetEase, SetLoops, OnComplete...) (the package is not available here).
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetId<T>(this T t, object id) where T : Tween { if (t != null) t.id = id; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { if (t != null) t.target = target; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { if (t != null) t.m_autoKill = autoKillOnCompletion; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (t != null && !t.m_started) t.m_delay = Mathf.Max(0f, delay); return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { if (t != null) { t.m_loops = loops == 0 ? 1 : loops; t.m_loopType = loopType; } return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) { t.m_ease = ease; t.m_curve = null; } return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onKill = action; return t; }

        // Keeps the moving transform facing along its path (lookAhead is ignored: it faces the current segment).
        public static TweenerCore<Vector3> SetLookAt(this TweenerCore<Vector3> t, float lookAhead, Vector3? forwardDirection = null, Vector3? up = null) { if (t != null) t.m_lookAhead = lookAhead; return t; }
    }
}
