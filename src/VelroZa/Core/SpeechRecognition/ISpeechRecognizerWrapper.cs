/*
 * Wraps a speech recognizer that yields N-best hypotheses for raw audio bytes, with explicit
 * Initialize and Dispose calls.
 */
namespace VelroZa.Core.SpeechRecognition
{
    internal interface ISpeechRecognizerWrapper
    {
        void Initialize();

        bool IsInitialized { get; }

        SphinxHypotheses GetNbest(byte[] audioBytes, int maximumNBestIterations);

        void Dispose();
    }
}
