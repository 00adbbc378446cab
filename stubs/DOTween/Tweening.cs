// Small working replacement for DOTween (DG.Tweening): DOMove moves a transform over the engine's frames
// and calls onComplete when it arrives.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tweener
    {
        public TweenCallback onComplete;
        internal Transform target;
        internal Vector3 from;
        internal Vector3 to;
        internal float duration;
        internal float elapsed;
        internal bool snapping;
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform _target, Vector3 _endValue, float _duration, bool _snapping = false)
        {
            Tweener tweener = new Tweener { target = _target, from = _target.position, to = _endValue, duration = _duration, snapping = _snapping };
            TweenRunner.Instance.tweens.Add(tweener);
            return tweener;
        }
    }

    internal class TweenRunner : MonoBehaviour
    {
        private static TweenRunner instance;
        internal readonly List<Tweener> tweens = new List<Tweener>();

        internal static TweenRunner Instance => instance ? instance : instance = new GameObject("[DOTween]").AddComponent<TweenRunner>();

        private void Update()
        {
            foreach (Tweener tweener in tweens.ToList())
            {
                if (!tweener.target)
                {
                    tweens.Remove(tweener);
                    continue;
                }
                tweener.elapsed += Time.deltaTime;
                float progress = tweener.duration > 0 ? Math.Min(1, tweener.elapsed / tweener.duration) : 1;
                Vector3 position = tweener.from + (tweener.to - tweener.from) * progress;
                tweener.target.position = tweener.snapping ? new Vector3(MathF.Round(position.x), MathF.Round(position.y), MathF.Round(position.z)) : position;
                if (progress < 1)
                    continue;
                tweens.Remove(tweener);
                tweener.onComplete?.Invoke();
            }
        }
    }
}
