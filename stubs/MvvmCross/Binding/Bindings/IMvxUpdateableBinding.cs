// Stands in for MvvmCross's updateable binding (MvvmCross.Binding.Bindings): a binding that can be
// pointed at a new data context.
using System;

namespace MvvmCross.Binding.Bindings
{
    public interface IMvxUpdateableBinding : IDisposable
    {
        object DataContext { get; set; }
    }
}
