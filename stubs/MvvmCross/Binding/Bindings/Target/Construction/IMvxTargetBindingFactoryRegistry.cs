// Stands in for MvvmCross's target binding factory registry (MvvmCross.Binding.Bindings.Target.
// Construction): maps a view type and a binding name ("Text", "MoodData", ...) to the factory that
// builds the view end of a layout binding.
using System;

namespace MvvmCross.Binding.Bindings.Target.Construction
{
    public interface IMvxTargetBindingFactoryRegistry
    {
        void AddOrOverwrite(Type targetType, string targetName, Func<object, IMvxTargetBinding> factory);

        IMvxTargetBinding CreateBinding(object target, string targetName);
    }
}
