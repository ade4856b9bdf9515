// Stands in for the Java side of the decoder library's Config (edu/zalvenix/pocketsphinx/Config):
// the decoder's command-line arguments, parsed by sphinxbase against pocketsphinx's argument
// definitions when a decoder is made from them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using Android.Runtime;

namespace Pocketsphinx
{
    [JavaClass("edu/zalvenix/pocketsphinx/Config")]
    internal class Config
    {
        readonly List<KeyValuePair<string, string>> arguments = new List<KeyValuePair<string, string>>();

        public void SetString(string key, string value)
        {
            arguments.RemoveAll(argument => argument.Key == key);
            arguments.Add(new KeyValuePair<string, string>(key, value));
        }

        public void SetBoolean(string key, bool value)
        {
            SetString(key, value ? "yes" : "no");
        }

        public void SetFloat(string key, double value)
        {
            SetString(key, value.ToString("R", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// A new native cmd_ln_t of the arguments; the caller frees it.
        /// </summary>
        internal IntPtr Parse()
        {
            string[] argv = arguments.SelectMany(argument => new[] { argument.Key, argument.Value }).ToArray();
            IntPtr[] nativeArgv = argv.Select(Marshal.StringToCoTaskMemUTF8).ToArray();
            IntPtr config;
            try
            {
                config = NativeMethods.cmd_ln_parse_r(IntPtr.Zero, NativeMethods.ps_args(), nativeArgv.Length, nativeArgv, 0);
            }
            finally
            {
                foreach (IntPtr arg in nativeArgv)
                    Marshal.FreeCoTaskMem(arg);
            }
            if (config == IntPtr.Zero)
                throw new Java.Lang.RuntimeException("Config: invalid arguments " + string.Join(" ", argv));
            return config;
        }
    }
}
