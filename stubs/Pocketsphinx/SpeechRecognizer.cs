// Stands in for the Java side of the decoder library's SpeechRecognizer
// (edu/zalvenix/pocketsphinx/SpeechRecognizer): it owns the Decoder made from the Config and adds
// searches to it. Its own microphone thread (StartListening) is not stood in for, as the app feeds
// the decoder itself, so there is never a recognition to cancel and no recorder to release.
using Android.Runtime;

namespace Pocketsphinx
{
    [JavaClass("edu/zalvenix/pocketsphinx/SpeechRecognizer")]
    internal class SpeechRecognizer
    {
        readonly Decoder decoder;

        public SpeechRecognizer(Config config)
        {
            decoder = new Decoder(config);
        }

        public Decoder GetDecoder()
        {
            return decoder;
        }

        public void AddGrammarSearch(string name, Java.IO.File file)
        {
            decoder.SetJsgfFile(name, file.Path);
        }

        /// <summary>
        /// Stops the recognition thread; false, as none is ever running.
        /// </summary>
        public bool Cancel()
        {
            return false;
        }

        public void Shutdown()
        {
        }
    }
}
