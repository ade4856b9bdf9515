// Stands in for Android.App.Activity: one screen of the app, created and driven through its
// lifecycle by the device's activity stack (AndroidDevice), with its window, content view tree
// and options menu.
using System;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.App
{
    internal enum ActivityState
    {
        Initialized,
        Created,
        Started,
        Resumed,
        Paused,
        Stopped,
        Destroyed,
    }

    public class Activity : Context
    {
        private Window window;
        private LayoutInflater layoutInflater;
        private bool menuInvalidated;

        internal ActivityState State;
        internal Android.Views.Menu OptionsMenu;

        public Activity()
        {
        }

        protected Activity(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public Intent Intent { get; set; }

        public bool IsFinishing { get; private set; }

        public Window Window => window ??= new Window(this);

        public IWindowManager WindowManager => AndroidDevice.WindowManager;

        public virtual LayoutInflater LayoutInflater => layoutInflater ??= new LayoutInflater(this);

        internal int ThemeResId { get; private set; }

        public override Java.Lang.Object GetSystemService(string name)
        {
            return name == LayoutInflaterService ? LayoutInflater : base.GetSystemService(name);
        }

        public virtual void SetTheme(int resid)
        {
            ThemeResId = resid;
        }

        public virtual void SetContentView(int layoutResID)
        {
            var content = Window.DecorView;
            content.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, content, true);
        }

        public virtual void SetContentView(View view)
        {
            var content = Window.DecorView;
            content.RemoveAllViews();
            content.AddView(view, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
        }

        public virtual View FindViewById(int id)
        {
            return Window.DecorView.FindViewById(id);
        }

        public T FindViewById<T>(int id)
            where T : View
        {
            return (T)FindViewById(id);
        }

        public virtual void Finish()
        {
            if (IsFinishing)
            {
                return;
            }

            IsFinishing = true;
            AndroidDevice.Post(() => AndroidDevice.FinishActivity(this));
        }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            // The request code is ignored and no result comes back. Android would call
            // OnActivityResult on this activity when the started one finishes.
            StartActivity(intent);
        }

        public virtual void InvalidateOptionsMenu()
        {
            if (menuInvalidated)
            {
                return;
            }

            menuInvalidated = true;
            AndroidDevice.Post(() =>
            {
                menuInvalidated = false;
                BuildOptionsMenu();
            });
        }

        internal void BuildOptionsMenu()
        {
            if (State == ActivityState.Destroyed || State == ActivityState.Initialized)
            {
                return;
            }

            var menu = new Android.Views.Menu(this);
            OptionsMenu = OnCreateOptionsMenu(menu) ? menu : null;
        }

        internal void PerformCreate(Bundle savedInstanceState)
        {
            var attribute = GetType().GetCustomAttribute<ActivityAttribute>();
            if (attribute?.Theme != null)
            {
                ThemeResId = Resources.GetIdentifier(attribute.Theme.TrimStart('@').Replace("style/", string.Empty), "style", PackageName);
            }

            State = ActivityState.Created;
            OnCreate(savedInstanceState);
            DispatchFragmentsState();
        }

        internal void PerformStart()
        {
            State = ActivityState.Started;
            OnStart();
            DispatchFragmentsState();
        }

        internal void PerformRestart()
        {
            // Unlike Android, no OnRestart callback comes before OnStart when a stopped activity
            // returns.
            PerformStart();
        }

        internal void PerformResume()
        {
            State = ActivityState.Resumed;
            OnResume();
            DispatchFragmentsState();
            Window.SetVisible(true);
            BuildOptionsMenu();
            Window.SetFocused(true);
        }

        internal void PerformPause()
        {
            State = ActivityState.Paused;
            Window.SetFocused(false);
            OnPause();
            DispatchFragmentsState();
        }

        internal void PerformStop()
        {
            if (!IsFinishing)
            {
                // The bundle is dropped after the call. Android keeps it and hands it back to
                // OnCreate and OnRestoreInstanceState when the activity is recreated.
                OnSaveInstanceState(new Bundle());
            }

            State = ActivityState.Stopped;
            Window.SetVisible(false);
            OnStop();
            DispatchFragmentsState();
        }

        internal void PerformDestroy()
        {
            State = ActivityState.Destroyed;
            OnDestroy();
            DispatchFragmentsState();
        }

        /// <summary>Brings the activity's fragments to the state that matches the activity's.</summary>
        private protected virtual void DispatchFragmentsState()
        {
        }

        internal void MarkFinishing()
        {
            IsFinishing = true;
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnSaveInstanceState(Bundle outState)
        {
        }

        protected virtual void OnRestoreInstanceState(Bundle savedInstanceState)
        {
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu)
        {
            return true;
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        public override string ToString() => GetType().FullName;
    }
}
