// Stands in for MvvmCross's converting target binding (MvvmCross.Binding.Bindings.Target): converts
// the source value to the target's type and sets it on the main thread.
using System;
using MvvmCross.Base;
using MvvmCross.Binding.ExtensionMethods;
using MvvmCross.Logging;
using Microsoft.Extensions.Logging;

namespace MvvmCross.Binding.Bindings.Target
{
    public abstract class MvxConvertingTargetBinding : IMvxTargetBinding
    {
        protected MvxConvertingTargetBinding(object target)
        {
            Target = target;
        }

        protected object Target { get; private set; }

        public abstract Type TargetType { get; }

        public virtual MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        public event EventHandler<MvxTargetChangedEventArgs> ValueChanged;

        /// <summary>
        /// Views may only be touched on the main thread, so a value coming from another thread is
        /// posted there.
        /// </summary>
        public void SetValue(object value)
        {
            var target = Target;
            if (target == null)
            {
                return;
            }

            var safeValue = TargetType.MakeSafeValue(value);
            if (Mvx.IoCProvider.TryResolve<IMvxMainThreadAsyncDispatcher>(out var dispatcher) && !dispatcher.IsOnMainThread)
            {
                dispatcher.ExecuteOnMainThreadAsync(() => SetValueSafe(target, safeValue));
                return;
            }

            SetValueSafe(target, safeValue);
        }

        public virtual void SubscribeToEvents()
        {
        }

        protected abstract void SetValueImpl(object target, object value);

        protected void FireValueChanged(object newValue)
        {
            ValueChanged?.Invoke(this, new MvxTargetChangedEventArgs(newValue));
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                Target = null;
            }
        }

        // A failing target is logged like MvvmCross logs binding errors; the other bindings go on.
        private void SetValueSafe(object target, object value)
        {
            try
            {
                SetValueImpl(target, value);
            }
            catch (Exception exception)
            {
                MvxLogHost.Default?.LogError(exception, "MvxBind: setting {Value} on {Target} failed", value, target);
            }
        }
    }
}
