// Stands in for MvvmCross's property target bindings (MvvmCross.Binding.Bindings.Target): a binding
// to one property of a view, found by name; the app derives its custom bindings from it.
using System.Reflection;

namespace MvvmCross.Binding.Bindings.Target
{
    public class MvxPropertyInfoTargetBinding : MvxConvertingTargetBinding
    {
        public MvxPropertyInfoTargetBinding(object target, PropertyInfo targetPropertyInfo)
            : base(target)
        {
            TargetPropertyInfo = targetPropertyInfo;
        }

        protected PropertyInfo TargetPropertyInfo { get; }

        public override System.Type TargetType => TargetPropertyInfo.PropertyType;

        protected override void SetValueImpl(object target, object value)
        {
            TargetPropertyInfo.SetValue(target, value);
        }
    }

    public class MvxPropertyInfoTargetBinding<TView> : MvxPropertyInfoTargetBinding
        where TView : class
    {
        protected MvxPropertyInfoTargetBinding(object target, PropertyInfo targetPropertyInfo)
            : base(target, targetPropertyInfo)
        {
        }
    }
}
