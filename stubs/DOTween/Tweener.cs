// Stand-in for DOTween (DG.Tweening): the tween object, its chained settings and the runner the engine stand-in steps each frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    [System.Flags]
    public enum AxisConstraint { None = 0, X = 2, Y = 4, Z = 8 }

    public enum PathType { Linear, CatmullRom }

    public enum PathMode { Full3D }

    // One tween on a Transform. It starts after its delay (capturing its start value then), runs
    // over game time with DOTween's default ease (out-quad), ends exactly on its end value and then
    // calls OnComplete. A finished tween is removed whatever SetAutoKill says.
    public class Tweener
    {
        internal Transform target;
        internal float duration, delayLeft, elapsed;
        internal bool started, killed;
        internal TweenCallback onComplete;
        internal System.Action begin;          // captures the start value
        internal System.Action<float> sample;  // t on 0..1 (linear time); t == 1 sets the end value exactly
        internal float lookAhead = -1f;        // path tweens: SetLookAt
        internal AxisConstraint lockPosition, lockRotation;

        internal Tweener(Transform target, float duration)
        {
            this.target = target;
            this.duration = duration;
        }

        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }
        public Tweener SetDelay(float delay) { delayLeft = delay; return this; }
        public Tweener SetAutoKill(bool autoKillOnCompletion) => this;
        public Tweener SetLookAt(float lookAhead) { this.lookAhead = lookAhead; return this; }

        public Tweener SetOptions(AxisConstraint lockPosition, AxisConstraint lockRotation = AxisConstraint.None)
        {
            this.lockPosition = lockPosition;
            this.lockRotation = lockRotation;
            return this;
        }

        internal static float Ease(float t) => t * (2f - t);

        internal void Advance(float dt)
        {
            if (target == null) { killed = true; return; }
            if (!started)
            {
                if (delayLeft > 0f)
                {
                    delayLeft -= dt;
                    if (delayLeft > 0f) return;
                    dt = -delayLeft;
                }
                started = true;
                begin();
            }
            elapsed += dt;
            float t = duration <= 0f || elapsed >= duration ? 1f : elapsed / duration;
            sample(t);
            if (t >= 1f)
            {
                killed = true;
                onComplete?.Invoke();
            }
        }
    }

    // Steps every live tween once a frame, on Time.deltaTime, from the engine stand-in's frame hook.
    internal static class TweenRunner
    {
        static readonly List<Tweener> tweens = new List<Tweener>();

        static TweenRunner()
        {
            Engine.FrameHooks.Add(Update);
            Engine.ResetHooks.Add(tweens.Clear);
        }

        internal static Tweener Add(Tweener tween)
        {
            tweens.Add(tween);
            return tween;
        }

        internal static int Kill(Transform target)
        {
            int count = 0;
            foreach (var t in tweens)
                if (!t.killed && (object)t.target == target) { t.killed = true; count++; }
            tweens.RemoveAll(t => t.killed);
            return count;
        }

        static void Update()
        {
            float dt = Time.deltaTime;
            foreach (var t in tweens.ToArray())
            {
                if (t.killed) continue;
                try { t.Advance(dt); }
                catch (System.Exception e)
                {
                    // Logged as Unity logs a script's exception; the tween is dropped.
                    t.killed = true;
                    Engine.Errors.Add(e);
                    Debug.LogError($"{e.GetType().Name} in a tween: {e.Message}");
                }
            }
            tweens.RemoveAll(t => t.killed);
        }
    }
}
