// Stands in for AndroidX.Fragment.App (Fragment, FragmentActivity, FragmentManager,
// FragmentTransaction): fragments added to an activity follow its lifecycle; their views go into
// the container view they were added to.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.Fragment.App
{
    internal enum FragmentState
    {
        Initializing = 0,
        Created = 1,
        ViewCreated = 2,
        Started = 3,
        Resumed = 4,
    }

    public class Fragment : Java.Lang.Object
    {
        internal FragmentState State;
        internal int ContainerId;
        internal bool Removing;

        public Fragment()
        {
        }

        protected Fragment(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public FragmentActivity Activity => FragmentManager?.Host;

        public Resources Resources => (Activity ?? throw new InvalidOperationException($"Fragment {this} not attached to a context.")).Resources;

        public FragmentManager FragmentManager { get; internal set; }

        public string Tag { get; internal set; }

        public View View { get; private set; }

        public bool IsAdded => FragmentManager != null && !Removing;

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return null;
        }

        public virtual void OnViewCreated(View view, Bundle savedInstanceState)
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnStop()
        {
        }

        public virtual void OnDestroyView()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public virtual void OnSaveInstanceState(Bundle outState)
        {
        }

        /// <summary>Moves the fragment up or down its lifecycle to <paramref name="target"/>.</summary>
        internal void MoveToState(FragmentState target)
        {
            while (State < target)
            {
                switch (State)
                {
                    case FragmentState.Initializing:
                        State = FragmentState.Created;
                        // The saved bundle is always null here and no attach step comes first;
                        // Android passes the saved bundle when the fragment is being restored.
                        OnCreate(null);
                        break;
                    case FragmentState.Created:
                        State = FragmentState.ViewCreated;
                        CreateView();
                        break;
                    case FragmentState.ViewCreated:
                        State = FragmentState.Started;
                        OnStart();
                        break;
                    case FragmentState.Started:
                        State = FragmentState.Resumed;
                        OnResume();
                        break;
                }
            }

            while (State > target)
            {
                switch (State)
                {
                    case FragmentState.Resumed:
                        State = FragmentState.Started;
                        OnPause();
                        break;
                    case FragmentState.Started:
                        State = FragmentState.ViewCreated;
                        OnStop();
                        break;
                    case FragmentState.ViewCreated:
                        State = FragmentState.Created;
                        OnDestroyView();
                        if (View?.Parent is ViewGroup parent)
                        {
                            parent.RemoveView(View);
                        }

                        View = null;
                        break;
                    case FragmentState.Created:
                        State = FragmentState.Initializing;
                        OnDestroy();
                        break;
                }
            }
        }

        private protected virtual void CreateView()
        {
            var container = ContainerId != 0 ? Activity.FindViewById(ContainerId) as ViewGroup : null;
            if (ContainerId != 0 && container == null)
            {
                // InvalidOperationException here; Android throws IllegalArgumentException with
                // this message.
                throw new InvalidOperationException($"No view found for id 0x{ContainerId:x} ({ResourceTable.NameOf("Id", ContainerId)}) for fragment {this}");
            }

            View = OnCreateView(Activity.LayoutInflater, container, null);
            if (View != null)
            {
                if (container != null && View.Parent == null)
                {
                    container.AddView(View);
                }

                OnViewCreated(View, null);
            }
        }

        /// <summary>
        /// Only the type name and tag, so a fragment of type MyFragment tagged "dialog" gives
        /// "MyFragment{ tag=dialog}"; Android's form also holds an identity hash, the fragment's
        /// unique id and its container id.
        /// </summary>
        public override string ToString() => $"{GetType().Name}{{{(Tag != null ? " tag=" + Tag : string.Empty)}}}";

        public class SavedState : Java.Lang.Object
        {
        }
    }

    public class FragmentActivity : Activity
    {
        private FragmentManager fragmentManager;

        public FragmentActivity()
        {
        }

        protected FragmentActivity(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public FragmentManager SupportFragmentManager => fragmentManager ??= new FragmentManager(this);

        private protected override void DispatchFragmentsState()
        {
            fragmentManager?.DispatchHostState();
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        private readonly List<Fragment> fragments = new List<Fragment>();

        internal FragmentManager(FragmentActivity host)
        {
            Host = host;
        }

        internal FragmentActivity Host { get; }

        public FragmentTransaction BeginTransaction()
        {
            return new FragmentTransaction(this);
        }

        /// <summary>The state fragments of this manager are in while their activity is in its current state.</summary>
        internal FragmentState HostFragmentState
        {
            get
            {
                switch (Host.State)
                {
                    case ActivityState.Created:
                    case ActivityState.Stopped: return FragmentState.ViewCreated;
                    case ActivityState.Started:
                    case ActivityState.Paused: return FragmentState.Started;
                    case ActivityState.Resumed: return FragmentState.Resumed;
                    case ActivityState.Destroyed: return FragmentState.Initializing;
                    default: return FragmentState.Created;
                }
            }
        }

        internal void DispatchHostState()
        {
            var target = HostFragmentState;
            foreach (var fragment in fragments.ToArray())
            {
                fragment.MoveToState(target);
            }

            if (target == FragmentState.Initializing)
            {
                fragments.Clear();
            }
        }

        internal void Add(Fragment fragment, int containerViewId, string tag)
        {
            if (fragments.Contains(fragment) && !fragment.Removing)
            {
                // InvalidOperationException here, where Android throws IllegalStateException with
                // the same message.
                throw new InvalidOperationException($"Fragment already added: {fragment}");
            }

            fragments.Remove(fragment);
            fragment.Removing = false;
            fragment.FragmentManager = this;
            fragment.ContainerId = containerViewId;
            fragment.Tag = tag ?? fragment.Tag;
            fragments.Add(fragment);
            fragment.MoveToState(HostFragmentState);
        }

        internal void Remove(Fragment fragment)
        {
            if (!fragments.Contains(fragment))
            {
                return;
            }

            fragment.Removing = true;
            fragment.MoveToState(FragmentState.Initializing);
            fragments.Remove(fragment);
            fragment.FragmentManager = null;
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        private readonly FragmentManager manager;
        private readonly List<Action> operations = new List<Action>();
        private bool committed;

        internal FragmentTransaction(FragmentManager manager)
        {
            this.manager = manager;
        }

        public FragmentTransaction Add(Fragment fragment, string tag)
        {
            operations.Add(() => manager.Add(fragment, 0, tag));
            return this;
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
        {
            operations.Add(() => manager.Add(fragment, containerViewId, tag));
            return this;
        }

        public FragmentTransaction Remove(Fragment fragment)
        {
            operations.Add(() => manager.Remove(fragment));
            return this;
        }

        /// <summary>Runs the operations on the main looper's next turn.</summary>
        public int Commit()
        {
            CheckNotCommitted();
            new Handler(Looper.MainLooper).Post(Run);
            // Always 0 here; Android returns the back stack entry id, or a negative number when
            // the transaction was not added to the back stack.
            return 0;
        }

        /// <summary>
        /// Same as Commit here: no saved instance state is tracked, so neither form checks it,
        /// while Android's Commit throws once the activity's state has been saved.
        /// </summary>
        public int CommitAllowingStateLoss() => Commit();

        public void CommitNow()
        {
            CheckNotCommitted();
            Run();
        }

        public void CommitNowAllowingStateLoss() => CommitNow();

        private void CheckNotCommitted()
        {
            if (committed)
            {
                throw new InvalidOperationException("commit already called");
            }

            committed = true;
        }

        private void Run()
        {
            foreach (var operation in operations)
            {
                operation();
            }
        }
    }
}
