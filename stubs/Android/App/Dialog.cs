// Stands in for Android.App.Dialog: a window over the activity with its own view tree; the device
// keeps each shown dialog in its list (so the host can show it and press its buttons) until it
// is dismissed.
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.App
{
    public class Dialog : Java.Lang.Object
    {
        private Window window;
        private bool hidden;

        public Dialog(Context context)
            : this(context, 0)
        {
        }

        public Dialog(Context context, int themeResId)
        {
            Context = context;
            ThemeResId = themeResId;
            OwnerActivity = context as Activity;
        }

        public event EventHandler ShowEvent;

        public event EventHandler DismissEvent;

        public event EventHandler CancelEvent;

        public Context Context { get; }

        public int ThemeResId { get; }

        public Activity OwnerActivity { get; set; }

        public Window Window => window ??= new Window(Context);

        public bool IsShowing { get; private set; }

        internal bool Cancelable { get; private set; } = true;

        /// <summary>The object that shows this dialog (a DialogFragment), for the host's screen.</summary>
        internal object Owner { get; set; }

        public virtual void SetContentView(View view)
        {
            Window.DecorView.RemoveAllViews();
            Window.DecorView.AddView(view);
        }

        public virtual void Show()
        {
            if (IsShowing)
            {
                if (hidden)
                {
                    hidden = false;
                    AndroidDevice.Dialogs.Add(this);
                    Window.SetVisible(true);
                }

                return;
            }

            OnCreateIfNeeded();
            IsShowing = true;
            AndroidDevice.Dialogs.Add(this);
            Window.SetVisible(true);
            Window.SetFocused(true);
            ShowEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Dismiss()
        {
            if (!IsShowing)
            {
                return;
            }

            IsShowing = false;
            hidden = false;
            Window.SetFocused(false);
            Window.SetVisible(false);
            AndroidDevice.Dialogs.Remove(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Hides the shown dialog without dismissing it; Show makes it visible again.</summary>
        public void Hide()
        {
            if (IsShowing && !hidden)
            {
                hidden = true;
                Window.SetVisible(false);
                AndroidDevice.Dialogs.Remove(this);
            }
        }

        public virtual void Cancel()
        {
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }

        /// <summary>The back key on a shown dialog: cancels it when it is cancelable.</summary>
        internal void OnBackPressed()
        {
            if (Cancelable)
            {
                Cancel();
            }
            else
            {
                Log.Debug("Dialog", $"{this} is not cancelable; back ignored");
            }
        }

        private bool created;

        private void OnCreateIfNeeded()
        {
            if (!created)
            {
                created = true;
                OnCreateViews();
            }
        }

        /// <summary>Builds the dialog's views the first time it is shown.</summary>
        private protected virtual void OnCreateViews()
        {
        }

        public override string ToString() => Owner != null ? $"{Owner.GetType().FullName} ({GetType().Name})" : GetType().FullName;
    }
}
