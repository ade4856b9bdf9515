// Stands in for Android.Views.Animations: view animations run on the main looper; with no frames
// drawn, an animation applies its start at once and its end when its duration has passed.
using System;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace Android.Views.Animations
{
    public interface IInterpolator : Android.Animation.ITimeInterpolator
    {
    }

    public class AccelerateDecelerateInterpolator : Java.Lang.Object, IInterpolator
    {
        public float GetInterpolation(float input) => (float)(Math.Cos((input + 1) * Math.PI) / 2.0 + 0.5);
    }

    public class DecelerateInterpolator : Java.Lang.Object, IInterpolator
    {
        public float GetInterpolation(float input) => 1f - (1f - input) * (1f - input);
    }

    public class Transformation : Java.Lang.Object
    {
        public float Alpha { get; set; } = 1f;
    }

    /// <summary>
    /// No animation listener can be set, so nothing is told when an animation starts or ends;
    /// repeat counts, fill modes and start offsets are absent too.
    /// </summary>
    public class Animation : Java.Lang.Object
    {
        private int run;

        public Animation()
        {
        }

        public long Duration { get; set; }

        public IInterpolator Interpolator { get; set; }

        public bool HasStarted { get; private set; }

        public bool HasEnded { get; private set; }

        public virtual bool WillChangeBounds() => true;

        protected virtual void ApplyTransformation(float interpolatedTime, Transformation t)
        {
        }

        public void Cancel()
        {
            if (HasStarted && !HasEnded)
            {
                run++;
                HasEnded = true;
            }
        }

        public void Reset()
        {
            run++;
            HasStarted = false;
            HasEnded = false;
        }

        /// <summary>
        /// The view is ignored: ApplyTransformation runs once at the start and once at the end, and
        /// no transformation ever reaches the view's drawing.
        /// </summary>
        internal void Start(View view)
        {
            var current = ++run;
            HasStarted = true;
            HasEnded = false;
            var handler = new Handler(Looper.MainLooper);
            handler.Post(() =>
            {
                if (current == run)
                {
                    ApplyTransformation(Interpolate(0f), new Transformation());
                }
            });
            handler.PostDelayed(() =>
            {
                if (current == run)
                {
                    ApplyTransformation(Interpolate(1f), new Transformation());
                    HasEnded = true;
                }
            }, Duration);
        }

        private float Interpolate(float input) => Interpolator?.GetInterpolation(input) ?? input;
    }

    /// <summary>An animation read from Resources/anim/*.xml (scale, alpha, translate, set).</summary>
    internal sealed class XmlAnimation : Animation
    {
        public XmlAnimation(string name, XElement element)
        {
            Name = name;
            var durations = element.DescendantsAndSelf()
                .Select(e => (string)e.Attribute(XName.Get("duration", Android.Util.AttributeSet.AndroidNamespace)))
                .Where(d => d != null)
                .Select(d => long.TryParse(ResourceTable.Resolve(d, "Integer"), out var ms) ? ms : 0);
            Duration = durations.DefaultIfEmpty(0).Max();
        }

        public string Name { get; }
    }

    public static class AnimationUtils
    {
        public static Animation LoadAnimation(Context context, int id)
        {
            var name = ResourceTable.NameOf("Animation", id) ?? throw new Resources.NotFoundException($"Resource ID #0x{id:x}");
            var file = ResourceTable.FileOf("anim", name, "*.xml");
            if (file == null)
            {
                throw new Resources.NotFoundException($"Resource ID #0x{id:x} (anim/{name}): no file Resources/anim/{name}.xml");
            }

            return new XmlAnimation(name, XDocument.Load(file).Root);
        }
    }
}
