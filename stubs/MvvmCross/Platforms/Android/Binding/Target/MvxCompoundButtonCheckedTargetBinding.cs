// Stands in for MvvmCross's checked binding (MvvmCross.Platforms.Android.Binding.Target):
// `Checked Source` is two-way; the user's toggle writes the source property.
using System;
using Android.Widget;
using MvvmCross.Binding;
using MvvmCross.Binding.Bindings.Target;

namespace MvvmCross.Platforms.Android.Binding.Target
{
    public class MvxCompoundButtonCheckedTargetBinding : MvxConvertingTargetBinding
    {
        private bool isSubscribed;

        public MvxCompoundButtonCheckedTargetBinding(CompoundButton target)
            : base(target)
        {
        }

        public override Type TargetType => typeof(bool);

        public override MvxBindingMode DefaultMode => MvxBindingMode.TwoWay;

        public override void SubscribeToEvents()
        {
            if (Target is CompoundButton button && !isSubscribed)
            {
                button.CheckedChange += ButtonOnCheckedChange;
                isSubscribed = true;
            }
        }

        protected override void SetValueImpl(object target, object value)
        {
            var button = (CompoundButton)target;
            if (button.Checked != (bool)value)
            {
                button.Checked = (bool)value;
            }
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing && isSubscribed && Target is CompoundButton button)
            {
                button.CheckedChange -= ButtonOnCheckedChange;
                isSubscribed = false;
            }

            base.Dispose(isDisposing);
        }

        private void ButtonOnCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs args)
        {
            FireValueChanged(args.IsChecked);
        }
    }
}
