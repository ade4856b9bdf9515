// Stands in for MvvmCross's TextView text binding (MvvmCross.Platforms.Android.Binding.Target):
// `Text Source` shows the source value as the view's text.
using System;
using Android.Widget;
using MvvmCross.Binding.Bindings.Target;

namespace MvvmCross.Platforms.Android.Binding.Target
{
    public class MvxTextViewTextTargetBinding : MvxConvertingTargetBinding
    {
        public MvxTextViewTextTargetBinding(TextView target)
            : base(target)
        {
        }

        public static string BindingName => "Text";

        public override Type TargetType => typeof(string);

        protected override void SetValueImpl(object target, object value)
        {
            ((TextView)target).Text = (string)value;
        }
    }
}
