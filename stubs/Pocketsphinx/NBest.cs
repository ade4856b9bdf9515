// Stands in for the Java side of the decoder library's n-best classes (edu/zalvenix/pocketsphinx/
// NBestList, NBestIterator, NBest): libpocketsphinx's one-pass n-best iterator (ps_nbest_t) over
// the lattice of the last utterance, read one hypothesis at a time.
using System;
using System.Runtime.InteropServices;
using Android.Runtime;

namespace Pocketsphinx
{
    [JavaClass("edu/zalvenix/pocketsphinx/NBestList")]
    internal class NBestList
    {
        readonly object decoderGate;
        IntPtr nbest;

        public NBestList(object decoderGate, IntPtr nbest)
        {
            this.decoderGate = decoderGate;
            this.nbest = nbest;
        }

        public NBestIterator Iterator()
        {
            return new NBestIterator(this);
        }

        internal bool HasCurrent
        {
            get
            {
                lock (decoderGate)
                {
                    return nbest != IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// The hypothesis the native iterator is on, then moves it on.
        /// </summary>
        internal NBest Take()
        {
            lock (decoderGate)
            {
                if (nbest == IntPtr.Zero)
                    throw new Java.Lang.RuntimeException("NoSuchElementException: no more hypotheses");
                IntPtr hypstr = NativeMethods.ps_nbest_hyp(nbest, out int score);
                var item = new NBest(Marshal.PtrToStringUTF8(hypstr), score);
                nbest = NativeMethods.ps_nbest_next(nbest);
                return item;
            }
        }

        /// <summary>
        /// Frees the native iterator if it is not at its end (called by the decoder, under its lock).
        /// </summary>
        internal void Free()
        {
            if (nbest != IntPtr.Zero)
                NativeMethods.ps_nbest_free(nbest);
            nbest = IntPtr.Zero;
        }
    }

    [JavaClass("edu/zalvenix/pocketsphinx/NBestIterator")]
    internal class NBestIterator
    {
        readonly NBestList list;

        public NBestIterator(NBestList list)
        {
            this.list = list;
        }

        public bool HasNext()
        {
            return list.HasCurrent;
        }

        public NBest Next()
        {
            return list.Take();
        }
    }

    [JavaClass("edu/zalvenix/pocketsphinx/NBest")]
    internal class NBest
    {
        readonly string hypstr;
        readonly int score;

        public NBest(string hypstr, int score)
        {
            this.hypstr = hypstr;
            this.score = score;
        }

        public string GetHypstr()
        {
            return hypstr;
        }

        public int GetScore()
        {
            return score;
        }
    }
}
