// Stands in for Mono.Android's Android.Runtime.JNIEnv: the JNI calls the generated binding code
// makes, on the handle table of JniHandles (strings and arrays are Java objects of their own; an
// array handle refers to a copy, as a Java array would be).
using System;

namespace Android.Runtime
{
    public static class JNIEnv
    {
        public static IntPtr NewString(string text)
        {
            return JniHandles.NewRef(text);
        }

        public static string GetString(IntPtr handle, JniHandleOwnership transfer)
        {
            if (handle == IntPtr.Zero)
                return null;

            string text = JniHandles.Get(handle).ToString();
            if (transfer != JniHandleOwnership.DoNotTransfer)
                JniHandles.DeleteRef(handle);
            return text;
        }

        public static void DeleteLocalRef(IntPtr handle)
        {
            JniHandles.DeleteRef(handle);
        }

        public static IntPtr ToLocalJniHandle(IJavaObject value)
        {
            return value == null || value.Handle == IntPtr.Zero ? IntPtr.Zero : JniHandles.NewRef(JniHandles.Get(value.Handle));
        }

        public static IntPtr NewArray(short[] array)
        {
            return array == null ? IntPtr.Zero : JniHandles.NewRef(array.Clone());
        }

        public static Array GetArray(IntPtr handle, JniHandleOwnership transfer, Type elementType)
        {
            if (handle == IntPtr.Zero)
                return null;

            var source = (Array)JniHandles.Get(handle);
            Array array = Array.CreateInstance(elementType, source.Length);
            Array.Copy(source, array, source.Length);
            if (transfer != JniHandleOwnership.DoNotTransfer)
                JniHandles.DeleteRef(handle);
            return array;
        }

        /// <summary>
        /// Copies the Java array back into the managed one (after a call that may have changed it).
        /// </summary>
        public static void CopyArray(IntPtr source, short[] destination)
        {
            var array = (short[])JniHandles.Get(source);
            Array.Copy(array, destination, Math.Min(array.Length, destination.Length));
        }

        public static void CopyArray(short[] source, IntPtr destination)
        {
            var array = (short[])JniHandles.Get(destination);
            Array.Copy(source, array, Math.Min(array.Length, source.Length));
        }
    }

    public static class JNINativeWrapper
    {
        /// <summary>
        /// The delegate Java would call back through; without a Java VM nothing calls it, so it is
        /// handed back as it is.
        /// </summary>
        public static Delegate CreateDelegate(Delegate dlg)
        {
            return dlg ?? throw new ArgumentNullException(nameof(dlg));
        }
    }
}
