// Stands in for Google.Android.Material.Tabs.TabLayout: a row of tabs, one per page of the
// ViewPager it is set up with (titled from the adapter); a tab shows its title or a custom view,
// and selecting a tab selects its page.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Google.Android.Material.Tabs
{
    /// <summary>
    /// Unlike the Material class, tabs here come only from the ViewPager's adapter. There is no
    /// NewTab or AddTab, and no tab selection listener, so selecting a tab only changes
    /// SelectedTabPosition and the pager's current item.
    /// </summary>
    public class TabLayout : HorizontalScrollView
    {
        private readonly List<Tab> tabs = new List<Tab>();
        private AndroidX.ViewPager.Widget.ViewPager viewPager;

        public TabLayout(Context context)
            : base(context)
        {
        }

        public TabLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public int SelectedTabPosition { get; private set; } = -1;

        public Tab GetTabAt(int index)
        {
            return index >= 0 && index < tabs.Count ? tabs[index] : null;
        }

        public void SetupWithViewPager(AndroidX.ViewPager.Widget.ViewPager viewPager)
        {
            if (this.viewPager != null)
            {
                this.viewPager.PageSelected -= OnPageSelected;
                this.viewPager.AdapterChanged -= OnAdapterChanged;
            }

            this.viewPager = viewPager;
            if (viewPager != null)
            {
                viewPager.PageSelected += OnPageSelected;
                viewPager.AdapterChanged += OnAdapterChanged;
            }

            PopulateFromPager();
        }

        internal void SelectTab(Tab tab)
        {
            SelectedTabPosition = tab.Position;
            if (viewPager != null && viewPager.CurrentItem != tab.Position)
            {
                viewPager.CurrentItem = tab.Position;
            }
        }

        private void OnPageSelected(object sender, AndroidX.ViewPager.Widget.ViewPager.PageSelectedEventArgs e)
        {
            SelectedTabPosition = e.Position;
        }

        private void OnAdapterChanged(object sender, EventArgs e)
        {
            PopulateFromPager();
        }

        private void PopulateFromPager()
        {
            tabs.Clear();
            RemoveAllViews();
            var adapter = viewPager?.Adapter;
            if (adapter == null)
            {
                SelectedTabPosition = -1;
                return;
            }

            for (var i = 0; i < adapter.Count; i++)
            {
                var tab = new Tab(this, i, adapter.GetPageTitle(i));
                tabs.Add(tab);
                AddView(tab.View);
            }

            SelectedTabPosition = adapter.Count > 0 ? viewPager.CurrentItem : -1;
        }

        public class Tab : Java.Lang.Object
        {
            private readonly TabLayout parent;

            internal Tab(TabLayout parent, int position, string text)
            {
                this.parent = parent;
                Position = position;
                Text = text;
                View = new LinearLayout(parent.Context);
                View.Click += (s, e) => Select();
                View.AddView(new TextView(parent.Context) { Text = text ?? string.Empty });
            }

            public int Position { get; }

            /// <summary>
            /// The text cannot be changed here, unlike the Material tab's SetText.
            /// </summary>
            public string Text { get; }

            public View CustomView { get; private set; }

            internal LinearLayout View { get; }

            public Tab SetCustomView(View view)
            {
                CustomView = view;
                View.RemoveAllViews();
                View.AddView(view ?? new TextView(parent.Context) { Text = Text ?? string.Empty });
                return this;
            }

            public void Select()
            {
                parent.SelectTab(this);
            }
        }
    }
}
