/*
 * Holds one block of recorded audio, a copy of it scaled by a normalize multiplier, and the RMS
 * and peak measured on that scaled copy. Re-normalizing always starts again from the original
 * bytes, so repeated changes don't compound. On construction it applies the multiplier used last
 * and compares its RMS with the previous block's to classify loudness as increasing, decreasing,
 * stable or undefined.
 */
using System;
using VelroZa.Core.RawAudio;
using VelroZa.Core.Settings;

namespace VelroZa.Core.WordRecognition
{
    internal class AudioSampleContainer
    {
        private readonly byte[] originalAudioBytes;

        public byte[] AudioBytes { get; private set; }

        public double Rms { get; private set; }

        public short HighestPeak { get; private set; }

        public double NormalizeMultiplier { get; private set; }

        public AudioSampleContainer(byte[] audioBytes, double previousAudioSampleContainerRms, double previousUsedAudioSampleContainerMultiplier)
        {
            originalAudioBytes = audioBytes;
            SetNormalizeMultiplier(previousUsedAudioSampleContainerMultiplier);
            // Must follow SetNormalizeMultiplier, which computes the Rms this comparison reads.
            Movement = GetLoudnessMovement(previousAudioSampleContainerRms);
        }

        public LoudnessMovement Movement { get; private set; }

        public bool IsSilent => Rms < RecognitionParameters.SilentRmsThreshold;

        public void SetNormalizeMultiplier(double normalizeMultiplier)
        {
            // Changes under 0.01 are ignored, e.g. 1.005 after 1.0 keeps the current bytes and
            // measurements. NormalizeMultiplier starts at 0, so on a new container a multiplier
            // within 0.01 of 0 returns here, leaving AudioBytes null and Rms 0.
            if (IsNormalizeMultiplierEqual(normalizeMultiplier))
                return;

            NormalizeMultiplier = normalizeMultiplier;
            NormalizeAudioBytes();
            CalculateSampleCharacteristics();
        }

        private void NormalizeAudioBytes()
        {
            var normalizedBytes = new byte[originalAudioBytes.Length];
            originalAudioBytes.CopyTo(normalizedBytes, 0);

            // A multiplier equal to the calibration minimum leaves the copy unscaled.
            if (!IsNormalizeMultiplierEqual(RecognitionParameters.CalibrationMinimumMultiplier))
            {
                NormalizerService.AdjustAudioLoudness(ref normalizedBytes, NormalizeMultiplier);
            }

            AudioBytes = normalizedBytes;
        }

        private void CalculateSampleCharacteristics()
        {
            Rms = SampleService.GetRms(AudioBytes);
            HighestPeak = SampleService.GetPeakAmplitudeAsAbsolute(AudioBytes);
        }

        private LoudnessMovement GetLoudnessMovement(double previousRms)
        {
            // A previous RMS of 0 or less, such as when there is no earlier block, gives
            // Undefined.
            if (previousRms <= 0d)
                return LoudnessMovement.Undefined;

            if (Math.Abs(Rms - previousRms) < RecognitionParameters.RmsToleranceForLoudnessStableMovementState)
                return LoudnessMovement.Stable;

            return Rms > previousRms ? LoudnessMovement.Increasing : LoudnessMovement.Decreasing;
        }

        private bool IsNormalizeMultiplierEqual(double multiplier)
        {
            return Math.Abs(NormalizeMultiplier - multiplier) < 0.01;
        }

        public enum LoudnessMovement
        {
            Undefined,
            Increasing,
            Decreasing,
            Stable
        };
    }
}
