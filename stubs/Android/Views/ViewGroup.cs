// Stands in for Android.Views.ViewGroup and its layout parameters: a view with children.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public interface IViewParent : IJavaObject
    {
    }

    public class ViewGroup : View, IViewParent
    {
        private readonly List<View> children = new List<View>();

        public ViewGroup(Context context)
            : base(context)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public int ChildCount => children.Count;

        public View GetChildAt(int index)
        {
            return index >= 0 && index < children.Count ? children[index] : null;
        }

        public int IndexOfChild(View child) => children.IndexOf(child);

        public void AddView(View child)
        {
            AddView(child, -1);
        }

        public void AddView(View child, int index)
        {
            AddView(child, index, child?.LayoutParameters ?? GenerateDefaultLayoutParams());
        }

        public void AddView(View child, LayoutParams @params)
        {
            AddView(child, -1, @params);
        }

        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            if (child == null)
            {
                throw new ArgumentNullException(nameof(child), "Cannot add a null child view to a ViewGroup");
            }

            if (child.ParentInternal != null)
            {
                throw new InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            }

            child.LayoutParameters = @params ?? GenerateDefaultLayoutParams();
            child.ParentInternal = this;
            // Here an index past the end appends the child, where Android throws
            // IndexOutOfBoundsException; a negative index appends in both.
            if (index < 0 || index > children.Count)
            {
                children.Add(child);
            }
            else
            {
                children.Insert(index, child);
            }

            if (AttachedWindow != null)
            {
                child.DispatchAttached(AttachedWindow);
            }
        }

        public void RemoveView(View view)
        {
            var index = children.IndexOf(view);
            if (index >= 0)
            {
                RemoveViewAt(index);
            }
        }

        public void RemoveViewAt(int index)
        {
            var child = children[index];
            children.RemoveAt(index);
            child.ParentInternal = null;
            if (child.AttachedWindow != null)
            {
                child.DispatchDetached();
            }
        }

        public void RemoveAllViews()
        {
            while (children.Count > 0)
            {
                RemoveViewAt(children.Count - 1);
            }
        }

        /// <summary>The layout parameters a child inflated into this group reads from its layout_* attributes.</summary>
        public virtual LayoutParams GenerateLayoutParams(IAttributeSet attrs)
        {
            // Gives margin parameters for every group here, while Android's base ViewGroup gives
            // plain LayoutParams, so margins are read only by subclasses that ask for them.
            var lp = new MarginLayoutParams(Context, attrs);
            return lp;
        }

        protected virtual LayoutParams GenerateDefaultLayoutParams()
        {
            return new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
        }

        internal override View FindViewTraversal(int id)
        {
            if (Id == id)
            {
                return this;
            }

            foreach (var child in children.ToArray())
            {
                var found = child.FindViewTraversal(id);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        internal override void DispatchAttached(Window window)
        {
            base.DispatchAttached(window);
            ForEachChild(child => child.DispatchAttached(window));
        }

        internal override void DispatchDetached()
        {
            base.DispatchDetached();
            ForEachChild(child => child.DispatchDetached());
        }

        internal override void DispatchWindowVisibilityChanged(ViewStates visibility)
        {
            base.DispatchWindowVisibilityChanged(visibility);
            ForEachChild(child => child.DispatchWindowVisibilityChanged(visibility));
        }

        internal override void DispatchWindowFocusChanged(bool hasFocus)
        {
            base.DispatchWindowFocusChanged(hasFocus);
            ForEachChild(child => child.DispatchWindowFocusChanged(hasFocus));
        }

        /// <summary>Runs <paramref name="action"/> on each child (a copy of the list, so it may add or remove children).</summary>
        private void ForEachChild(Action<View> action)
        {
            foreach (var child in children.ToArray())
            {
                action(child);
            }
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public LayoutParams(Context c, IAttributeSet attrs)
            {
                if (attrs is AttributeSet xml)
                {
                    // A missing layout_width or layout_height falls back to wrap_content here,
                    // where Android throws for a layout element that lacks either attribute.
                    Width = (int)Android.Content.Res.ResourceTable.ParseDimension(xml.Android("layout_width") ?? "wrap_content");
                    Height = (int)Android.Content.Res.ResourceTable.ParseDimension(xml.Android("layout_height") ?? "wrap_content");
                }
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height)
                : base(width, height)
            {
            }

            public MarginLayoutParams(Context c, IAttributeSet attrs)
                : base(c, attrs)
            {
                if (attrs is AttributeSet xml)
                {
                    (LeftMargin, TopMargin, RightMargin, BottomMargin) = Sides(xml, "layout_margin");
                }
            }

            public int LeftMargin { get; set; }

            public int TopMargin { get; set; }

            public int RightMargin { get; set; }

            public int BottomMargin { get; set; }
        }
    }
}
