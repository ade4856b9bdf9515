/*
 * MvvmCross target bindings that copy bound view-model values onto a MicrophoneButton's Volume and
 * IsMicBtnLocked properties; the binding calls SetValueImpl with each new value.
 */
using System.Reflection;
using MvvmCross.Binding.Bindings.Target;

namespace PriteBex.Droid.Controls
{
#pragma warning disable S101
    public class MicrophoneVolumeTargetBinding : MvxPropertyInfoTargetBinding<MicrophoneButton>
#pragma warning restore S101
    {
        public MicrophoneVolumeTargetBinding(object target, PropertyInfo targetPropertyInfo)
            : base(target, targetPropertyInfo)
        {
        }

        protected override void SetValueImpl(object target, object value)
        {
            // A target that is not a MicrophoneButton is ignored rather than throwing.
            if (!(target is MicrophoneButton control))
            {
                return;
            }

            // Unboxed as int, so the source must supply an int; null or another boxed numeric type
            // throws on this cast.
            control.Volume = (int)value;
        }
    }

#pragma warning disable S101
    public class MicrophoneIsLockedTargetBinding : MvxPropertyInfoTargetBinding<MicrophoneButton>
#pragma warning restore S101
    {
        public MicrophoneIsLockedTargetBinding(object target, PropertyInfo targetPropertyInfo)
            : base(target, targetPropertyInfo)
        {
        }

        protected override void SetValueImpl(object target, object value)
        {
            if (!(target is MicrophoneButton control))
            {
                return;
            }

            // Null is read as unlocked.
            control.IsMicBtnLocked = value != null && (bool)value;
        }
    }
}
