/*
 * Scales 16-bit little-endian PCM in place toward a target RMS. The gain is the target divided by
 * the current RMS from SampleService, capped by the gain that would lift the peak sample to
 * short.MaxValue.
 */
using System;

namespace VelroZa.Core.RawAudio
{
    public static class NormalizerService
    {
        public static void NormalizeAudio(ref byte[] audioBuffer, double desiredAverageRms)
        {
            var normalizeMultiplier = CalculateNormalizeMultiplier(audioBuffer, desiredAverageRms);
            AdjustAudioLoudness(ref audioBuffer, normalizeMultiplier);
        }

        public static double CalculateNormalizeMultiplier(byte[] audioBuffer, double normalizeAverageRms)
        {
            var currentRms = SampleService.GetRms(audioBuffer);
            var multiplier = normalizeAverageRms / currentRms;

            var possibleMultiplier = CalculateHighestPosibleMultiplier(audioBuffer);
            // Example: an RMS of 0.1 and a target of 0.2 ask for 2.0, but a peak of 20000 allows
            // only about 1.64, so 1.64 is returned.
            var multiplierWithNoClipping = multiplier < possibleMultiplier ? multiplier : possibleMultiplier;

            return multiplierWithNoClipping;
        }

        public static void AdjustAudioLoudness(ref byte[] audioBuffer, double multiplier)
        {
            // Steps by two bytes, so the buffer is expected to have an even length. Each product
            // is truncated toward zero by the cast to short.
            for (var i = 0; i < audioBuffer.Length; i += 2)
            {
                var sample = ByteConverter.GetShortFromLittleEndianBytes(audioBuffer, i);

                sample = (short)(sample * multiplier);

                var convertedValues = ByteConverter.GetLittleEndianBytesFromShort(sample);

                // Index 0 of the converted pair is the low byte and index 1 the high byte.
                audioBuffer[i] = convertedValues[convertedValues.Length - 2];
                audioBuffer[i + 1] = convertedValues[convertedValues.Length - 1];
            }
        }

        /// <summary>
        /// Calculates the multiplier for this audio buffer to reach the max possible volume without overdriving.
        /// </summary>
        /// <returns>The multiplier.</returns>
        /// <param name="audioBuffer">Buffer.</param>
        public static float CalculateHighestPosibleMultiplier(byte[] audioBuffer)
        {
            var highestAbs = SampleService.GetPeakAmplitudeAsAbsolute(audioBuffer);
            return CalculateHighestPosibleMultiplier(highestAbs);
        }

        /// <summary>
        /// Example: a peak of 16384 gives about 2.0.
        /// </summary>
        public static float CalculateHighestPosibleMultiplier(short audioBufferSample)
        {
            // 32768 is `1 << 15`. Do not let overflow happen.
            return (float)short.MaxValue / audioBufferSample;
        }
    }
}
