// Small replacement for the DOTween tweening plugin, written from the game's calls:
// Transform.DOLocalMoveX and Transform.DOLocalPath, SetEase and OnComplete. Tweens move their value
// linearly over their duration in the frame loop (Engine.OnFrame); a path runs straight from point
// to point, from the current local position through each waypoint. OnComplete fires when done;
// a tween whose target is destroyed stops without firing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear }
    public enum PathType { CatmullRom }
    public enum PathMode { Full3D }

    public class Tween
    {
        static readonly List<Tween> running = new List<Tween>();
        internal Transform target;
        internal float duration, elapsed;
        internal Action<float> apply;
        Action onComplete;

        static Tween()
        {
            Engine.OnFrame += dt => { foreach (var t in running.ToArray()) t.Tick(dt); };
            Engine.OnReset += running.Clear;
        }

        internal Tween(Transform target, float duration, Action<float> apply)
        {
            this.target = target; this.duration = duration; this.apply = apply;
            running.Add(this);
        }

        void Tick(float dt)
        {
            if (target == null) { running.Remove(this); return; }
            elapsed += dt;
            float t = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1;
            apply(t);
            if (t < 1) return;
            running.Remove(this);
            try { onComplete?.Invoke(); } catch (Exception ex) { Debug.LogError(ex.ToString()); }
        }

        public Tween SetEase(Ease ease) => this;
        public Tween OnComplete(Action action) { onComplete = action; return this; }
    }

    public class Tweener : Tween
    {
        internal Tweener(Transform target, float duration, Action<float> apply) : base(target, duration, apply) { }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
        {
            float from = t.localPosition.x;
            return new Tweener(t, duration, k => { var p = t.localPosition; p.x = Mathf.Lerp(from, endValue, k); t.localPosition = p; });
        }

        public static Tweener DOLocalPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.CatmullRom,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            var points = new List<Vector3> { t.localPosition };
            points.AddRange(path);
            var lengths = new float[points.Count];
            for (int i = 1; i < points.Count; i++) lengths[i] = lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]);
            float total = lengths[points.Count - 1];
            return new Tweener(t, duration, k =>
            {
                float d = k * total;
                int i = 1;
                while (i < points.Count - 1 && lengths[i] < d) i++;
                float seg = lengths[i] - lengths[i - 1];
                t.localPosition = Vector3.Lerp(points[i - 1], points[i], seg > 0 ? (d - lengths[i - 1]) / seg : 1);
            });
        }
    }
}
