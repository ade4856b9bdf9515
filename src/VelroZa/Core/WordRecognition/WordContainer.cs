/*
 * Collects the audio blocks of one word in order, keeping the first block's RMS, the highest RMS
 * and where it occurs. All blocks can be re-normalized together with a new multiplier, and
 * GetAudioBytesCopy joins their normalized bytes into one array. Adding and re-normalizing share a
 * lock.
 */
using System;
using System.IO;
using VelroZa.Core.Recorder;
using VelroZa.Core.SpeechRecognition;

namespace VelroZa.Core.WordRecognition
{
    internal class WordContainer
    {
        private double usedNormalizeMultiplier;

        public AudioSampleContainer[] AudioSamples => audioSamples;

        /// <summary>
        /// Counts stored blocks, not bytes, and is the next free index in audioSamples.
        /// </summary>
        public int MemmorySize { get; private set; } = 0;

        public double StartRms { get; private set; }

        public double HighestRms { get; private set; }

        public int HighestRmsPosition { get; private set; }

        public int AmountOfSamplesBetweenPreviousWord { get; private set; }

        public double MultiplierRecommendedForHypothesizing { get; set; }

        public double AverageRms { get; set; }

        public SphinxHypotheses Hypotheses { get; set; }

        private AudioSampleContainer[] audioSamples = new AudioSampleContainer[10];
        private readonly object syncRoot = new object();

        public WordContainer(int amountOfSamplesBetweenPreviousWord)
        {
            AmountOfSamplesBetweenPreviousWord = amountOfSamplesBetweenPreviousWord;
        }

        public void AddAudioContainer(AudioSampleContainer container)
        {
            lock (syncRoot)
            {
                if (MemmorySize == 0)
                {
                    StartRms = container.Rms;
                    usedNormalizeMultiplier = container.NormalizeMultiplier;
                }

                if (MemmorySize == audioSamples.Length)
                {
                    // Capacity grows in steps of ten: the eleventh block enlarges the array to 20.
                    Array.Resize(ref audioSamples, audioSamples.Length + 10);
                }

                audioSamples[MemmorySize] = container;
                UpdateHighestRms(container, MemmorySize);
                MemmorySize++;
            }
        }

        public void SetMultipliersForAllSamples(double multiplier)
        {
            // A multiplier within 0.001 of the one in use is ignored.
            if (Math.Abs(usedNormalizeMultiplier - multiplier) < 0.001)
                return;

            usedNormalizeMultiplier = multiplier;

            lock (syncRoot)
            {
                foreach (var audioSampleContainer in audioSamples)
                {
                    audioSampleContainer?.SetNormalizeMultiplier(multiplier);
                }
            }

            if (MemmorySize > 0)
            {
                // The first block's RMS was recomputed with the new multiplier, so StartRms is
                // read again.
                StartRms = audioSamples[0].Rms;
            }

        }

        public byte[] GetAudioBytesCopy()
        {
            if (audioSamples.Length != MemmorySize)
            {
                // Trims the trailing empty slots so the loop below sees only stored blocks; a
                // later add grows the array again because MemmorySize then equals its length. With
                // no blocks the result is an empty array.
                Array.Resize(ref audioSamples, MemmorySize);
            }

            var stream = new MemoryStream();
            foreach (var block in audioSamples)
            {
                stream.Write(block.AudioBytes, 0, block.AudioBytes.Length);
            }

            return stream.ToArray();
        }

        private void UpdateHighestRms(AudioSampleContainer newContainer, int newContainerPosition)
        {
            // Strict comparison keeps the earliest position when two blocks share the highest RMS.
            if (HighestRms < newContainer.Rms)
            {
                HighestRms = newContainer.Rms;
                HighestRmsPosition = newContainerPosition;
            }
        }
    }
}
