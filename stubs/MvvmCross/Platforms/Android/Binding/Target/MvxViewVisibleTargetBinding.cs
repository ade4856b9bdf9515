// Stands in for MvvmCross's view visibility binding (MvvmCross.Platforms.Android.Binding.Target):
// `Visibility Source` with a bool source shows the view (Visible) or removes it (Gone); a
// ViewStates source is taken as it is.
using System;
using Android.Views;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Binding.ExtensionMethods;

namespace MvvmCross.Platforms.Android.Binding.Target
{
    public class MvxViewVisibleTargetBinding : MvxConvertingTargetBinding
    {
        public MvxViewVisibleTargetBinding(View target)
            : base(target)
        {
        }

        public override Type TargetType => typeof(object);

        protected override void SetValueImpl(object target, object value)
        {
            ((View)target).Visibility = value is ViewStates state
                ? state
                : (bool)typeof(bool).MakeSafeValue(value) ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
