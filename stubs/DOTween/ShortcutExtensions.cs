// Stand-in for DOTween (DG.Tweening): the Transform shortcuts (DOLocalMoveX, DOLocalMove, DOScale, DOJump, DOShakePosition, DOPath, DOKill).
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            var tw = new Tweener(target, duration);
            float start = 0f;
            tw.begin = () => start = target.localPosition.x;
            tw.sample = t =>
            {
                Vector3 p = target.localPosition;
                p.x = t >= 1f ? endValue : start + (endValue - start) * Tweener.Ease(t);
                if (snapping) p.x = System.MathF.Round(p.x);
                target.localPosition = p;
            };
            return TweenRunner.Add(tw);
        }

        /// <summary>
        /// Unlike DOTween's DOLocalMove, this one has no snapping argument.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            var tw = new Tweener(target, duration);
            Vector3 start = Vector3.zero;
            tw.begin = () => start = target.localPosition;
            tw.sample = t => target.localPosition = t >= 1f ? endValue : start + (endValue - start) * Tweener.Ease(t);
            return TweenRunner.Add(tw);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            var tw = new Tweener(target, duration);
            Vector3 start = Vector3.one;
            tw.begin = () => start = target.localScale;
            tw.sample = t => target.localScale = t >= 1f ? endValue : start + (endValue - start) * Tweener.Ease(t);
            return TweenRunner.Add(tw);
        }

        // World position: travels from the start to endValue while making numJumps arcs, each
        // jumpPower high over the straight line, and lands exactly on endValue.
        public static Tweener DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            // DOTween's DOJump returns a Sequence, not a Tweener, and also takes a snapping flag.
            // This one gives a single Tweener.
            var tw = new Tweener(target, duration);
            Vector3 start = Vector3.zero;
            int jumps = Mathf.Max(1, numJumps);
            tw.begin = () => start = target.position;
            tw.sample = t =>
            {
                if (t >= 1f) { target.position = endValue; return; }
                float f = t * jumps;
                f -= System.MathF.Floor(f);
                target.position = start + (endValue - start) * Tweener.Ease(t) + Vector3.up * (jumpPower * 4f * f * (1f - f));
            };
            return TweenRunner.Add(tw);
        }

        // Local position: swings along strength `vibrato` times, fading out, and ends back on the start
        // (randomness is taken and not used: the swings are regular).
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato, float randomness)
        {
            var tw = new Tweener(target, duration);
            Vector3 start = Vector3.zero;
            int swings = Mathf.Max(1, vibrato);
            tw.begin = () => start = target.localPosition;
            // Unlike DOTween's DOShakePosition, there are no snapping or fadeOut arguments here,
            // and the swings always fade out.
            tw.sample = t => target.localPosition = t >= 1f
                ? start
                : start + strength * ((1f - t) * Mathf.Sin(2f * Mathf.PI * swings * t));
            return TweenRunner.Add(tw);
        }

        // World position along the waypoints, starting from where the target is when the tween
        // starts; CatmullRom curves through them, Linear goes straight. Constant speed along the path.
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode,
            int resolution, Color? gizmoColor)
        {
            // pathMode and gizmoColor go unused here. In DOTween, pathMode sets how the look-ahead
            // orientation is worked out, and gizmoColor colours the path drawn in the editor.
            var tw = new Tweener(target, duration);
            PathCurve curve = null;
            Vector3 start = Vector3.zero;
            tw.begin = () =>
            {
                start = target.position;
                var points = new List<Vector3> { start };
                points.AddRange(path);
                curve = new PathCurve(points, pathType == PathType.CatmullRom ? Mathf.Max(1, resolution) : 1);
            };
            tw.sample = t =>
            {
                float e = t >= 1f ? 1f : Tweener.Ease(t);
                Vector3 pos = Lock(curve.At(e), start, tw.lockPosition);
                target.position = pos;
                if (tw.lookAhead < 0f) return;
                Vector3 dir = Lock(curve.At(Mathf.Min(1f, e + tw.lookAhead)), start, tw.lockPosition) - pos;
                if (dir.sqrMagnitude < 1e-10f)
                    dir = pos - Lock(curve.At(Mathf.Max(0f, e - Mathf.Max(tw.lookAhead, 0.001f))), start, tw.lockPosition);
                if (dir.sqrMagnitude < 1e-10f) return;
                Vector3 look = Quaternion.LookRotation(dir).eulerAngles;
                Vector3 now = target.eulerAngles;
                if ((tw.lockRotation & AxisConstraint.X) != 0) look.x = now.x;
                if ((tw.lockRotation & AxisConstraint.Y) != 0) look.y = now.y;
                if ((tw.lockRotation & AxisConstraint.Z) != 0) look.z = now.z;
                target.rotation = Quaternion.Euler(look);
            };
            return TweenRunner.Add(tw);
        }

        // Removes the target's tweens without completing them; returns how many there were.
        public static int DOKill(this Transform target) => TweenRunner.Kill(target);

        static Vector3 Lock(Vector3 p, Vector3 start, AxisConstraint locked)
        {
            if ((locked & AxisConstraint.X) != 0) p.x = start.x;
            if ((locked & AxisConstraint.Y) != 0) p.y = start.y;
            if ((locked & AxisConstraint.Z) != 0) p.z = start.z;
            return p;
        }

        // The path as a polyline (samplesPerSegment points per waypoint gap), walked by length.
        sealed class PathCurve
        {
            readonly List<Vector3> line = new List<Vector3>();
            readonly List<float> lengths = new List<float>();

            internal PathCurve(List<Vector3> p, int samplesPerSegment)
            {
                line.Add(p[0]);
                for (int i = 0; i + 1 < p.Count; i++)
                {
                    Vector3 p0 = p[Mathf.Max(i - 1, 0)], p1 = p[i], p2 = p[i + 1], p3 = p[Mathf.Min(i + 2, p.Count - 1)];
                    for (int s = 1; s <= samplesPerSegment; s++)
                        line.Add(s == samplesPerSegment ? p2 : CatmullRom(p0, p1, p2, p3, (float)s / samplesPerSegment));
                }
                float total = 0f;
                lengths.Add(0f);
                for (int i = 1; i < line.Count; i++)
                {
                    total += (line[i] - line[i - 1]).magnitude;
                    lengths.Add(total);
                }
            }

            internal Vector3 At(float t)
            {
                float total = lengths[lengths.Count - 1];
                if (t >= 1f || total <= 0f) return line[line.Count - 1];
                float d = Mathf.Max(0f, t) * total;
                int i = 1;
                while (i < line.Count - 1 && lengths[i] < d) i++;
                float seg = lengths[i] - lengths[i - 1];
                float f = seg > 0f ? (d - lengths[i - 1]) / seg : 1f;
                return line[i - 1] + (line[i] - line[i - 1]) * f;
            }

            static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
            {
                float t2 = t * t, t3 = t2 * t;
                return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
            }
        }
    }
}
