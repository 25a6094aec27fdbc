// Stand-in for DOTween: tweens that really run on the engine's frames, with the shortcuts, eases
// and options the game calls.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease
    {
        OutQuad,
        Linear,
        InCubic,
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        WorldAxisAdd,
    }

    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T value);

    public class Tween
    {
        internal object m_Target;
        internal float m_Duration;
        internal float m_Delay;
        internal float m_Elapsed;
        internal int m_Loops = 1;
        internal int m_Loop;
        internal LoopType m_LoopType;
        internal Ease m_Ease = Ease.OutQuad;
        internal TweenCallback m_OnComplete;
        internal Action m_Capture;
        internal Action<float> m_Apply;
        internal bool m_Started;
        internal bool m_Killed;

        /// <summary>
        /// Advances the tween; false once it has ended.
        /// </summary>
        internal bool Step(float deltaTime)
        {
            UnityEngine.Object target = m_Target as UnityEngine.Object;
            if (m_Killed || ((object)target != null && target == null))
            {
                return false;
            }
            m_Elapsed += deltaTime;
            if (m_Elapsed < m_Delay)
            {
                return true;
            }
            if (!m_Started)
            {
                m_Started = true;
                if (m_Capture != null)
                {
                    m_Capture();
                }
            }
            float time = m_Elapsed - m_Delay;
            while (m_Duration > 0 && time >= m_Duration && (m_Loops < 0 || m_Loop < m_Loops - 1))
            {
                Apply(1);
                m_Loop++;
                m_Elapsed -= m_Duration;
                time -= m_Duration;
            }
            if (m_Duration <= 0 || time >= m_Duration)
            {
                Apply(1);
                if (m_OnComplete != null)
                {
                    m_OnComplete();
                }
                return false;
            }
            Apply(time / m_Duration);
            return true;
        }

        void Apply(float t)
        {
            if (m_LoopType == LoopType.Yoyo && m_Loop % 2 == 1)
            {
                t = 1 - t;
            }
            switch (m_Ease)
            {
                case Ease.Linear:
                    break;
                case Ease.InCubic:
                    t = t * t * t;
                    break;
                default:
                    t = t * (2 - t);
                    break;
            }
            if (m_Apply != null)
            {
                m_Apply(t);
            }
        }
    }

    public class Tweener : Tween
    {
    }

    public class Sequence : Tween
    {
        float m_End;

        public Sequence Append(Tween tween)
        {
            return Insert(m_End, tween);
        }

        public Sequence Insert(float atPosition, Tween tween)
        {
            // Unlike DOTween, where a Sequence plays the tweens it holds, this stub only shifts
            // each inserted tween's own delay and leaves it running on its own; the Sequence is
            // never added to the running list, so loops, eases or OnComplete set on the Sequence
            // itself never run.
            tween.m_Delay += atPosition;
            m_End = Math.Max(m_End, tween.m_Delay + tween.m_Duration);
            return this;
        }
    }

    public static class DOTween
    {
        static List<Tween> s_Tweens = new List<Tween>();
        static DOTweenComponent s_Component;

        static DOTween()
        {
            Player.RegisterReset(() => s_Tweens.Clear());
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0;
            return Add(new Tweener(), null, duration, () => from = getter(), t => setter(from + (endValue - from) * t));
        }

        internal static T Add<T>(T tween, object target, float duration, Action capture, Action<float> apply) where T : Tween
        {
            tween.m_Target = target;
            tween.m_Duration = duration;
            tween.m_Capture = capture;
            tween.m_Apply = apply;
            if (s_Component == null)
            {
                s_Component = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            }
            s_Tweens.Add(tween);
            return tween;
        }

        internal static int Kill(object target)
        {
            int count = 0;
            foreach (Tween tween in s_Tweens)
            {
                if (!tween.m_Killed && ReferenceEquals(tween.m_Target, target))
                {
                    tween.m_Killed = true;
                    count++;
                }
            }
            return count;
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween tween in s_Tweens.ToArray())
            {
                if (!tween.Step(deltaTime))
                {
                    s_Tweens.Remove(tween);
                }
            }
        }
    }

    internal class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.m_Ease = ease;
            return tween;
        }

        public static T SetLoops<T>(this T tween, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            tween.m_Loops = loops;
            tween.m_LoopType = loopType;
            return tween;
        }

        public static T SetDelay<T>(this T tween, float delay) where T : Tween
        {
            // DOTween's SetDelay replaces the delay, but this stub adds to it: a tween inserted at
            // 1 and then given SetDelay(0.5) starts at 1.5.
            tween.m_Delay += delay;
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.m_OnComplete = action;
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Add(new Tweener(), target, duration, () => from = target.localScale, t => target.localScale = Vector3.Lerp(from, Vector3.one * endValue, t));
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Add(new Tweener(), target, duration, () => from = target.position, t => target.position = Vector3.Lerp(from, endValue, t));
        }

        /// <summary>
        /// WorldAxisAdd turns by the given angle from wherever the object is; the other modes turn
        /// to it.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            float from = 0;
            float to = 0;
            return DOTween.Add(new Tweener(), target, duration, () =>
            {
                from = target.rotation.m_Z;
                // Fast and FastBeyond360 behave the same here, moving the z angle straight from
                // its start value to endValue.z with x and y set to 0, whereas DOTween's Fast
                // takes the shorter way round.
                to = mode == RotateMode.WorldAxisAdd ? from + endValue.z : endValue.z;
            }, t => target.rotation = Quaternion.Euler(0, 0, from + (to - from) * t));
        }

        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration)
        {
            float done = 0;
            return DOTween.Add(new Tweener(), target, duration, null, t =>
            {
                target.localPosition = target.localPosition + byValue * (t - done);
                done = t;
            });
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Fade(target, () => target.color, color => target.color = color, endValue, duration);
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return Fade(target, () => target.color, color => target.color = color, endValue, duration);
        }

        static Tweener Fade(Component target, Func<Color> get, Action<Color> set, float endValue, float duration)
        {
            float from = 0;
            return DOTween.Add(new Tweener(), target, duration, () => from = get().a, t =>
            {
                Color color = get();
                set(new Color(color.r, color.g, color.b, from + (endValue - from) * t));
            });
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            float from = 0;
            return DOTween.Add(new Tweener(), target, duration, () => from = target.fillAmount, t => target.fillAmount = from + (endValue - from) * t);
        }

        public static int DOKill(this Component target)
        {
            return DOTween.Kill(target);
        }
    }
}
