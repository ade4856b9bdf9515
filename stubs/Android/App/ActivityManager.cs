// Stands in for Android.App.ActivityManager: the memory figures of the device, taken from the
// process the device runs in.
using System;

namespace Android.App
{
    public class ActivityManager : Java.Lang.Object
    {
        internal ActivityManager()
        {
        }

        public void GetMemoryInfo(MemoryInfo outInfo)
        {
            var info = GC.GetGCMemoryInfo();
            outInfo.TotalMem = info.TotalAvailableMemoryBytes;
            outInfo.AvailMem = Math.Max(0, info.TotalAvailableMemoryBytes - info.MemoryLoadBytes);
        }

        public static void GetMyMemoryState(RunningAppProcessInfo outState)
        {
        }

        public class MemoryInfo : Java.Lang.Object
        {
            public long TotalMem { get; set; }

            public long AvailMem { get; set; }
        }

        public class RunningAppProcessInfo : Java.Lang.Object
        {
        }
    }
}
