/*
 * Parses text made of labels followed by numbers into a label-to-number dictionary.
 */
using System.Collections.Generic;
using System.Text;

namespace VelroZa.Core.Common
{
    public static class DictionaryHelper
    {
        /// <summary>
        /// Each run of non-digits becomes a key, and the digit run after it becomes its value:
        /// "a12b3" gives a=12 and b=3, and "ab1" gives ab=1. A repeated label makes Dictionary.Add
        /// throw.
        /// </summary>
        public static Dictionary<string, int> SplitValues(string input)
        {
            var dic = new Dictionary<string, int>();
            var noneDigits = new StringBuilder();
            var digits = new StringBuilder();

            foreach (var c in input)
            {
                if (char.IsDigit(c))
                {
                    digits.Append(c);
                }
                else
                {
                    FlushToDictionary(dic, noneDigits, digits);

                    noneDigits.Append(c);
                }
            }
            FlushToDictionary(dic, noneDigits, digits);

            return dic;
        }

        private static void FlushToDictionary(Dictionary<string, int> dic, StringBuilder noneDigits,
            StringBuilder digits)
        {
            if (noneDigits.Length == 0 || digits.Length == 0)
            {
                return;
            }

            // A number too large for int fails TryParse, so that pair is dropped while both
            // buffers are still cleared.
            if (int.TryParse(digits.ToString(), out var value))
            {
                dic.Add(noneDigits.ToString(), value);
            }

            noneDigits.Clear();
            digits.Clear();
        }
    }
}
