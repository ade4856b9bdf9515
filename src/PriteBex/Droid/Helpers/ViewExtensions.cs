/*
 * Collects every descendant of a view, breadth first, in a new list that excludes the starting
 * view.
 */
using Android.Views;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;

namespace PriteBex.Droid.Helpers
{
    internal static class ViewExtensions
    {
        public static List<View> GetAllOffspring(this View parent)
        {
            var offspring = new List<View>();
            var queue = new Queue<View>();
            queue.Enqueue(parent);

            while (queue.Count != 0)
            {
                View view = queue.Dequeue();

                // A disposed view is skipped along with its whole subtree, because its children
                // are never enqueued.
                if (IsDisposed(view))
                    continue;

                if (!ReferenceEquals(view, parent))
                    offspring.Add(view);

                var group = view as ViewGroup;

                if (group != null)
                {
                    for (int i = 0; i < group.ChildCount; i++)
                    {
                        queue.Enqueue(group.GetChildAt(i));
                    }
                }
            }

            return offspring;
        }

        public static bool IsDisposed(View view)
        {
            return view.Handle == IntPtr.Zero;
        }
    }
}
