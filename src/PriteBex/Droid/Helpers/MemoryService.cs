/*
 * Forces a managed garbage collection when the Java heap in use is more than half the maximum
 * heap. With 200 MB used of a 384 MB maximum, 400 > 384, so a collection runs. Any error while
 * reading runtime figures is ignored.
 */
using System;
using Java.Lang;

namespace PriteBex.Droid.Helpers
{
    public static class MemoryService
    {
        public static void CollectGarbageWhenNeeded()
        {
            //https://docs.microsoft.com/en-us/mono/android-toolkit/memorymanagement
            try
            {
                Runtime runtime = Runtime.GetRuntime();

                long totalMemory = runtime.TotalMemory();
                long freeMemory = runtime.FreeMemory();
                // Memory in use is the heap reserved so far minus the part of it still free.
                long allocatedMemory = totalMemory - freeMemory;

                long maxMemory = runtime.MaxMemory();

                var doubledAllocatedMemory = allocatedMemory * 2;

                if (doubledAllocatedMemory > maxMemory)
                {
                    GC.Collect();
                }
            }
            catch
            {
                // ignored
            }
        }
    }
}
