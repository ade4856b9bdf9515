// Stands in for Mono.Android's Android.Runtime.IJavaObject (a managed object with a Java object
// behind it) and JniHandleOwnership (who owns a handle passed to a peer).
using System;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
    }

    public static class Extensions
    {
        /// <summary>
        /// The object itself if it is already a TResult, else a peer of that type for the same
        /// Java object; InvalidCastException if the Java object's class is not one.
        /// </summary>
        public static TResult JavaCast<TResult>(this IJavaObject instance)
            where TResult : class, IJavaObject
        {
            if (instance == null)
                return null;
            if (instance is TResult result)
                return result;
            return Java.Lang.Object.GetObject<TResult>(instance.Handle, JniHandleOwnership.DoNotTransfer);
        }
    }
}
