// Stands in for MvvmCross's target binding factory registry (MvvmCross.Binding.Bindings.Target.
// Construction): the factory registered for the most derived type of the view wins; without one,
// a public writable property of that name is bound directly.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace MvvmCross.Binding.Bindings.Target.Construction
{
    public class MvxTargetBindingFactoryRegistry : IMvxTargetBindingFactoryRegistry
    {
        private readonly Dictionary<(Type, string), Func<object, IMvxTargetBinding>> factories = new Dictionary<(Type, string), Func<object, IMvxTargetBinding>>();

        public void AddOrOverwrite(Type targetType, string targetName, Func<object, IMvxTargetBinding> factory)
        {
            lock (factories)
            {
                factories[(targetType, targetName)] = factory;
            }
        }

        public IMvxTargetBinding CreateBinding(object target, string targetName)
        {
            if (target == null || string.IsNullOrEmpty(targetName))
            {
                return null;
            }

            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                Func<object, IMvxTargetBinding> factory;
                lock (factories)
                {
                    factories.TryGetValue((type, targetName), out factory);
                }

                if (factory != null)
                {
                    return factory(target);
                }
            }

            var property = target.GetType().GetProperty(targetName, BindingFlags.Public | BindingFlags.Instance);
            return property != null && property.CanWrite ? new MvxPropertyInfoTargetBinding(target, property) : null;
        }
    }
}
