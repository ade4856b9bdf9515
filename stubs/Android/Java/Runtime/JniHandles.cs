// Stands in for the Java VM's reference table behind Mono.Android's JNI calls: a handle (IntPtr) is
// an entry that holds a "Java object" (a string, an array, an instance of a Java class played by a
// C# class under stubs/Pocketsphinx, or a managed peer that is its own Java object); and each Java
// object knows its managed peer, if it has one. A managed peer that is its own Java object (a view,
// a handler, a file) is held weakly, so it lives as long as C# code holds it, and its finalizer
// deletes its handle.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using Java.Interop;

namespace Android.Runtime
{
    internal static class JniHandles
    {
        static readonly object gate = new object();
        static readonly Dictionary<IntPtr, object> objects = new Dictionary<IntPtr, object>();
        static readonly ConditionalWeakTable<object, WeakReference<IJavaPeerable>> peers =
            new ConditionalWeakTable<object, WeakReference<IJavaPeerable>>();
        static long lastHandle;

        /// <summary>
        /// A new reference to the Java object; null gives the null handle.
        /// </summary>
        public static IntPtr NewRef(object javaObject)
        {
            if (javaObject == null)
                return IntPtr.Zero;

            var handle = new IntPtr(Interlocked.Increment(ref lastHandle) * 8);
            lock (gate)
            {
                objects.Add(handle, javaObject is IJavaPeerable ? new WeakEntry(javaObject) : javaObject);
            }
            return handle;
        }

        /// <summary>
        /// The Java object a handle refers to; the null handle gives null.
        /// </summary>
        public static object Get(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
                return null;

            lock (gate)
            {
                if (objects.TryGetValue(handle, out object entry))
                {
                    object javaObject = entry is WeakEntry weak ? weak.Target : entry;
                    if (javaObject != null)
                        return javaObject;
                }
            }
            throw new ArgumentException($"JNI ERROR: invalid or deleted reference 0x{handle.ToInt64():x}", nameof(handle));
        }

        public static void DeleteRef(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
                return;

            lock (gate)
            {
                objects.Remove(handle);
            }
        }

        public static IJavaPeerable FindPeer(object javaObject)
        {
            lock (gate)
            {
                return peers.TryGetValue(javaObject, out var reference) && reference.TryGetTarget(out var peer) ? peer : null;
            }
        }

        public static void SetPeer(object javaObject, IJavaPeerable peer)
        {
            lock (gate)
            {
                peers.AddOrUpdate(javaObject, new WeakReference<IJavaPeerable>(peer));
            }
        }

        /// <summary>
        /// Deletes a peer's own reference and, if the peer is still the one bound to its Java
        /// object, unbinds it.
        /// </summary>
        public static void RemovePeer(IntPtr handle, IJavaPeerable peer)
        {
            lock (gate)
            {
                if (!objects.Remove(handle, out object entry))
                    return;

                object javaObject = entry is WeakEntry weak ? weak.Target : entry;
                if (javaObject == null)
                    return;

                if (peers.TryGetValue(javaObject, out var reference)
                    && (!reference.TryGetTarget(out var bound) || ReferenceEquals(bound, peer)))
                {
                    peers.Remove(javaObject);
                }
            }
        }

        sealed class WeakEntry
        {
            readonly WeakReference<object> reference;

            public WeakEntry(object target)
            {
                reference = new WeakReference<object>(target);
            }

            public object Target => reference.TryGetTarget(out object target) ? target : null;
        }
    }
}
