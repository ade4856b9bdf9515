// Stands in for MvvmCross's caching fragment pager adapter (MvvmCross.Platforms.Android.Views.
// ViewPager): each page is a fragment from GetItem, added to the pager through the fragment
// manager and kept per position, so a page shown again gets the same fragment.
using System;
using System.Collections.Generic;
using Android.Runtime;
using Android.Views;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;

namespace MvvmCross.Platforms.Android.Views.ViewPager
{
    public abstract class MvxCachingFragmentPagerAdapter : PagerAdapter
    {
        private readonly FragmentManager fragmentManager;
        private readonly Dictionary<int, Fragment> fragments = new Dictionary<int, Fragment>();
        private FragmentTransaction currentTransaction;

        protected MvxCachingFragmentPagerAdapter(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        protected MvxCachingFragmentPagerAdapter(FragmentManager fragmentManager)
        {
            this.fragmentManager = fragmentManager;
        }

        public abstract Fragment GetItem(int position, Fragment.SavedState fragmentSavedState = null);

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            if (fragments.TryGetValue(position, out var cached) && cached.IsAdded)
            {
                return cached;
            }

            // GetItem never gets a saved state here and DestroyItem keeps none, so a page removed
            // and shown again reuses the same fragment; MvvmCross saves each removed page's state
            // and passes it back to GetItem.
            var fragment = cached ?? GetItem(position);
            fragments[position] = fragment;
            if (!fragment.IsAdded)
            {
                currentTransaction ??= fragmentManager.BeginTransaction();
                currentTransaction.Add(container.Id, fragment, $"android:switcher:{container.Id}:{position}");
            }

            return fragment;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            currentTransaction ??= fragmentManager.BeginTransaction();
            currentTransaction.Remove((Fragment)@object);
        }

        public override void FinishUpdate(ViewGroup container)
        {
            if (currentTransaction != null)
            {
                var transaction = currentTransaction;
                currentTransaction = null;
                transaction.CommitNowAllowingStateLoss();
            }
        }
    }
}
