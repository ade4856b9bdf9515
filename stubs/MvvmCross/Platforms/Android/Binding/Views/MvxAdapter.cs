// Stands in for MvvmCross's list adapter (MvvmCross.Platforms.Android.Binding.Views): one view per
// item of ItemsSource, inflated from the item template and bound to the item; a changing
// collection refreshes the list.
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace MvvmCross.Platforms.Android.Binding.Views
{
    public class MvxAdapter : BaseAdapter, IMvxAdapter
    {
        // The binding context of each item view, so a recycled view is bound to its new item.
        private static readonly ConditionalWeakTable<View, MvxAndroidBindingContext> itemContexts = new ConditionalWeakTable<View, MvxAndroidBindingContext>();

        private readonly Context context;
        private IEnumerable itemsSource;

        public MvxAdapter(Context context)
        {
            this.context = context;
        }

        public int ItemTemplateId { get; set; }

        public IEnumerable ItemsSource
        {
            get => itemsSource;
            set
            {
                if (ReferenceEquals(itemsSource, value))
                {
                    return;
                }

                if (itemsSource is INotifyCollectionChanged oldCollection)
                {
                    oldCollection.CollectionChanged -= ItemsSourceOnCollectionChanged;
                }

                itemsSource = value;
                if (itemsSource is INotifyCollectionChanged newCollection)
                {
                    newCollection.CollectionChanged += ItemsSourceOnCollectionChanged;
                }

                NotifyDataSetChanged();
            }
        }

        public override int Count => itemsSource?.Cast<object>().Count() ?? 0;

        public object GetRawItem(int position)
        {
            return itemsSource?.Cast<object>().ElementAtOrDefault(position);
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = GetRawItem(position);
            if (convertView != null && itemContexts.TryGetValue(convertView, out var recycledContext))
            {
                recycledContext.DataContext = item;
                return convertView;
            }

            var itemContext = new MvxAndroidBindingContext(context, new MvxSimpleLayoutInflaterHolder(LayoutInflater.From(context)), item);
            // An ItemTemplateId of 0 goes straight to the inflater here. MvvmCross's adapter
            // instead shows the item's ToString in Android's simple list item layout when no
            // template is set.
            var view = itemContext.BindingInflate(ItemTemplateId, parent, false);
            itemContexts.Add(view, itemContext);
            return view;
        }

        private void ItemsSourceOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            NotifyDataSetChanged();
        }
    }
}
