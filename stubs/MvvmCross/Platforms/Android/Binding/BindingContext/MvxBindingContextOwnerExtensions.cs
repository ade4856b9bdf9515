// Stands in for MvvmCross's binding inflation helper (MvvmCross.Platforms.Android.Binding.
// BindingContext): an owner (activity, fragment) inflates through its Android binding context.
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Exceptions;

namespace MvvmCross.Platforms.Android.Binding.BindingContext
{
    public static class MvxBindingContextOwnerExtensions
    {
        public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup)
        {
            var context = owner.BindingContext as IMvxAndroidBindingContext
                ?? throw new MvxException($"BindingInflate on {owner} needs an Android binding context; it has {owner.BindingContext?.GetType().Name ?? "none"}");
            return context.BindingInflate(resourceId, viewGroup);
        }
    }
}
