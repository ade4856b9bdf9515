// Stands in for MvvmCross's registry helpers (MvvmCross.Binding.Bindings.Target.Construction) that
// Setup.FillTargetFactories calls: a property binding class for a view property, and a custom
// binding built by a function of the view.
using System;
using System.Reflection;

namespace MvvmCross.Binding.Bindings.Target.Construction
{
    public static class MvxTargetBindingFactoryRegistryExtensions
    {
        /// <summary>
        /// The binding class is built with (object target, PropertyInfo targetPropertyInfo) for
        /// the named property of the view; a view without that property gets no binding.
        /// </summary>
        public static void RegisterPropertyInfoBindingFactory(this IMvxTargetBindingFactoryRegistry registry, Type bindingType, Type targetType, string targetName)
        {
            registry.AddOrOverwrite(targetType, targetName, target =>
            {
                var property = target.GetType().GetProperty(targetName, BindingFlags.Public | BindingFlags.Instance);
                return property == null ? null : (IMvxTargetBinding)Activator.CreateInstance(bindingType, target, property);
            });
        }

        public static void RegisterCustomBindingFactory<TView>(this IMvxTargetBindingFactoryRegistry registry, string customName, Func<TView, IMvxTargetBinding> creator)
            where TView : class
        {
            registry.AddOrOverwrite(typeof(TView), customName, target => creator((TView)target));
        }
    }
}
