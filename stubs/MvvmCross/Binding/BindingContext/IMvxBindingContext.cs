// Stands in for MvvmCross's binding context (MvvmCross.Binding.BindingContext): the data context a
// view's layout bindings read from, and the bindings made against it.
using MvvmCross.Binding.Bindings;

namespace MvvmCross.Binding.BindingContext
{
    public interface IMvxBindingContext
    {
        object DataContext { get; set; }

        void ClearAllBindings();
    }

    public interface IMvxBindingContextOwner
    {
        IMvxBindingContext BindingContext { get; set; }
    }
}
