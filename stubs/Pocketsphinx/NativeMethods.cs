// Stands in for the JNI glue of the decoder library (edu.zalvenix.pocketsphinx's native part): the
// functions of Debian's libpocketsphinx3 / libsphinxbase3 (0.8+5prealpha) the Java side calls.
using System;
using System.Runtime.InteropServices;

namespace Pocketsphinx
{
    internal static class NativeMethods
    {
        const string PocketSphinx = "libpocketsphinx.so.3";
        const string SphinxBase = "libsphinxbase.so.3";

        [DllImport(PocketSphinx)]
        public static extern IntPtr ps_args();

        [DllImport(SphinxBase)]
        public static extern IntPtr cmd_ln_parse_r(IntPtr inoutCmdln, IntPtr defn, int argc, IntPtr[] argv, int strict);

        [DllImport(SphinxBase)]
        public static extern int cmd_ln_free_r(IntPtr cmdln);

        [DllImport(PocketSphinx)]
        public static extern IntPtr ps_init(IntPtr config);

        [DllImport(PocketSphinx)]
        public static extern int ps_free(IntPtr ps);

        [DllImport(PocketSphinx)]
        public static extern int ps_set_jsgf_file(IntPtr ps, [MarshalAs(UnmanagedType.LPUTF8Str)] string name,
            [MarshalAs(UnmanagedType.LPUTF8Str)] string path);

        [DllImport(PocketSphinx)]
        public static extern int ps_set_search(IntPtr ps, [MarshalAs(UnmanagedType.LPUTF8Str)] string name);

        [DllImport(PocketSphinx)]
        public static extern IntPtr ps_get_search(IntPtr ps);

        [DllImport(PocketSphinx)]
        public static extern int ps_start_utt(IntPtr ps);

        [DllImport(PocketSphinx)]
        public static extern int ps_process_raw(IntPtr ps, short[] data, UIntPtr nSamples, int noSearch, int fullUtt);

        [DllImport(PocketSphinx)]
        public static extern int ps_end_utt(IntPtr ps);

        [DllImport(PocketSphinx)]
        public static extern IntPtr ps_get_hyp(IntPtr ps, out int bestScore);

        /// <summary>
        /// The n-best iterator of the last utterance, already on its first hypothesis; null if
        /// there is none.
        /// </summary>
        [DllImport(PocketSphinx)]
        public static extern IntPtr ps_nbest(IntPtr ps);

        /// <summary>
        /// The iterator moved on; null at the end, when the iterator has freed itself.
        /// </summary>
        [DllImport(PocketSphinx)]
        public static extern IntPtr ps_nbest_next(IntPtr nbest);

        [DllImport(PocketSphinx)]
        public static extern IntPtr ps_nbest_hyp(IntPtr nbest, out int score);

        [DllImport(PocketSphinx)]
        public static extern void ps_nbest_free(IntPtr nbest);
    }
}
