// Stands in for MvvmCross's fluent binding set (MvvmCross.Binding.BindingContext); the app only
// names it as the return type of CreateBindingSet, which returns null.
namespace MvvmCross.Binding.BindingContext
{
    public class MvxFluentBindingDescriptionSet<TOwningTarget, TSource>
    {
    }
}
