// Stands in for Mono.Android's Java.Nio.ShortBuffer: a buffer over a short array with a position,
// read with relative Get calls.
using System;

namespace Java.Nio
{
    public class ShortBuffer : Java.Lang.Object
    {
        readonly short[] array;
        int position;

        ShortBuffer(short[] array)
        {
            this.array = array;
        }

        public static ShortBuffer Wrap(short[] array)
        {
            return new ShortBuffer(array ?? throw new ArgumentNullException(nameof(array)));
        }

        public ShortBuffer Rewind()
        {
            position = 0;
            return this;
        }

        public int Position()
        {
            return position;
        }

        public ShortBuffer Get(short[] dst)
        {
            return Get(dst, 0, dst.Length);
        }

        public ShortBuffer Get(short[] dst, int offset, int length)
        {
            // This stub has no limit, so the remaining count runs to the end of the array. A bad
            // offset or dst gives Array.Copy's exceptions, not Java's IndexOutOfBoundsException.
            if (length > array.Length - position)
                throw new BufferUnderflowException();
            Array.Copy(array, position, dst, offset, length);
            position += length;
            return this;
        }
    }

    public class BufferUnderflowException : Java.Lang.RuntimeException
    {
        public BufferUnderflowException()
            : base(null)
        {
        }
    }
}
