// Stand-in for DOTween (DG.Tweening): DOMove and DOScale move the value linearly over their duration,
// a frame at a time, end exactly on the target and then call OnComplete once. A tween dies with its
// object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
    public delegate void TweenCallback();

    public class Tweener {
        internal static readonly List<Tweener> active = new List<Tweener>();
        private Transform _target;
        private Action<Vector3> _setter;
        private Vector3 _from;
        private Vector3 _to;
        private float _duration;
        private float _elapsed;
        private TweenCallback _onComplete;

        internal Tweener(Transform target, Vector3 from, Vector3 to, float duration, Action<Vector3> setter) {
            _target = target;
            // The start value is taken when the tween is made. DOTween reads it when the tween
            // starts up, so here a position set between DOMove and the first step is overwritten
            // by a lerp from the older value.
            _from = from;
            _to = to;
            _duration = duration;
            _setter = setter;
            active.Add(this);
        }

        public Tweener OnComplete(TweenCallback action) {
            _onComplete = action;
            return this;
        }

        internal static void StepAll(float deltaTime) {
            foreach (Tweener tween in active.ToArray()) {
                if (!tween._target) {
                    active.Remove(tween);
                    continue;
                }
                tween._elapsed += deltaTime;
                float t = tween._duration <= 0f ? 1f : Math.Min(1f, tween._elapsed / tween._duration);
                // The move is always linear here. DOTween's default ease is OutQuad, which covers
                // most of the distance early, though both end exactly on the target.
                tween._setter(t >= 1f ? tween._to : Vector3.Lerp(tween._from, tween._to, t));
                if (t >= 1f) {
                    active.Remove(tween);
                    tween._onComplete?.Invoke();
                }
            }
        }
    }

    public static class ShortcutExtensions {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) {
            return new Tweener(target, target.position, endValue, duration, value => target.position = value);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) {
            return new Tweener(target, target.localScale, endValue, duration, value => target.localScale = value);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration) {
            return DOScale(target, Vector3.one * endValue, duration);
        }
    }
}
