// Stands in for AndroidX.Fragment.App.DialogFragment: a fragment that shows a dialog. Show adds it
// to the fragment manager; it creates its dialog (OnCreateDialog) and shows it when it starts;
// Dismiss, or the dialog being dismissed, removes it (OnPause, OnStop, ...).
using System;
using Android.App;
using Android.OS;
using Android.Runtime;

namespace AndroidX.Fragment.App
{
    public class DialogFragment : Fragment
    {
        private bool dismissed = true;
        private bool viewDestroyed;

        public DialogFragment()
        {
        }

        protected DialogFragment(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public Dialog Dialog { get; private set; }

        public void Show(FragmentManager manager, string tag)
        {
            dismissed = false;
            manager.BeginTransaction().Add(this, tag).Commit();
        }

        public void Dismiss()
        {
            DismissInternal(false);
        }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            return new Dialog(Activity, 0);
        }

        public virtual void OnDismiss(Dialog dialog)
        {
            if (!viewDestroyed)
            {
                DismissInternal(true);
            }
        }

        public override void OnStart()
        {
            base.OnStart();
            if (Dialog != null)
            {
                viewDestroyed = false;
                Dialog.Show();
            }
        }

        public override void OnStop()
        {
            base.OnStop();
            Dialog?.Hide();
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            if (Dialog != null)
            {
                viewDestroyed = true;
                Dialog.Dismiss();
                if (!dismissed)
                {
                    OnDismiss(Dialog);
                }

                Dialog = null;
            }
        }

        private protected override void CreateView()
        {
            // Always passes null saved state, unlike AndroidX, which hands on the state saved for
            // a re-created fragment.
            Dialog = OnCreateDialog(null);
            if (Dialog != null)
            {
                Dialog.Owner = this;
                Dialog.OwnerActivity = Activity;
                Dialog.DismissEvent += (s, e) => OnDismiss((Dialog)s);
            }

            base.CreateView();
            if (View != null && Dialog != null)
            {
                Dialog.SetContentView(View);
            }
        }

        private void DismissInternal(bool fromOnDismiss)
        {
            if (dismissed)
            {
                return;
            }

            dismissed = true;
            if (Dialog != null && !fromOnDismiss)
            {
                Dialog.Dismiss();
            }

            viewDestroyed = true;
            FragmentManager?.BeginTransaction().Remove(this).CommitAllowingStateLoss();
        }
    }
}
