// Stands in for Mono.Android's Java.Lang.String (a Java string object; its handle refers to the
// text) with ICharSequence, and Java.Lang.IIterable.
using System;
using Android.Runtime;

namespace Java.Lang
{
    [Register("java/lang/String", DoNotGenerateAcw = true)]
    public sealed class String : Object, ICharSequence
    {
        public String(string original)
            : base(JNIEnv.NewString(original), JniHandleOwnership.TransferLocalRef)
        {
        }

        String(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        public override string ToString()
        {
            return JNIEnv.GetString(Handle, JniHandleOwnership.DoNotTransfer);
        }
    }

    public interface ICharSequence : IJavaObject
    {
    }

    public interface IIterable : IJavaObject
    {
        Java.Util.IIterator Iterator();
    }
}
