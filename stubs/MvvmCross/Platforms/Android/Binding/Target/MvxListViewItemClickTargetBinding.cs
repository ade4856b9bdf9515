// Stands in for MvvmCross's list item click binding (MvvmCross.Platforms.Android.Binding.Target):
// `ItemClick Command` runs the bound command with the clicked item.
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.Views;

namespace MvvmCross.Platforms.Android.Binding.Target
{
    public class MvxListViewItemClickTargetBinding : MvxCommandTargetBinding
    {
        public MvxListViewItemClickTargetBinding(MvxListView listView)
            : base(listView)
        {
            listView.ItemClick += ListViewOnItemClick;
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing && Target is MvxListView listView)
            {
                listView.ItemClick -= ListViewOnItemClick;
            }

            base.Dispose(isDisposing);
        }

        private void ListViewOnItemClick(object sender, AdapterView.ItemClickEventArgs args)
        {
            ExecuteCommand(((MvxListView)sender).Adapter?.GetRawItem(args.Position));
        }
    }
}
