/*
 * Writes device and process memory figures and screen metrics to the Android debug log under one
 * tag. Most outputs depend on the static IsInTestMode switch. WriteMemmoryStateRelease logs
 * regardless and swallows every failure. Each log entry is built line by line through
 * TryAppendContent, so one failing query becomes a "-" rather than losing the whole report.
 * Runtime heap figures are read once into a five-value tuple per report, while system RAM is
 * queried again for each line.
 */
using System;
using System.Globalization;
using System.Text;

using Android.App;
using Android.Content;
using Android.Util;

namespace PriteBex.Droid.Services
{
    public class DebugService
    {
        /// <summary>
        /// Write memmory trace, if IsInTestMode is true
        /// </summary>
        public void WriteMemmoryTrace()
        {
            // Delegates to WriteDebugMemmory, so nothing is written unless IsInTestMode is true.
            WriteDebugMemmory();
        }

        /// <summary>
        /// String doesn't depend on the IsInTestMode switch
        /// </summary>
        public static void WriteMemmoryStateRelease()
        {
            // The outer catch discards any failure, including one in building the tuple or writing
            // the log, so this call never throws.
            try
            {
                var appMemmoryInfo = GetMemorySizesOnTotalFreeUsedMaxHeapAvailableHeapTuple();

                var memmoryInfoStringBuilder = new StringBuilder();
                TryAppendContent(memmoryInfoStringBuilder, "MemmoryInfo", () => DateTime.Now);
                // System RAM in bytes is divided by 1048576 to give whole megabytes. For example,
                // 3221225472 bytes gives 3072.
                TryAppendContent(memmoryInfoStringBuilder, "RAM total (MB)", () => GetMemoryInfo(Application.Context).TotalMem / 1048576L);
                TryAppendContent(memmoryInfoStringBuilder, "RAM available (MB)", () => GetMemoryInfo(Application.Context).AvailMem / 1048576L);
                // The runtime values come from the tuple read once above, so all five describe the
                // same moment.
                TryAppendContent(memmoryInfoStringBuilder, "Runtime total mem (MB)", () => appMemmoryInfo.Item1);
                TryAppendContent(memmoryInfoStringBuilder, "Runtime free mem (MB)", () => appMemmoryInfo.Item2);
                TryAppendContent(memmoryInfoStringBuilder, "Runtime used mem (MB)", () => appMemmoryInfo.Item3);
                TryAppendContent(memmoryInfoStringBuilder, "Runtime Max Heap (MB)", () => appMemmoryInfo.Item4);
                TryAppendContent(memmoryInfoStringBuilder, "Runtime Available Heap (MB)", () => appMemmoryInfo.Item5);

                Android.Util.Log.Debug("PriteBex", memmoryInfoStringBuilder.ToString());
            }
            catch
            {
            }
        }

        /// <summary>
        /// A static, writable switch shared by every caller in the process, and false until code
        /// sets it.
        /// </summary>
        public static bool IsInTestMode = false;

        /// <summary>
        /// In test mode enables memory state, screen resolution routine output to debug log (for OEM devices)
        /// </summary>
        public static void WriteDebugMemmory()
        {
            if (DebugService.IsInTestMode)
            {
                // Unlike the release variant, this has no outer catch, so a failure outside
                // TryAppendContent propagates to the caller.
                var appMemmoryInfo = GetMemorySizesOnTotalFreeUsedMaxHeapAvailableHeapTuple();

                var memmoryInfoStringBuilder = new StringBuilder();
                TryAppendContent(memmoryInfoStringBuilder, "MemmoryInfo", () => DateTime.Now);
                TryAppendContent(memmoryInfoStringBuilder, "RAM total (MB)", () => GetMemoryInfo(Application.Context).TotalMem / 1048576L);
                TryAppendContent(memmoryInfoStringBuilder, "RAM available (MB)", () => GetMemoryInfo(Application.Context).AvailMem / 1048576L);
                TryAppendContent(memmoryInfoStringBuilder, "Runtime total mem (MB)", () => appMemmoryInfo.Item1);
                TryAppendContent(memmoryInfoStringBuilder, "Runtime free mem (MB)", () => appMemmoryInfo.Item2);
                TryAppendContent(memmoryInfoStringBuilder, "Runtime used mem (MB)", () => appMemmoryInfo.Item3);
                TryAppendContent(memmoryInfoStringBuilder, "Runtime Max Heap (MB)", () => appMemmoryInfo.Item4);
                TryAppendContent(memmoryInfoStringBuilder, "Runtime Available Heap (MB)", () => appMemmoryInfo.Item5);

                Android.Util.Log.Debug("PriteBex", memmoryInfoStringBuilder.ToString());

            }
        }

