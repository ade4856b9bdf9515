// Stands in for the Java side of the decoder library's Decoder (edu/zalvenix/pocketsphinx/Decoder):
// a libpocketsphinx decoder (ps_decoder_t) made from a Config. Its n-best iterators read the
// lattice of the last utterance, so the ones still open are freed before the next utterance starts.
using System;
using System.Runtime.InteropServices;
using Android.Runtime;

namespace Pocketsphinx
{
    [JavaClass("edu/zalvenix/pocketsphinx/Decoder")]
    internal class Decoder
    {
        readonly object gate = new object();
        readonly IntPtr decoder;
        NBestList openNbest;

        public Decoder(Config config)
        {
            IntPtr arguments = config.Parse();
            decoder = NativeMethods.ps_init(arguments);
            // The decoder keeps its own reference to the arguments.
            NativeMethods.cmd_ln_free_r(arguments);
            if (decoder == IntPtr.Zero)
                throw new Java.Lang.RuntimeException("Decoder_Decoder returned -1");
        }

        ~Decoder()
        {
            openNbest?.Free();
            NativeMethods.ps_free(decoder);
        }

        public string GetSearch()
        {
            lock (gate)
            {
                return Marshal.PtrToStringUTF8(NativeMethods.ps_get_search(decoder));
            }
        }

        public void SetSearch(string name)
        {
            lock (gate)
            {
                Check(NativeMethods.ps_set_search(decoder, name), "setSearch");
            }
        }

        public void SetJsgfFile(string name, string path)
        {
            lock (gate)
            {
                Check(NativeMethods.ps_set_jsgf_file(decoder, name, path), "setJsgfFile");
            }
        }

        public void StartUtt()
        {
            lock (gate)
            {
                openNbest?.Free();
                openNbest = null;
                Check(NativeMethods.ps_start_utt(decoder), "startUtt");
            }
        }

        public int ProcessRaw(short[] data, long nSamples, bool noSearch, bool fullUtt)
        {
            if (nSamples < 0 || nSamples > data.Length)
                throw new ArgumentOutOfRangeException(nameof(nSamples), $"{nSamples} samples asked of an array of {data.Length}");
            lock (gate)
            {
                return Check(NativeMethods.ps_process_raw(decoder, data, (UIntPtr)nSamples, noSearch ? 1 : 0, fullUtt ? 1 : 0), "processRaw");
            }
        }

        public void EndUtt()
        {
            lock (gate)
            {
                Check(NativeMethods.ps_end_utt(decoder), "endUtt");
            }
        }

        /// <summary>
        /// The best hypothesis of the utterance; null if there is none.
        /// </summary>
        public Hypothesis Hyp()
        {
            lock (gate)
            {
                IntPtr hypstr = NativeMethods.ps_get_hyp(decoder, out _);
                return hypstr == IntPtr.Zero ? null : new Hypothesis(Marshal.PtrToStringUTF8(hypstr));
            }
        }

        /// <summary>
        /// The n-best hypotheses of the utterance from its lattice; null if there is none.
        /// </summary>
        public NBestList Nbest()
        {
            lock (gate)
            {
                IntPtr nbest = NativeMethods.ps_nbest(decoder);
                if (nbest == IntPtr.Zero)
                    return null;
                openNbest?.Free();
                openNbest = new NBestList(gate, nbest);
                return openNbest;
            }
        }

        static int Check(int result, string method)
        {
            if (result < 0)
                throw new Java.Lang.RuntimeException($"Decoder_{method} returned {result}");
            return result;
        }
    }
}
