// Stands in for MvvmCross's list adapter contract (MvvmCross.Platforms.Android.Binding.Views): an
// adapter over a bound item source that hands out the items themselves.
using System.Collections;
using Android.Widget;

namespace MvvmCross.Platforms.Android.Binding.Views
{
    public interface IMvxAdapter : IListAdapter
    {
        IEnumerable ItemsSource { get; set; }

        object GetRawItem(int position);
    }
}
