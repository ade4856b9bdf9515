// Stands in for AndroidX.AppCompat.App.AlertDialog and its Builder: a dialog with a title, a
// message or custom view and up to three buttons; a button runs its handler and then dismisses.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace AndroidX.AppCompat.App
{
    public class AlertDialog : Dialog
    {
        private readonly Dictionary<int, (string Text, EventHandler<DialogClickEventArgs> Handler)> buttonSpecs = new Dictionary<int, (string, EventHandler<DialogClickEventArgs>)>();
        private readonly Dictionary<int, Button> buttons = new Dictionary<int, Button>();
        private string title;
        private string message;
        private View view;

        protected AlertDialog(Context context, int themeResId)
            : base(context, themeResId)
        {
        }

        /// <summary>The button of <paramref name="whichButton"/> (DialogButtonType), once the dialog has been shown.</summary>
        public Button GetButton(int whichButton)
        {
            return buttons.TryGetValue(whichButton, out var button) ? button : null;
        }

        private protected override void OnCreateViews()
        {
            var context = Context;
            var root = new LinearLayout(context) { Orientation = Orientation.Vertical };
            if (!string.IsNullOrEmpty(title))
            {
                root.AddView(new TextView(context) { Id = Android.Resource.Id.Title, Text = title });
            }

            if (!string.IsNullOrEmpty(message))
            {
                root.AddView(new TextView(context) { Id = Android.Resource.Id.Message, Text = message });
            }

            if (view != null)
            {
                var custom = new FrameLayout(context) { Id = Android.Resource.Id.Custom };
                if (view.Parent is ViewGroup oldParent)
                {
                    oldParent.RemoveView(view);
                }

                custom.AddView(view);
                root.AddView(custom);
            }

            var bar = new LinearLayout(context) { Orientation = Orientation.Horizontal };
            foreach (var (which, id) in new[] { (-3, Android.Resource.Id.Button3), (-2, Android.Resource.Id.Button2), (-1, Android.Resource.Id.Button1) })
            {
                buttonSpecs.TryGetValue(which, out var spec);
                var button = new Button(context)
                {
                    Id = id,
                    Text = spec.Text ?? string.Empty,
                    Visibility = string.IsNullOrEmpty(spec.Text) ? ViewStates.Gone : ViewStates.Visible,
                };
                var handler = spec.Handler;
                var whichButton = which;
                button.Click += (s, e) =>
                {
                    handler?.Invoke(this, new DialogClickEventArgs(whichButton));
                    Dismiss();
                };
                buttons[which] = button;
                bar.AddView(button);
            }

            root.AddView(bar);
            SetContentView(root);
        }

        public class Builder : Java.Lang.Object
        {
            private readonly AlertDialog dialog;

            public Builder(Context context)
                : this(context, 0)
            {
            }

            public Builder(Context context, int themeResId)
            {
                dialog = new AlertDialog(context, themeResId);
            }

            public Builder SetTitle(string title)
            {
                dialog.title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                dialog.message = message;
                return this;
            }

            public Builder SetView(View view)
            {
                dialog.view = view;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.buttonSpecs[(int)DialogButtonType.Positive] = (text, handler);
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.buttonSpecs[(int)DialogButtonType.Negative] = (text, handler);
                return this;
            }

            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.buttonSpecs[(int)DialogButtonType.Neutral] = (text, handler);
                return this;
            }

            public AlertDialog Create()
            {
                // Every call gives the same dialog, so Set calls made after Create still change
                // it; Android's Builder.create() makes a new AlertDialog each time from the
                // builder's current settings.
                return dialog;
            }
        }
    }
}
