// Stands in for MvvmCross's binding modes (MvvmCross.Binding): which way a layout binding carries
// values between the view model and the view.
namespace MvvmCross.Binding
{
    public enum MvxBindingMode
    {
        Default,
        TwoWay,
        OneWay,
        OneTime,
        OneWayToSource
    }
}
