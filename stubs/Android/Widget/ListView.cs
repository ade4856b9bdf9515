// Stands in for Android.Widget.AdapterView, ListView, BaseAdapter and Android.Database's
// DataSetObserver: a list shows one child view per adapter item (every item, as nothing is
// scrolled) and raises ItemClick when an item is clicked.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Database;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Database
{
    public abstract class DataSetObserver : Java.Lang.Object
    {
        public virtual void OnChanged()
        {
        }
    }
}

namespace Android.Widget
{
    public interface IAdapter : IJavaObject
    {
        int Count { get; }

        long GetItemId(int position);

        View GetView(int position, View convertView, ViewGroup parent);

        void RegisterDataSetObserver(DataSetObserver observer);

        void UnregisterDataSetObserver(DataSetObserver observer);
    }

    public interface IListAdapter : IAdapter
    {
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        private readonly List<DataSetObserver> observers = new List<DataSetObserver>();

        protected BaseAdapter()
        {
        }

        public abstract int Count { get; }

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual void RegisterDataSetObserver(DataSetObserver observer)
        {
            observers.Add(observer);
        }

        public virtual void UnregisterDataSetObserver(DataSetObserver observer)
        {
            observers.Remove(observer);
        }

        public virtual void NotifyDataSetChanged()
        {
            foreach (var observer in observers.ToArray())
            {
                observer.OnChanged();
            }
        }

    }

    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected AdapterView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public bool PerformItemClick(View view, int position, long id)
        {
            if (ItemClick == null)
            {
                return false;
            }

            ItemClick(this, new ItemClickEventArgs(this, view, position, id));
            return true;
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }

            public View View { get; }

            public int Position { get; }

            public long Id { get; }
        }
    }

    public class ListView : AdapterView
    {
        private IListAdapter adapter;
        private readonly Observer observer;

        public ListView(Context context)
            : this(context, null)
        {
        }

        public ListView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            observer = new Observer(this);
        }

        protected ListView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            observer = new Observer(this);
        }

        public virtual IListAdapter Adapter
        {
            get => adapter;
            set
            {
                adapter?.UnregisterDataSetObserver(observer);
                adapter = value;
                adapter?.RegisterDataSetObserver(observer);
                // Row views are made at once here; Android's ListView only requests a layout and
                // makes rows when it is laid out, and then only the rows in sight.
                Populate();
            }
        }

        /// <summary>Clicks the item at <paramref name="position"/> (the device's touch on a list row).</summary>
        internal bool ClickItem(int position)
        {
            if (adapter == null || position < 0 || position >= adapter.Count)
            {
                return false;
            }

            return PerformItemClick(GetChildAt(position), position, adapter.GetItemId(position));
        }

        private void Populate()
        {
            var old = new List<View>();
            for (var i = 0; i < ChildCount; i++)
            {
                old.Add(GetChildAt(i));
            }

            RemoveAllViews();
            if (adapter == null)
            {
                return;
            }

            for (var i = 0; i < adapter.Count; i++)
            {
                // The convert view is whatever child stood at the same index before, of any kind;
                // Android's ListView hands back a scrapped view of the same item view type.
                var view = adapter.GetView(i, i < old.Count ? old[i] : null, this);
                if (view != null)
                {
                    if (view.ParentInternal is ViewGroup parent)
                    {
                        parent.RemoveView(view);
                    }

                    AddView(view);
                }
            }
        }

        private sealed class Observer : DataSetObserver
        {
            private readonly ListView list;

            public Observer(ListView list)
            {
                this.list = list;
            }

            public override void OnChanged() => list.Populate();

        }
    }

    public enum ToastLength
    {
        Long = 1,
    }

    public class Toast : Java.Lang.Object
    {
        private readonly string text;

        private Toast(string text)
        {
            this.text = text;
        }

        /// <summary>
        /// Context and duration are ignored; Show prints the text through the device instead of
        /// displaying it for a time.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast(text);
        }

        public void Show()
        {
            Android.App.AndroidDevice.PrintToast(text);
        }
    }
}
