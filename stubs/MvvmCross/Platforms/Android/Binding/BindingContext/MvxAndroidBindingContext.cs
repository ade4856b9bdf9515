// Stands in for MvvmCross's Android binding context (MvvmCross.Platforms.Android.Binding.
// BindingContext): inflates a layout with the holder's inflater and binds every view that carries
// `local:MvxBind` (namespace http://schemas.android.com/apk/res-auto) against the data context.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Bindings;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Logging;
using Microsoft.Extensions.Logging;

namespace MvvmCross.Platforms.Android.Binding.BindingContext
{
    public class MvxAndroidBindingContext : MvxBindingContext, IMvxAndroidBindingContext
    {
        public const string AndroidBindingNamespace = "http://schemas.android.com/apk/res-auto";

        // The views inflated so far by each BindingInflate running on this thread; an inflation
        // started inside another one (an item template) collects into its own list.
        [ThreadStatic]
        private static Stack<List<(View, IAttributeSet)>> inflating;

        private readonly Context droidContext;

        public MvxAndroidBindingContext(Context droidContext, IMvxLayoutInflaterHolder layoutInflaterHolder, object source = null)
            : base(source)
        {
            this.droidContext = droidContext;
            LayoutInflaterHolder = layoutInflaterHolder;
        }

        public IMvxLayoutInflaterHolder LayoutInflaterHolder { get; set; }

        public View BindingInflate(int resourceId, ViewGroup viewGroup)
        {
            return BindingInflate(resourceId, viewGroup, viewGroup != null);
        }

        /// <summary>
        /// The inflater reports each view it builds from the XML; once the layout is complete, the
        /// reported views are bound in document order.
        /// </summary>
        public View BindingInflate(int resourceId, ViewGroup viewGroup, bool attachToRoot)
        {
            var inflater = LayoutInflaterHolder?.LayoutInflater ?? LayoutInflater.From(droidContext);
            var collected = new List<(View, IAttributeSet)>();
            if (inflating == null)
            {
                inflating = new Stack<List<(View, IAttributeSet)>>();
                LayoutInflater.ViewInflated += OnViewInflated;
            }

            inflating.Push(collected);
            View view;
            try
            {
                view = inflater.Inflate(resourceId, viewGroup, attachToRoot);
            }
            finally
            {
                inflating.Pop();
                if (inflating.Count == 0)
                {
                    LayoutInflater.ViewInflated -= OnViewInflated;
                    inflating = null;
                }
            }

            foreach (var (inflatedView, attributes) in collected)
            {
                var bindText = attributes?.GetAttributeValue(AndroidBindingNamespace, "MvxBind");
                if (!string.IsNullOrWhiteSpace(bindText))
                {
                    Bind(inflatedView, bindText);
                }
            }

            return view;
        }

        /// <summary>
        /// Each "Target Source" clause gets the target binding its registered factory builds; a
        /// clause no factory knows is logged and skipped.
        /// </summary>
        private void Bind(View view, string bindText)
        {
            var registry = Mvx.IoCProvider.Resolve<IMvxTargetBindingFactoryRegistry>();
            foreach (var description in MvxBindingDescription.Parse(bindText))
            {
                var targetBinding = registry.CreateBinding(view, description.TargetName);
                if (targetBinding == null)
                {
                    MvxLogHost.Default?.LogWarning("MvxBind: no target binding {Target} on {View}", description.TargetName, view.GetType().Name);
                    continue;
                }

                var binding = new MvxFullBinding(targetBinding, description.SourcePath, description.Mode);
                RegisterBinding(view, binding);
                binding.DataContext = DataContext;
            }
        }

        private static void OnViewInflated(View view, IAttributeSet attributes)
        {
            // Only inflations on a thread that is binding are collected.
            if (inflating != null && inflating.Count > 0)
            {
                inflating.Peek().Add((view, attributes));
            }
        }
    }
}
