// Stands in for the Java side of the decoder library's SpeechRecognizerSetup
// (edu/zalvenix/pocketsphinx/SpeechRecognizerSetup): a fluent builder of the decoder's Config that
// makes the SpeechRecognizer.
using Android.Runtime;

namespace Pocketsphinx
{
    [JavaClass("edu/zalvenix/pocketsphinx/SpeechRecognizerSetup")]
    internal class SpeechRecognizerSetup
    {
        readonly Config config;

        SpeechRecognizerSetup(Config config)
        {
            this.config = config;
        }

        public static SpeechRecognizerSetup DefaultSetup()
        {
            return new SpeechRecognizerSetup(new Config());
        }

        public SpeechRecognizer GetRecognizer()
        {
            return new SpeechRecognizer(config);
        }

        public SpeechRecognizerSetup SetAcousticModel(Java.IO.File model)
        {
            config.SetString("-hmm", model.Path);
            return this;
        }

        public SpeechRecognizerSetup SetDictionary(Java.IO.File dictionary)
        {
            config.SetString("-dict", dictionary.Path);
            return this;
        }

        public SpeechRecognizerSetup SetKeywordThreshold(float threshold)
        {
            config.SetFloat("-kws_threshold", threshold);
            return this;
        }

        public SpeechRecognizerSetup SetBoolean(string key, bool value)
        {
            config.SetBoolean(key, value);
            return this;
        }

        public SpeechRecognizerSetup SetFloat(string key, double value)
        {
            config.SetFloat(key, value);
            return this;
        }
    }
}
