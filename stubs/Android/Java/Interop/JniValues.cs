// Stands in for Java.Interop's JniObjectReference (a handle as the binding code passes it on),
// JniArgumentValue (one JNI call argument: a value or a handle) and IJavaPeerable (a managed peer).
using System;
using System.Runtime.InteropServices;

namespace Java.Interop
{
    public struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }
    }

    [StructLayout(LayoutKind.Explicit)]
    public struct JniArgumentValue
    {
        [FieldOffset(0)] internal bool z;
        [FieldOffset(0)] internal sbyte b;
        [FieldOffset(0)] internal char c;
        [FieldOffset(0)] internal short s;
        [FieldOffset(0)] internal int i;
        [FieldOffset(0)] internal long j;
        [FieldOffset(0)] internal float f;
        [FieldOffset(0)] internal double d;
        [FieldOffset(0)] internal IntPtr l;

        /// <summary>
        /// This stub has only six constructors. The b, c and s fields get none, unlike
        /// Java.Interop, which also has constructors for sbyte, char, short and JniObjectReference.
        /// </summary>
        public JniArgumentValue(bool value)
        {
            this = default;
            z = value;
        }

        public JniArgumentValue(int value)
        {
            this = default;
            i = value;
        }

        public JniArgumentValue(long value)
        {
            this = default;
            j = value;
        }

        public JniArgumentValue(float value)
        {
            this = default;
            f = value;
        }

        public JniArgumentValue(double value)
        {
            this = default;
            d = value;
        }

        public JniArgumentValue(IntPtr value)
        {
            this = default;
            l = value;
        }
    }

    public interface IJavaPeerable : IDisposable
    {
        JniObjectReference PeerReference { get; }
    }
}
