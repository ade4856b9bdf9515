// Stands in for AndroidX.ViewPager.Widget (ViewPager, PagerAdapter): pages are made by the adapter
// for the current item and OffscreenPageLimit pages on each side; changing the current item
// raises PageSelected.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.ViewPager.Widget
{
    /// <summary>
    /// Nothing here raises Changed, a subclass cannot raise it, and there is no
    /// NotifyDataSetChanged. Changed adapter data therefore never reaches the pager, unlike
    /// AndroidX, where NotifyDataSetChanged makes the pager refresh its pages.
    /// </summary>
    public abstract class PagerAdapter : Java.Lang.Object
    {
        internal event EventHandler Changed;

        protected PagerAdapter()
        {
        }

        protected PagerAdapter(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public abstract int Count { get; }

        public virtual void StartUpdate(ViewGroup container)
        {
        }

        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            throw new NotSupportedException("Required method instantiateItem was not overridden");
        }

        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            throw new NotSupportedException("Required method destroyItem was not overridden");
        }

        public virtual void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
        }

        public virtual void FinishUpdate(ViewGroup container)
        {
        }

        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            return null;
        }

        public string GetPageTitle(int position)
        {
            return GetPageTitleFormatted(position)?.ToString();
        }
    }

    public class ViewPager : ViewGroup
    {
        private readonly Dictionary<int, Java.Lang.Object> items = new Dictionary<int, Java.Lang.Object>();
        /// <summary>
        /// Nothing adds to this list, so page selection reaches callers only through PageSelected;
        /// AndroidX adds listeners through AddOnPageChangeListener.
        /// </summary>
        private readonly List<IOnPageChangeListener> listeners = new List<IOnPageChangeListener>();
        private PagerAdapter adapter;
        private int currentItem;
        private int offscreenPageLimit = 1;

        public ViewPager(Context context)
            : base(context)
        {
        }

        public ViewPager(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public event EventHandler<PageSelectedEventArgs> PageSelected;

        internal event EventHandler AdapterChanged;

        public int OffscreenPageLimit
        {
            get => offscreenPageLimit;
            set
            {
                offscreenPageLimit = Math.Max(1, value);
                Populate();
            }
        }

        public PagerAdapter Adapter
        {
            get => adapter;
            set
            {
                if (adapter != null)
                {
                    adapter.Changed -= OnAdapterChanged;
                    adapter.StartUpdate(this);
                    foreach (var item in items.ToList())
                    {
                        adapter.DestroyItem(this, item.Key, item.Value);
                    }

                    adapter.FinishUpdate(this);
                    items.Clear();
                }

                adapter = value;
                currentItem = 0;
                if (adapter != null)
                {
                    adapter.Changed += OnAdapterChanged;
                }

                Populate();
                AdapterChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public int CurrentItem
        {
            get => currentItem;
            set => SetCurrentItem(value);
        }

        private void SetCurrentItem(int item)
        {
            if (adapter == null || adapter.Count <= 0)
            {
                return;
            }

            item = Math.Clamp(item, 0, adapter.Count - 1);
            if (item == currentItem && items.Count > 0)
            {
                return;
            }

            currentItem = item;
            Populate();
            foreach (var listener in listeners.ToArray())
            {
                listener.OnPageSelected(item);
            }

            PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
        }

        private void OnAdapterChanged(object sender, EventArgs e)
        {
            Populate();
            AdapterChanged?.Invoke(this, EventArgs.Empty);
        }

        private void Populate()
        {
            if (adapter == null)
            {
                return;
            }

            // A count that differs from the one last seen is taken as it is, whereas AndroidX
            // throws an IllegalStateException when the contents change without
            // NotifyDataSetChanged.
            var count = adapter.Count;
            var from = Math.Max(0, currentItem - offscreenPageLimit);
            var to = Math.Min(count - 1, currentItem + offscreenPageLimit);
            adapter.StartUpdate(this);
            foreach (var item in items.Where(i => i.Key < from || i.Key > to).ToList())
            {
                adapter.DestroyItem(this, item.Key, item.Value);
                items.Remove(item.Key);
            }

            for (var position = from; position <= to; position++)
            {
                if (!items.ContainsKey(position))
                {
                    items[position] = adapter.InstantiateItem(this, position);
                }
            }

            if (items.TryGetValue(currentItem, out var primary))
            {
                adapter.SetPrimaryItem(this, currentItem, primary);
            }

            adapter.FinishUpdate(this);
        }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; }
        }

        public interface IOnPageChangeListener : IJavaObject
        {
            void OnPageSelected(int position);
        }
    }
}
