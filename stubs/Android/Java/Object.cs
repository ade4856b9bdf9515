// Stands in for Mono.Android's Java.Lang.Object: the managed peer of a Java object. Its handle is
// an entry of the JNI stand-in's handle table (Android.Runtime.JniHandles). An object made in C#
// (a view, an activity, a listener) is its own Java object, as a Java callable wrapper would be;
// an object made through a binding's (IntPtr, JniHandleOwnership) constructor is the peer of a
// Java object played by a class under stubs/Pocketsphinx.
using System;
using System.Reflection;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    public class Object : IJavaObject, IJavaPeerable, IDisposable
    {
        public Object()
        {
            SetHandle(JniHandles.NewRef(this), JniHandleOwnership.TransferLocalRef);
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            SetHandle(handle, transfer);
        }

        ~Object()
        {
            ReleaseHandle();
        }

        public IntPtr Handle { get; private set; }

        public JniObjectReference PeerReference => new JniObjectReference(Handle);

        public virtual JniPeerMembers JniPeerMembers => null;

        protected virtual IntPtr ThresholdClass => IntPtr.Zero;

        protected virtual Type ThresholdType => GetType();

        /// <summary>
        /// Binds this peer to the Java object of the handle. With DoNotTransfer the caller keeps
        /// its reference and the peer takes a reference of its own; otherwise the peer takes the
        /// given reference over.
        /// </summary>
        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            ReleaseHandle();
            if (value == IntPtr.Zero)
                return;

            object javaObject = JniHandles.Get(value);
            Handle = transfer == JniHandleOwnership.DoNotTransfer ? JniHandles.NewRef(javaObject) : value;
            JniHandles.SetPeer(javaObject, this);
        }

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer)
            where T : class, IJavaObject
        {
            return GetObject<T>(handle, transfer);
        }

        /// <summary>
        /// The managed peer of the Java object behind the handle: the one already bound to it, or
        /// a new one of the most derived bound class (found by the Java class name in the
        /// [Register] attributes), made through its (IntPtr, JniHandleOwnership) constructor.
        /// </summary>
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer)
            where T : class, IJavaObject
        {
            if (handle == IntPtr.Zero)
                return null;

            object javaObject = JniHandles.Get(handle);
            if (JniHandles.FindPeer(javaObject) is T peer)
            {
                if (transfer != JniHandleOwnership.DoNotTransfer)
                    JniHandles.DeleteRef(handle);
                return peer;
            }

            Type peerType = JavaClasses.PeerTypeFor(javaObject, typeof(T));
            return (T)Activator.CreateInstance(peerType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, new object[] { handle, transfer }, null);
        }

        public static implicit operator Object(string value)
        {
            return value == null ? null : new String(value);
        }

        public void Dispose()
        {
            Dispose(true);
            ReleaseHandle();
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        void ReleaseHandle()
        {
            IntPtr handle = Handle;
            if (handle == IntPtr.Zero)
                return;

            Handle = IntPtr.Zero;
            JniHandles.RemovePeer(handle, this);
        }
    }
}
