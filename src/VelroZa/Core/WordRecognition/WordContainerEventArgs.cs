/*
 * Carries one WordContainer through word events; only the constructor sets the container.
 */
namespace VelroZa.Core.WordRecognition
{
    internal class WordContainerEventArgs
    {
        public WordContainer WordContainer { get; private set; }

        public WordContainerEventArgs(WordContainer wordContainer)
        {
            WordContainer = wordContainer;
        }
    }
}
