// Stands in for MvvmCross's binding context (MvvmCross.Binding.BindingContext): a new data context
// is handed to every binding made against it.
using System.Collections.Generic;
using MvvmCross.Binding.Bindings;

namespace MvvmCross.Binding.BindingContext
{
    /// <summary>
    /// The target passed to RegisterBinding is ignored here, whereas MvvmCross keeps it so that one
    /// target's bindings can be cleared alone.
    /// </summary>
    public class MvxBindingContext : IMvxBindingContext
    {
        private readonly List<IMvxUpdateableBinding> bindings = new List<IMvxUpdateableBinding>();
        private object dataContext;

        public MvxBindingContext(object dataContext = null)
        {
            this.dataContext = dataContext;
        }

        public object DataContext
        {
            get => dataContext;
            set
            {
                if (ReferenceEquals(dataContext, value))
                {
                    return;
                }

                dataContext = value;
                foreach (var binding in bindings.ToArray())
                {
                    binding.DataContext = value;
                }
            }
        }

        public void RegisterBinding(object target, IMvxUpdateableBinding binding)
        {
            bindings.Add(binding);
        }

        public void ClearAllBindings()
        {
            foreach (var binding in bindings.ToArray())
            {
                binding.Dispose();
            }

            bindings.Clear();
        }
    }
}
