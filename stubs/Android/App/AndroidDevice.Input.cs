// Stands in for the phone's screen and touch input: what the user sees (the top activity, its
// action bar, menu and view tree, the open dialogs) and the touches the host passes on. Every
// method here runs on the main looper.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.Content.Res;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public static partial class AndroidDevice
    {
        /// <summary>The screen as text: the current activity, its action bar and menu, open dialogs and view trees.</summary>
        public static string Screen()
        {
            var text = new StringBuilder();
            var activity = TopActivity;
            if (activity == null)
            {
                text.AppendLine("activity: (none)");
            }
            else
            {
                text.AppendLine($"activity: {activity.GetType().FullName} ({activity.State.ToString().ToLowerInvariant()})");
                if (Activities.Count > 1)
                {
                    text.AppendLine("stack: " + string.Join(" < ", Activities.Select(a => a.GetType().Name)));
                }

                var flags = activity.Window.Flags;
                text.AppendLine($"window: flags={flags} status-bar={activity.Window.StatusBarColor}");
                var actionBar = (activity as AndroidX.AppCompat.App.AppCompatActivity)?.SupportActionBar;
                if (actionBar != null)
                {
                    var options = actionBar.DisplayOptions;
                    text.AppendLine($"action bar: title=\"{actionBar.Title}\"{((options & AndroidX.AppCompat.App.ActionBar.DisplayHomeAsUp) != 0 ? " up" : string.Empty)}{((options & AndroidX.AppCompat.App.ActionBar.DisplayShowCustom) != 0 ? " custom" : string.Empty)}{(actionBar.Background is Android.Graphics.Drawables.ColorDrawable background ? $" background={background.Color}" : string.Empty)}");
                    if (actionBar.CustomView != null && (options & AndroidX.AppCompat.App.ActionBar.DisplayShowCustom) != 0)
                    {
                        PrintTree(text, actionBar.CustomView, 1);
                    }
                }

                if (activity.OptionsMenu != null)
                {
                    text.AppendLine("menu:");
                    foreach (var item in activity.OptionsMenu.Items)
                    {
                        var icon = item.IconRes != 0 ? $" icon={ResourceTable.NameOf("Drawable", item.IconRes)}" : string.Empty;
                        text.AppendLine($"  item {item.ItemId} \"{item.Title}\"{icon}{(item.ShowAsAction.HasFlag(ShowAsAction.Always) ? " (action)" : string.Empty)}");
                    }
                }

                text.AppendLine("views:");
                PrintTree(text, activity.Window.DecorView, 1);
            }

            foreach (var dialog in Dialogs)
            {
                text.AppendLine($"dialog: {dialog}");
                PrintTree(text, dialog.Window.DecorView, 1);
            }

            return text.ToString();
        }

        /// <summary>Taps the first visible view with that id in the top dialog, or else in the activity (an overlay on top takes every tap).</summary>
        public static string Tap(string idName)
        {
            var dialog = TopDialog;
            if (dialog == null)
            {
                var activity = TopActivity;
                if (activity == null)
                {
                    return "no activity";
                }

                var decor = activity.Window.DecorView;
                var top = Enumerable.Range(0, decor.ChildCount).Select(decor.GetChildAt).LastOrDefault(v => v.Visibility == ViewStates.Visible);
                // Android picks the touched view by its position on screen. Here any visible child
                // of the decor view above the first one takes the tap, whatever id was asked for.
                if (top != null && decor.IndexOfChild(top) > 0)
                {
                    Touch(top);
                    return null;
                }
            }

            var view = FindVisible(idName, out var error);
            if (view == null)
            {
                return error;
            }

            Touch(view);
            return null;
        }

        /// <summary>Selects options menu item <paramref name="itemId"/> of the top activity ("home" is the Up button).</summary>
        public static string SelectMenuItem(string itemId)
        {
            var activity = TopActivity;
            if (activity == null)
            {
                return "no activity";
            }

            if (TopDialog != null)
            {
                return $"the dialog {TopDialog} covers the menu";
            }

            int id;
            if (string.Equals(itemId, "home", StringComparison.OrdinalIgnoreCase))
            {
                id = Android.Resource.Id.Home;
            }
            else if (!int.TryParse(itemId, out id))
            {
                return $"not a menu item id: {itemId}";
            }

            IMenuItem item = activity.OptionsMenu?.FindItem(id);
            if (item == null && id == Android.Resource.Id.Home && activity is AndroidX.AppCompat.App.AppCompatActivity compat
                && (compat.SupportActionBar.DisplayOptions & AndroidX.AppCompat.App.ActionBar.DisplayHomeAsUp) != 0)
            {
                item = new Android.Views.MenuItem(id, 0, "Navigate up");
            }

            if (item == null)
            {
                return $"no menu item {itemId} in {activity.GetType().Name}";
            }

            activity.OnOptionsItemSelected(item);
            return null;
        }

        /// <summary>Presses the positive, negative or neutral button of the top dialog.</summary>
        public static string PressDialogButton(string which)
        {
            if (!(TopDialog is AndroidX.AppCompat.App.AlertDialog dialog))
            {
                return TopDialog == null ? "no dialog" : $"the dialog {TopDialog} has no buttons";
            }

            int type;
            switch (which?.ToLowerInvariant())
            {
                case "positive": type = -1; break;
                case "negative": type = -2; break;
                case "neutral": type = -3; break;
                default: return $"no such button: {which} (positive, negative or neutral)";
            }

            var button = dialog.GetButton(type);
            if (button == null || !button.IsShown)
            {
                return $"the dialog has no {which} button";
            }

            Touch(button);
            return null;
        }

        /// <summary>Clicks item <paramref name="position"/> of a list (or selects that tab / page).</summary>
        public static string ClickListItem(string idName, int position)
        {
            var view = FindVisible(idName, out var error);
            switch (view)
            {
                case null:
                    return error;
                case ListView list:
                    return list.ClickItem(position) ? null : $"{idName} has no item {position}";
                case Google.Android.Material.Tabs.TabLayout tabs:
                    var tab = tabs.GetTabAt(position);
                    if (tab == null)
                    {
                        return $"{idName} has no tab {position}";
                    }

                    tab.Select();
                    return null;
                case AndroidX.ViewPager.Widget.ViewPager pager:
                    pager.CurrentItem = position;
                    return null;
                default:
                    return $"{idName} is a {view.GetType().Name}, not a list";
            }
        }

        /// <summary>The back key: cancels the top dialog, or else goes to the top activity.</summary>
        public static string Back()
        {
            var dialog = TopDialog;
            if (dialog != null)
            {
                dialog.OnBackPressed();
                return null;
            }

            var activity = TopActivity;
            if (activity == null)
            {
                return "no activity";
            }

            activity.OnBackPressed();
            return null;
        }

        // ---- helpers ----

        /// <summary>
        /// The first visible view with that id in the top dialog, or else in the activity;
        /// "a/b" is the first view b inside the first view a.
        /// </summary>
        private static View FindVisible(string idName, out string error)
        {
            var dialog = TopDialog;
            View found = dialog != null ? dialog.Window.DecorView : TopActivity?.Window.DecorView;
            error = null;
            if (found == null)
            {
                error = "no activity";
                return null;
            }

            foreach (var name in idName.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                // A name that is no id names the view's type (the first visible view of that type).
                var id = IdOfName(name);
                found = Descendants(found).FirstOrDefault(v => (id != 0 ? v.Id == id : v.GetType().Name == name) && v.IsShown);
                if (found == null)
                {
                    error = $"no visible view {idName} in {(dialog != null ? "the dialog " + dialog : TopActivity.GetType().Name)}";
                    return null;
                }
            }

            return found;
        }

        private static int IdOfName(string name)
        {
            var id = ResourceTable.ExistingIdOf(name);
            if (id != 0)
            {
                return id;
            }

            var field = typeof(Android.Resource.Id).GetFields().FirstOrDefault(f => string.Equals(f.Name, name.Replace("android:id/", string.Empty), StringComparison.OrdinalIgnoreCase));
            return field != null ? (int)field.GetValue(null) : 0;
        }

        private static IEnumerable<View> Descendants(View view)
        {
            yield return view;
            if (view is ViewGroup group)
            {
                for (var i = 0; i < group.ChildCount; i++)
                {
                    foreach (var child in Descendants(group.GetChildAt(i)))
                    {
                        yield return child;
                    }
                }
            }
        }

        /// <summary>A finger down and up on the view; the touch goes up the tree to the first view that takes it.</summary>
        private static void Touch(View view)
        {
            // Android sends a touch down from the root through DispatchTouchEvent, so parents can
            // intercept it, and it targets the view by coordinates. Here OnTouchEvent is called
            // directly, starting at the view and moving up through its parents. The events carry
            // no position, and the up event goes only to the first view that took the down event.
            for (var target = view; target != null; target = target.Parent as View)
            {
                if (target.OnTouchEvent(new MotionEvent(MotionEventActions.Down)))
                {
                    target.OnTouchEvent(new MotionEvent(MotionEventActions.Up));
                    return;
                }
            }
        }

        private static void PrintTree(StringBuilder text, View view, int depth)
        {
            var line = new StringBuilder(new string(' ', depth * 2));
            line.Append(view.GetType().Name);
            if (view.IdName != null)
            {
                line.Append(" #").Append(view.IdName);
            }

            if (view is TextView textView && !string.IsNullOrEmpty(textView.Text))
            {
                line.Append(" \"").Append(textView.Text.Replace("\n", "\\n")).Append('"');
            }

            if (view is ICheckable checkable)
            {
                line.Append(checkable.Checked ? " [checked]" : " [unchecked]");
            }

            if (view.Visibility != ViewStates.Visible)
            {
                line.Append(" (").Append(view.Visibility.ToString().ToLowerInvariant()).Append(')');
            }

            if (!view.Enabled)
            {
                line.Append(" (disabled)");
            }

            if (view.LayoutDirection == LayoutDirection.Rtl)
            {
                line.Append(" (rtl)");
            }

            if (view is AndroidX.ViewPager.Widget.ViewPager pager)
            {
                line.Append(" page=").Append(pager.CurrentItem);
            }

            if (view is Google.Android.Material.Tabs.TabLayout tabs)
            {
                line.Append(" selected=").Append(tabs.SelectedTabPosition);
            }

            var values = AppValues(view);
            if (values.Length > 0)
            {
                line.Append(" {").Append(values).Append('}');
            }

            text.AppendLine(line.ToString());
            if (view is ViewGroup group && view.Visibility == ViewStates.Visible)
            {
                for (var i = 0; i < group.ChildCount; i++)
                {
                    PrintTree(text, group.GetChildAt(i), depth + 1);
                }
            }
        }

        /// <summary>The public readable simple-typed properties the app's own view classes declare.</summary>
        private static string AppValues(View view)
        {
            var values = new List<string>();
            for (var type = view.GetType(); type != null && type.Assembly == AppAssembly; type = type.BaseType)
            {
                foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    if (!property.CanRead || property.GetIndexParameters().Length > 0 || property.GetMethod?.IsPublic != true)
                    {
                        continue;
                    }

                    var propertyType = property.PropertyType;
                    var mood = propertyType.GetProperty("Mood", BindingFlags.Public | BindingFlags.Instance);
                    var simple = propertyType.IsPrimitive || propertyType.IsEnum || propertyType == typeof(string) || propertyType == typeof(decimal);
                    if (!simple && !(propertyType.Name == "MoodData" && mood != null))
                    {
                        continue;
                    }

                    object value;
                    try
                    {
                        value = property.GetValue(view);
                        if (!simple && value != null)
                        {
                            value = mood.GetValue(value);
                        }
                    }
                    catch (Exception)
                    {
                        continue;
                    }

                    var shown = value is double d ? d.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture)
                        : value is float f ? f.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture)
                        : value is string s ? "\"" + s + "\""
                        : value?.ToString() ?? "null";
                    values.Add($"{property.Name}={shown}");
                }
            }

            return string.Join(", ", values);
        }
    }
}
