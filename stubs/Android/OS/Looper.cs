// Stands in for Android.OS.Looper and Android.OS.Handler: the device's main thread runs a message
// queue; a SynchronizationContext on that thread posts to the queue, so await continuations of UI
// code come back to it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Android.OS
{
    public sealed class Looper
    {
        [ThreadStatic]
        private static Looper current;

        private static Looper mainLooper;

        private readonly SortedList<(long Due, long Seq), Action> queue = new SortedList<(long, long), Action>();
        private readonly Stopwatch clock = Stopwatch.StartNew();
        private long sequence;
        private long lastActivity;
        private int pendingOperations;
        private bool quitting;

        private Looper()
        {
            Thread = Thread.CurrentThread;
            SynchronizationContext = new LooperSynchronizationContext(this);
        }

        public static Looper MainLooper => mainLooper;

        public Thread Thread { get; }

        internal LooperSynchronizationContext SynchronizationContext { get; }

        internal long Now => clock.ElapsedMilliseconds;

        public static Looper MyLooper()
        {
            return current;
        }

        public static void Prepare()
        {
            if (current != null)
            {
                throw new InvalidOperationException("Only one Looper may be created per thread");
            }

            current = new Looper();
            System.Threading.SynchronizationContext.SetSynchronizationContext(current.SynchronizationContext);
        }

        /// <summary>
        /// Android throws if the main looper was already prepared; here a call from a second thread
        /// succeeds and replaces MainLooper.
        /// </summary>
        public static void PrepareMainLooper()
        {
            Prepare();
            mainLooper = current;
        }

        public static void Loop()
        {
            var looper = current ?? throw new InvalidOperationException("No Looper; Looper.Prepare() wasn't called on this thread.");
            looper.Run();
        }

        /// <summary>
        /// Android throws IllegalStateException when the main looper is told to quit; here any
        /// looper, the main one included, stops.
        /// </summary>
        public void Quit()
        {
            lock (queue)
            {
                quitting = true;
                Monitor.PulseAll(queue);
            }
        }

        internal bool IsCurrentThread => Thread.CurrentThread == Thread;

        internal void Enqueue(Action action, long delayMillis)
        {
            lock (queue)
            {
                queue.Add((Now + Math.Max(0, delayMillis), sequence++), action);
                Monitor.PulseAll(queue);
            }
        }

        internal void OperationStarted() => Interlocked.Increment(ref pendingOperations);

        internal void OperationCompleted() => Interlocked.Decrement(ref pendingOperations);

        /// <summary>
        /// Blocks the calling (non-looper) thread until the looper is idle: nothing due within
        /// <paramref name="horizonMillis"/>, nothing run for <paramref name="quietMillis"/> (longer
        /// while async void methods started on the looper are still pending), at most
        /// <paramref name="maxMillis"/>.
        /// </summary>
        internal void WaitIdle(int quietMillis = 300, int horizonMillis = 1000, int maxMillis = 5000)
        {
            var start = Now;
            while (Now - start < maxMillis)
            {
                Thread.Sleep(20);
                lock (queue)
                {
                    if (quitting)
                    {
                        return;
                    }

                    var busy = queue.Count > 0 && queue.Keys[0].Due <= Now + horizonMillis;
                    var quiet = Now - Interlocked.Read(ref lastActivity);
                    var neededQuiet = Volatile.Read(ref pendingOperations) > 0 ? quietMillis * 5 : quietMillis;
                    if (!busy && quiet >= neededQuiet)
                    {
                        return;
                    }
                }
            }
        }

        private void Run()
        {
            while (true)
            {
                Action action;
                lock (queue)
                {
                    while (true)
                    {
                        if (quitting)
                        {
                            return;
                        }

                        if (queue.Count > 0)
                        {
                            var wait = queue.Keys[0].Due - Now;
                            if (wait <= 0)
                            {
                                break;
                            }

                            Monitor.Wait(queue, (int)Math.Min(wait, int.MaxValue));
                        }
                        else
                        {
                            Monitor.Wait(queue);
                        }
                    }

                    action = queue.Values[0];
                    queue.RemoveAt(0);
                }

                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Android.Util.Log.Error("AndroidRuntime", $"FATAL EXCEPTION: main\n{e}");
                }
                finally
                {
                    Interlocked.Exchange(ref lastActivity, Now);
                }
            }
        }
    }

    internal sealed class LooperSynchronizationContext : SynchronizationContext
    {
        private readonly Looper looper;

        public LooperSynchronizationContext(Looper looper)
        {
            this.looper = looper;
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            looper.Enqueue(() => d(state), 0);
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (looper.IsCurrentThread)
            {
                d(state);
                return;
            }

            using (var done = new ManualResetEventSlim())
            {
                Exception error = null;
                looper.Enqueue(() =>
                {
                    try
                    {
                        d(state);
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    finally
                    {
                        done.Set();
                    }
                }, 0);
                done.Wait();
                if (error != null)
                {
                    throw error;
                }
            }
        }

        public override void OperationStarted() => looper.OperationStarted();

        public override void OperationCompleted() => looper.OperationCompleted();

        public override SynchronizationContext CreateCopy() => this;
    }

    public class Handler : Java.Lang.Object
    {
        private readonly Looper looper;

        public Handler(Looper looper)
        {
            this.looper = looper ?? throw new ArgumentNullException(nameof(looper));
        }

        public Looper Looper => looper;

        /// <summary>
        /// Returns true even after Quit, when the action is queued but never run; Android returns
        /// false once the looper is quitting. PostDelayed does the same.
        /// </summary>
        public bool Post(Action action)
        {
            looper.Enqueue(action, 0);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            looper.Enqueue(action, delayMillis);
            return true;
        }
    }
}