        /// <summary>
        /// Writes screen resoltion and device pixel density in test mode
        /// </summary>
        public static void WriteScreenInfo()
        {
            if (DebugService.IsInTestMode)
            {
                var screenInfoStringBuilder = new StringBuilder();
                // Each metric is read through TryAppendContent, so a missing Resources object
                // yields "-" for that line instead of an exception.
                TryAppendContent(screenInfoStringBuilder, "Screen Width", () => Application.Context.Resources.DisplayMetrics.WidthPixels);
                TryAppendContent(screenInfoStringBuilder, "Density", () => Application.Context.Resources.DisplayMetrics.Density.ToString(CultureInfo.InvariantCulture));
                TryAppendContent(screenInfoStringBuilder, "DensityDpi", () => Application.Context.Resources.DisplayMetrics.DensityDpi.ToString(CultureInfo.InvariantCulture));

                Android.Util.Log.Debug("PriteBex", screenInfoStringBuilder.ToString());
            }
        }

        /// <summary>
        /// Queries memory state in test mode
        /// </summary>
        public static void WriteMemoryState()
        {
            if (DebugService.IsInTestMode)
            {
                var info = new ActivityManager.RunningAppProcessInfo();
                ActivityManager.GetMyMemoryState(info);
            }
        }

        /// <summary>
        /// Appends one "description: value" line. A throwing provider, a null result whose ToString
        /// throws, or blank text all become "description: -", for example "Density: -".
        /// </summary>
        private static void TryAppendContent(StringBuilder builderToAppendTo, string description, Func<object> textProvider)
        {
            string info;
            try
            {
                info = textProvider().ToString();
            }
            catch
            {
                info = null;
            }
            var infoLine = string.IsNullOrWhiteSpace(info) ? $"{description}: -" : $"{description}: {info}";
            builderToAppendTo.AppendLine(infoLine);
        }

        /// <summary>
        /// Queries the ActivityManager system service for a fresh snapshot on every call.
        /// </summary>
        private static ActivityManager.MemoryInfo GetMemoryInfo(Context context)
        {
            var activityManager = (ActivityManager)context.GetSystemService(Context.ActivityService);
            var memoryInfo = new ActivityManager.MemoryInfo();
            activityManager.GetMemoryInfo(memoryInfo);

            return memoryInfo;
        }

        private static double MBratio = 1.048576E+6;
        /// <summary>
        /// Returns, in order, total, free, used, max heap and available heap in megabytes. For
        /// example, total 64 and free 10 give used 54, and max 256 then gives available 202. If
        /// GetRuntime fails, the result is 0, 0, -1, 0, 0, and a later failure keeps the values
        /// already set.
        /// </summary>
        private static Tuple<long, long, long, long, long> GetMemorySizesOnTotalFreeUsedMaxHeapAvailableHeapTuple()
        {
            long totalMB = 0;
            long freeMB = 0;
            long usedMB = -1;
            long maxHeapMB = 0;
            long availableHeap = 0;

            try
            {
                Java.Lang.Runtime runtime = Java.Lang.Runtime.GetRuntime();
                // Total is divided as a double and truncated, while the others use integer
                // division. Both round positive values down.
                totalMB = (long)(runtime.TotalMemory() / MBratio);
                freeMB = runtime.FreeMemory() / 1048576L;
                usedMB = totalMB - freeMB;
                maxHeapMB = runtime.MaxMemory() / 1048576L;
                availableHeap = maxHeapMB - usedMB;

            }
            catch
            {
                //Throw away
            }

            return new Tuple<long, long, long, long, long>(totalMB, freeMB, usedMB, maxHeapMB, availableHeap);
        }
    }
}
