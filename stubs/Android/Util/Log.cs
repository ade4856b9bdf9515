// Stands in for Android.Util.Log: logcat lines on standard error.
using System;
using System.Diagnostics;

namespace Android.Util
{
    public enum LogPriority
    {
        Verbose = 2,
        Debug = 3,
        Info = 4,
        Warn = 5,
        Error = 6,
        Assert = 7,
    }

    public static class Log
    {
        private static readonly int Pid = Environment.ProcessId;
        private static readonly object Gate = new object();

        public static int WriteLine(LogPriority priority, string tag, string msg)
        {
            var letter = "??VDIWEA"[(int)priority];
            var line = $"{DateTime.Now:MM-dd HH:mm:ss.fff} {Pid,5} {Environment.CurrentManagedThreadId,5} {letter} {tag}: {msg}";
            lock (Gate)
            {
                Console.Error.WriteLine(line);
            }

            // Counts the whole formatted line, timestamp and ids included, not the number of bytes
            // that Android's Log returns.
            return line.Length;
        }

        public static int Verbose(string tag, string msg) => WriteLine(LogPriority.Verbose, tag, msg);

        public static int Debug(string tag, string msg) => WriteLine(LogPriority.Debug, tag, msg);

        public static int Info(string tag, string msg) => WriteLine(LogPriority.Info, tag, msg);

        public static int Warn(string tag, string msg) => WriteLine(LogPriority.Warn, tag, msg);

        public static int Error(string tag, string msg) => WriteLine(LogPriority.Error, tag, msg);

        public static int Error(string tag, string format, params object[] args)
        {
            string msg;
            try
            {
                msg = string.Format(format, args);
            }
            catch (FormatException)
            {
                msg = format + " " + string.Join(" ", args);
            }

            return WriteLine(LogPriority.Error, tag, msg);
        }

        public static int Wtf(string tag, string msg) => WriteLine(LogPriority.Assert, tag, msg);
    }
}
