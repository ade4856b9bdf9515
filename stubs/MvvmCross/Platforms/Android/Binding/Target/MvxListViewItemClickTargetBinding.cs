// Stands in for MvvmCross's list item click binding (MvvmCross.Platforms.Android.Binding.Target):
// `ItemClick Command` runs the bound command with the clicked item.
using System;
using System.Windows.Input;
using Android.Widget;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Platforms.Android.Binding.Views;

namespace MvvmCross.Platforms.Android.Binding.Target
{
    public class MvxListViewItemClickTargetBinding : MvxConvertingTargetBinding
    {
        private ICommand command;

        public MvxListViewItemClickTargetBinding(MvxListView listView)
            : base(listView)
        {
            listView.ItemClick += ListViewOnItemClick;
        }

        public override Type TargetType => typeof(ICommand);

        protected override void SetValueImpl(object target, object value)
        {
            command = value as ICommand;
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
            var item = ((MvxListView)sender).Adapter?.GetRawItem(args.Position);
            if (command != null && command.CanExecute(item))
            {
                command.Execute(item);
            }
        }
    }
}
