// Stands in for the Java side of the decoder library's Hypothesis
// (edu/zalvenix/pocketsphinx/Hypothesis): the words of a decoded utterance.
using Android.Runtime;

namespace Pocketsphinx
{
    [JavaClass("edu/zalvenix/pocketsphinx/Hypothesis")]
    internal class Hypothesis
    {
        readonly string hypstr;

        public Hypothesis(string hypstr)
        {
            this.hypstr = hypstr;
        }

        public string GetHypstr()
        {
            return hypstr;
        }
    }
}
