/*
 * Measures the loudness of 16-bit little-endian PCM. Samples are divided by 32768 into roughly -1
 * to 1, then combined into RMS or peak values and converted to decibels with 20·log10, with -96 dB
 * as the floor for silence. NormalizerService uses GetRms and GetPeakAmplitudeAsAbsolute to build
 * its gain.
 */
using System;

namespace VelroZa.Core.RawAudio
{
    internal static class SampleService
    {
        public static readonly double HighestPosibleAbsoluteAmplitude = 32768;

        public static readonly double LowestPossibleDecibel = -96;
        /// <summary>
        /// 10^(-96/20) is about 1.6e-5, which the cast to short truncates to 0.
        /// </summary>
        public static readonly short LowestPossibleAmplitude = (short)SampleService.ConvertDecibelToRms(LowestPossibleDecibel);

        public static double GetDecibelByUsingRms(byte[] audioBuffer)
        {
            return ConvertRmsToDecibel(GetRms(audioBuffer));
        }

        public static double GetPeakDecibel(byte[] audioBuffer)
        {
            var highestAmplitude = GetPeakAmplitudeAsAbsolute(audioBuffer);
            
            // Make range from 0 and 1
            double highestAmplitudeRms = highestAmplitude / SampleService.HighestPosibleAbsoluteAmplitude;

            // Example: a peak of 16384 gives 0.5, which is about -6.02 dB.
            return SampleService.ConvertRmsToDecibel(highestAmplitudeRms);
        }

        public static double GetRms(byte[] audioBuffer)
        {
            var amplitudeSum = 0d;

            // The bound Length - 1 skips a trailing odd byte, while the divisor below still counts
            // Length / 2 samples.
            for (var i = 0; i < audioBuffer.Length - 1; i += 2)
            {
                var sample = ByteConverter.GetShortFromLittleEndianBytes(audioBuffer, i);

                // Making range from 0 - 1 without overflowing
                double sampleRms = sample / HighestPosibleAbsoluteAmplitude;

                amplitudeSum += sampleRms * sampleRms;
            }

            // Example: samples 16384 and -16384 give 0.25 + 0.25; divided by 2 and rooted, that is
            // 0.5. An empty buffer gives 0/0, which is NaN.
            return Math.Sqrt(amplitudeSum / (audioBuffer.Length / 2));
        }

        public static double GetRms(short[] audioBuffer)
        {
            var amplitudeSum = 0d;

            for (var i = 0; i < audioBuffer.Length; i++)
            {
                var sample = audioBuffer[i];

                // Making range from 0 - 1
                double sampleRms = sample / HighestPosibleAbsoluteAmplitude;

                amplitudeSum += sampleRms * sampleRms;
            }

            return Math.Sqrt(amplitudeSum / audioBuffer.Length);
        }

        /// <summary>
        /// Gets the peak amplitude as absolute.
        /// </summary>
        /// <returns>The peak amplitude as absolute from 0 to 32768.</returns>
        /// <param name="audioBuffer">Audio buffer where two bytes (in little endian) shall count as one sample.</param>
        public static short GetPeakAmplitudeAsAbsolute(byte[] audioBuffer)
        {
            short highestAmplitude = 0;

            for (var i = 0; i < audioBuffer.Length - 1; i += 2)
            {
                var sample = ByteConverter.GetShortFromLittleEndianBytes(audioBuffer, i);

                // Math.Abs would overflow when sample is Int16.MinValue
                if (sample == Int16.MinValue)
                {
                    // Raising -32768 to -32767 keeps the absolute value within short, so the
                    // result never exceeds 32767.
                    sample++;
                }

                var sampleAbsolute = Math.Abs(sample);
                if (sampleAbsolute > highestAmplitude)
                {
                    highestAmplitude = sampleAbsolute;
                }
            }

            // A peak at or below LowestPossibleAmplitude is returned as that floor.
            if (highestAmplitude <= LowestPossibleAmplitude)
            {
                return LowestPossibleAmplitude;
            }

            return highestAmplitude;
        }

        /// <summary>
        /// Converts the root mean squared value to decibel.
        /// </summary>
        /// <returns>The rms to decibel.</returns>
        /// <param name="rms">Rms squared to covert to decibel.</param>
        public static double ConvertRmsToDecibel(double rms)
        {
            // Avoid -Infinity for silence
            if (rms == 0)
            {
                return SampleService.LowestPossibleDecibel;
            }

            return 20 * Math.Log10(rms);
        }

        public static double ConvertDecibelToRms(double decibel)
        {
            if (decibel == 0)
            {
                return 1;
            }


            // Example: -20 dB gives 0.1. The zero check returns the same 1 the formula would.
            return Math.Pow(10, decibel / 20);
        }

        public static double ConvertRmsToSingleAmplitude(double rms)
        {
            // Squares the RMS before scaling, the inverse of ConvertSingleAmplitudeToRms: 0.5
            // becomes 8192, and 8192 converts back to 0.5.
            return rms * rms * SampleService.HighestPosibleAbsoluteAmplitude;
        }

        public static double ConvertSingleAmplitudeToRms(double amplitude)
        {
            double xNormalized = amplitude / SampleService.HighestPosibleAbsoluteAmplitude;
            return Math.Sqrt(xNormalized);
        }
    }
}
