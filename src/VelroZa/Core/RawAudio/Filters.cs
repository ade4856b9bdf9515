using System;

namespace VelroZa.Core.RawAudio
{
    internal class Filters
    {
        /// <summary>
        /// A triangle with a peak of 1 at (samples - 1) / 2 that falls to 0 at a distance of
        /// (samples + 1) / 2. Example: with samples 5, value 2 gives 1 and value 0 gives 1/3.
        /// </summary>
        public static double Triangular(double value, double samples)
        {

            return 2.0 / (samples + 1) * ((samples + 1) / 2.0 - Math.Abs(value - ((samples - 1) / 2.0)));

        }

        //First-order FIR filter. This filter enhances the high frequencies
        //returns the preemphasis of the signal
        public static double[] EnhanceHighFrequencies(ref double[] signal)
        {
            // The first output stays 0 because it has no previous sample.
            double[] preemphasis = new double[signal.Length];

            for (int f = 1; f < signal.Length; f++)
                preemphasis[f] = signal[f] - 0.95 * signal[f - 1];

            return preemphasis;
        }
    }
}
