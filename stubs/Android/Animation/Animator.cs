// Stands in for Android.Animation (property animators): they run on the main looper; with no
// frames drawn, an animator sets its end values when its duration has passed and then tells its
// listeners.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.OS;
using Android.Util;

namespace Android.Animation
{
    public interface ITimeInterpolator : Android.Runtime.IJavaObject
    {
        float GetInterpolation(float input);
    }

    public abstract class Animator : Java.Lang.Object
    {
        private readonly List<IAnimatorListener> listeners = new List<IAnimatorListener>();
        private int run;

        public virtual long Duration { get; protected set; } = 300;

        public bool IsRunning { get; private set; }

        public ITimeInterpolator Interpolator { get; private set; }

        public void SetInterpolator(ITimeInterpolator value)
        {
            Interpolator = value;
        }

        public void AddListener(IAnimatorListener listener)
        {
            listeners.Add(listener);
        }

        public virtual void Start()
        {
            var current = ++run;
            IsRunning = true;
            foreach (var listener in listeners.ToArray())
            {
                listener.OnAnimationStart(this);
            }

            OnStarted();
            // Unlike Android, no frames are produced in between: the interpolator is never asked
            // for a value, and the target jumps from the first value straight to the last once
            // Duration milliseconds have passed on the main looper.
            new Handler(Looper.MainLooper).PostDelayed(() =>
            {
                if (current != run)
                {
                    return;
                }

                ApplyEnd();
                IsRunning = false;
                foreach (var listener in listeners.ToArray())
                {
                    listener.OnAnimationEnd(this);
                }
            }, Duration);
        }

        public virtual void Cancel()
        {
            if (!IsRunning)
            {
                return;
            }

            run++;
            IsRunning = false;
            OnCancelled();
            foreach (var listener in listeners.ToArray())
            {
                listener.OnAnimationCancel(this);
            }

            foreach (var listener in listeners.ToArray())
            {
                listener.OnAnimationEnd(this);
            }
        }

        private protected virtual void OnStarted()
        {
        }

        private protected virtual void OnCancelled()
        {
        }

        private protected virtual void ApplyEnd()
        {
        }

        public interface IAnimatorListener : Android.Runtime.IJavaObject
        {
            void OnAnimationStart(Animator animation);

            void OnAnimationEnd(Animator animation);

            void OnAnimationCancel(Animator animation);
        }
    }

    public abstract class AnimatorListenerAdapter : Java.Lang.Object, Animator.IAnimatorListener
    {
        public virtual void OnAnimationStart(Animator animation)
        {
        }

        public virtual void OnAnimationEnd(Animator animation)
        {
        }

        public virtual void OnAnimationCancel(Animator animation)
        {
        }
    }

    public sealed class ObjectAnimator : Animator
    {
        private readonly object target;
        private readonly Property property;
        private readonly string propertyName;
        private readonly float[] values;

        private ObjectAnimator(object target, Property property, string propertyName, float[] values)
        {
            this.target = target;
            this.property = property;
            this.propertyName = propertyName;
            this.values = values;
        }

        public static ObjectAnimator OfFloat(Java.Lang.Object target, Property property, params float[] values)
        {
            return new ObjectAnimator(target, property, property.Name, values);
        }

        public static ObjectAnimator OfFloat(Java.Lang.Object target, string propertyName, params float[] values)
        {
            return new ObjectAnimator(target, null, propertyName, values);
        }

        internal void SetDuration(long duration)
        {
            Duration = duration;
        }

        private protected override void OnStarted()
        {
            if (values.Length > 1)
            {
                Set(values[0]);
            }
        }

        private protected override void ApplyEnd()
        {
            if (values.Length > 0)
            {
                Set(values[values.Length - 1]);
            }
        }

        private void Set(float value)
        {
            if (property != null)
            {
                property.SetValue(target, value);
                return;
            }

            var name = char.ToUpperInvariant(propertyName[0]) + propertyName.Substring(1);
            var info = target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (info?.CanWrite == true && info.PropertyType == typeof(float))
            {
                info.SetValue(target, value);
            }
            else
            {
                Log.Warn("ObjectAnimator", $"Method set{name}() with type float not found on target class {target.GetType()}");
            }
        }
    }

    public sealed class AnimatorSet : Animator
    {
        private readonly List<Animator> children = new List<Animator>();
        private long? duration;

        public override long Duration
        {
            // Android's AnimatorSet reports -1 when no duration was set. This stub instead reports
            // the longest child duration, or 0 when the set has no children.
            get => duration ?? children.Select(c => c.Duration).DefaultIfEmpty(0).Max();
            protected set => duration = value;
        }

        public Builder Play(Animator anim)
        {
            children.Add(anim);
            return new Builder(this);
        }

        public AnimatorSet SetDuration(long value)
        {
            duration = value;
            return this;
        }

        private protected override void OnStarted()
        {
            foreach (var child in children)
            {
                // Android passes a set's duration on to every child animator. Here only
                // ObjectAnimator children take it, and all children start together because Builder
                // offers only With.
                if (duration.HasValue && child is ObjectAnimator objectAnimator)
                {
                    objectAnimator.SetDuration(duration.Value);
                }

                child.Start();
            }
        }

        private protected override void OnCancelled()
        {
            foreach (var child in children)
            {
                child.Cancel();
            }
        }

        public sealed class Builder : Java.Lang.Object
        {
            private readonly AnimatorSet set;

            internal Builder(AnimatorSet set)
            {
                this.set = set;
            }

            public Builder With(Animator anim)
            {
                set.children.Add(anim);
                return this;
            }
        }
    }
}
