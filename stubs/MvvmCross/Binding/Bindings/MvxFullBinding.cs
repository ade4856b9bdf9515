// Stands in for MvvmCross's full binding (MvvmCross.Binding.Bindings): follows a dotted source path
// from the data context through INotifyPropertyChanged, sets the target on the first value and on
// every change, and for two-way targets writes the view's changes back to the source property.
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Binding.ExtensionMethods;
using MvvmCross.Logging;
using Microsoft.Extensions.Logging;

namespace MvvmCross.Binding.Bindings
{
    public class MvxFullBinding : IMvxUpdateableBinding
    {
        private readonly IMvxTargetBinding targetBinding;
        private readonly string[] path;
        private readonly MvxBindingMode mode;
        private readonly List<(INotifyPropertyChanged Source, PropertyChangedEventHandler Handler)> subscriptions = new List<(INotifyPropertyChanged, PropertyChangedEventHandler)>();
        private object dataContext;
        private bool isUpdatingTarget;

        public MvxFullBinding(IMvxTargetBinding targetBinding, string sourcePath, MvxBindingMode mode)
        {
            this.targetBinding = targetBinding;
            // Steps are split only on dots, so an indexer step such as Items[0], which MvvmCross
            // source paths accept, is looked up here as a property with that whole name and gives
            // null.
            this.path = string.IsNullOrEmpty(sourcePath) || sourcePath == "." ? new string[0] : sourcePath.Split('.');
            this.mode = mode == MvxBindingMode.Default ? targetBinding.DefaultMode : mode;

            if (this.mode == MvxBindingMode.TwoWay || this.mode == MvxBindingMode.OneWayToSource)
            {
                targetBinding.SubscribeToEvents();
                targetBinding.ValueChanged += TargetOnValueChanged;
            }
        }

        public object DataContext
        {
            get => dataContext;
            set
            {
                dataContext = value;
                Refresh();
            }
        }

        public void Dispose()
        {
            Unsubscribe();
            targetBinding.ValueChanged -= TargetOnValueChanged;
            targetBinding.Dispose();
        }

        /// <summary>
        /// Walks the path again from the data context, listening on every object along it, and
        /// gives the value at its end to the target. A missing step gives null.
        /// </summary>
        private void Refresh()
        {
            Unsubscribe();

            var current = dataContext;
            for (var i = 0; i < path.Length && current != null; i++)
            {
                if (mode != MvxBindingMode.OneTime && current is INotifyPropertyChanged notifying)
                {
                    var name = path[i];
                    PropertyChangedEventHandler handler = (sender, args) =>
                    {
                        if (string.IsNullOrEmpty(args.PropertyName) || args.PropertyName == name)
                        {
                            Refresh();
                        }
                    };
                    // The handler is held strongly until the next Refresh or Dispose removes it,
                    // whereas MvvmCross subscribes to source objects weakly.
                    notifying.PropertyChanged += handler;
                    subscriptions.Add((notifying, handler));
                }

                current = GetProperty(current, path[i])?.GetValue(current);
            }

            if (mode == MvxBindingMode.OneWayToSource)
            {
                return;
            }

            isUpdatingTarget = true;
            try
            {
                // The value goes to the target without the value converter or fallback value that
                // MvvmCross would apply here.
                targetBinding.SetValue(current);
            }
            finally
            {
                isUpdatingTarget = false;
            }
        }

        private void TargetOnValueChanged(object sender, MvxTargetChangedEventArgs args)
        {
            if (isUpdatingTarget || path.Length == 0)
            {
                return;
            }

            var owner = dataContext;
            for (var i = 0; i < path.Length - 1 && owner != null; i++)
            {
                owner = GetProperty(owner, path[i])?.GetValue(owner);
            }

            var property = owner == null ? null : GetProperty(owner, path[path.Length - 1]);
            if (property == null || !property.CanWrite)
            {
                MvxLogHost.Default?.LogWarning("MvxBind: cannot write back to source path {Path}", string.Join(".", path));
                return;
            }

            property.SetValue(owner, property.PropertyType.MakeSafeValue(args.Value));
        }

        private void Unsubscribe()
        {
            foreach (var (source, handler) in subscriptions)
            {
                source.PropertyChanged -= handler;
            }

            subscriptions.Clear();
        }

        private static PropertyInfo GetProperty(object source, string name)
        {
            // The most derived declaration wins, so a property hidden with `new` is not ambiguous.
            PropertyInfo property = null;
            for (var type = source.GetType(); type != null && property == null; type = type.BaseType)
            {
                property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            }

            if (property == null)
            {
                MvxLogHost.Default?.LogWarning("MvxBind: {Type} has no property {Name}", source.GetType().Name, name);
            }

            return property;
        }
    }
}
