// Stands in for MvvmCross's bindable list (MvvmCross.Platforms.Android.Binding.Views): a ListView
// whose items come from the bound ItemsSource and are shown with the layout named by
// `local:MvxItemTemplate="@layout/x"`.
using System.Collections;
using Android.Content;
using Android.Util;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace MvvmCross.Platforms.Android.Binding.Views
{
    public class MvxListView : ListView
    {
        public MvxListView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Adapter = new MvxAdapter(context) { ItemTemplateId = ReadItemTemplateId(context, attrs) };
        }

        public new IMvxAdapter Adapter
        {
            get => base.Adapter as IMvxAdapter;
            set
            {
                var itemsSource = Adapter?.ItemsSource;
                if (value != null && value.ItemsSource == null)
                {
                    value.ItemsSource = itemsSource;
                }

                base.Adapter = value;
            }
        }

        public IEnumerable ItemsSource
        {
            get => Adapter?.ItemsSource;
            set => Adapter.ItemsSource = value;
        }

        /// <summary>
        /// "@layout/x" is looked up as the layout resource x of the app; 0 when there is none.
        /// </summary>
        private static int ReadItemTemplateId(Context context, IAttributeSet attrs)
        {
            var template = attrs?.GetAttributeValue(MvxAndroidBindingContext.AndroidBindingNamespace, "MvxItemTemplate");
            if (string.IsNullOrEmpty(template))
            {
                return 0;
            }

            var name = template.Substring(template.IndexOf('/') + 1);
            return context.Resources.GetIdentifier(name, "layout", context.PackageName);
        }
    }
}
