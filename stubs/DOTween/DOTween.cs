// Replacement for DOTween (DG.Tweening): tweens advanced each frame by a hidden runner object.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        OutQuad
    }

    public class Tweener
    {
        internal readonly object target;
        private readonly float duration;
        private float delay;
        private float elapsed;
        /// <summary>
        /// Tweens in this stub start as Linear and support only Linear and OutQuad, while DOTween's
        /// default ease is OutQuad.
        /// </summary>
        private Ease ease = Ease.Linear;
        private TweenCallback onComplete;
        private bool started;
        private bool complete;
        internal bool done;

        private Action begin;
        private Action from;
        private Action<float> apply;

        private Tweener(object target, float duration)
        {
            this.target = target;
            this.duration = duration;
        }

        /// <summary>A tween of a value from what the getter gives when it starts (after its delay) to endValue.</summary>
        internal static Tweener To<T>(object target, Func<T> getter, Action<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp)
        {
            var tweener = new Tweener(target, duration);
            T start = default(T), end = endValue;
            tweener.begin = () => start = getter();
            tweener.from = () =>
            {
                end = getter();
                start = endValue;
                setter(start);
            };
            tweener.apply = t => setter(lerp(start, end, t));
            TweenRunner.Add(tweener);
            return tweener;
        }

        /// <summary>Plays backwards: jumps to the end value now and tweens back to the current value.</summary>
        public Tweener From()
        {
            started = true;
            from();
            return this;
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tweener SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        public bool IsComplete()
        {
            return complete;
        }

        public void Complete()
        {
            if (done)
            {
                return;
            }
            Start();
            apply(1f);
            Finish();
        }

        internal void Stop()
        {
            done = true;
        }

        internal void Advance(float deltaTime)
        {
            if (done)
            {
                return;
            }
            if (target is UnityEngine.Object unityObject && unityObject == null)
            {
                done = true;
                return;
            }

            elapsed += deltaTime;
            if (elapsed < delay)
            {
                return;
            }

            Start();
            var t = duration <= 0f ? 1f : Math.Min(1f, (elapsed - delay) / duration);
            apply(ease == Ease.OutQuad ? 1f - (1f - t) * (1f - t) : t);
            if (t >= 1f)
            {
                Finish();
            }
        }

        private void Start()
        {
            if (!started)
            {
                started = true;
                begin();
            }
        }

        private void Finish()
        {
            done = true;
            complete = true;
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }

    internal class TweenRunner : MonoBehaviour
    {
        private static TweenRunner instance;
        private readonly List<Tweener> tweens = new List<Tweener>();

        internal static void Add(Tweener tweener)
        {
            if (instance == null)
            {
                var runnerObject = new GameObject("[DOTween]");
                DontDestroyOnLoad(runnerObject);
                instance = runnerObject.AddComponent<TweenRunner>();
            }
            instance.tweens.Add(tweener);
        }

        internal static int Kill(object target, bool complete)
        {
            if (instance == null)
            {
                return 0;
            }

            var killed = 0;
            foreach (var tweener in instance.tweens.ToArray())
            {
                if (tweener.done || !ReferenceEquals(tweener.target, target))
                {
                    continue;
                }
                tweener.Kill(complete);
                killed++;
            }
            return killed;
        }

        private void Update()
        {
            foreach (var tweener in tweens.ToArray())
            {
                tweener.Advance(Time.deltaTime);
            }
            tweens.RemoveAll(tweener => tweener.done);
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Stops the tween (a null tween is ignored); with complete, first jumps to its end and fires OnComplete.</summary>
        public static void Kill(this Tweener tweener, bool complete = false)
        {
            if (tweener == null)
            {
                return;
            }
            if (complete)
            {
                tweener.Complete();
            }
            tweener.Stop();
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.To(target, () => target.localScale, value => target.localScale = value, endValue, duration,
                (a, b, t) => new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t));
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return Tweener.To(target, () => target.color.a, value =>
            {
                var color = target.color;
                color.a = value;
                target.color = color;
            }, endValue, duration, Lerp);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return Tweener.To(target, () => target.anchoredPosition, value => target.anchoredPosition = value,
                endValue, duration, (a, b, t) => new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t));
        }

        public static Tweener DOValue(this Slider target, float endValue, float duration)
        {
            return Tweener.To(target, () => target.value, value => target.value = value, endValue, duration, Lerp);
        }

        /// <summary>Stops the tweens of this target and gives how many there were.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenRunner.Kill(target, complete);
        }

        private static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * t;
        }
    }
}
