/*
 * Turns a spectrum array into cepstral-style features. For each frequency in a shared static
 * table, compute sums a triangular-weighted band of the signal, takes log10, then applies a cosine
 * transform. initMelFrequenciesRange rebuilds that table from a Nyquist value, which changes the
 * length and the bands of every later compute result.
 */
using System;

namespace VelroZa.Core.RawAudio
{
    internal class MFCC
    {
        private static double[] melWorkingFrequencies = new double[] { 10, 20, 90, 300, 680, 1270, 2030, 2970, 4050, 5250, 6570 };

        //Calculates the number of Mel filters in the melWorkingFrequencies
        public static int numMelFilters(int Nyquist)
        {
            double r = Nyquist;
            double range = mel(r);
            int numMels = 0;

            // Each pass halves the mel value, subtracts it from r, then takes mel of the new r.
            // The result is the number of passes made before r falls to 10 or below.
            while (r > 10)
            {
                numMels++;

                range /= 2;
                r -= range;
                range = mel(r);
            }

            return numMels;
        }

        //Calculates the melWorkingFrequencies in the MFCC class
        public static void initMelFrequenciesRange(int Nyquist)
        {
            double r = Nyquist;
            double range = mel(r);
            int numMels = numMelFilters(Nyquist);
            melWorkingFrequencies = new double[numMels];

            r = Nyquist;
            range = mel(r);

            int f = 0;
            double temp = 0;

            while (r > 10)
            {
                range /= 2;
                r -= range;
                range = mel(r);

                temp = Math.Round(r);

                // Slots fill from the end, so the first and highest r lands last. Each value
                // becomes the smallest multiple of 10, at least 10, that is not below temp - 10;
                // for example, temp 95 gives 90.
                melWorkingFrequencies[numMels - 1 - f] = 10;

                while (melWorkingFrequencies[numMels - 1 - f] < (temp - 10))
                    melWorkingFrequencies[numMels - 1 - f] += 10;

                f++;
            }
        }
        public static double[] compute(ref double[] signal)
        {
            double[] temp = new double[melWorkingFrequencies.Length];
            double[] features = new double[melWorkingFrequencies.Length];

            int center = 0;
            int start = 0;
            int end = 0;

            for (int i = 0; i < melWorkingFrequencies.Length; i++)
            {
                temp[i] = 0;

                // Band width grows with the mel value. For example, 1270 Hz gives a mel of about
                // 1166, so center is 117, start 59 and end 175, and the signal needs at least end
                // elements.
                center = (int)Math.Round(mel(melWorkingFrequencies[i]) / 10);
                start = center - center / 2;
                end = center + (center / 2);

                for (int k = start; k < end; k++)
                    temp[i] += signal[k] * Filters.Triangular(k - start, end - start);

                temp[i] = (temp[i] > 0) ? Math.Log10(Math.Abs(temp[i])) : 0;

            }

            for (int m = 0; m < melWorkingFrequencies.Length; m++)
            {
                for (int n = 0; n < melWorkingFrequencies.Length; n++)
                    features[m] = features[m] + (temp[n] * Math.Cos(Math.PI * m / melWorkingFrequencies.Length * (n - 0.5)));
                features[m] *= Math.Sqrt(2.0 / melWorkingFrequencies.Length);
            }

            return features;
        }

        
        public static double mel(double value)
        {

            //Calculating the value of the Mel function
            return 2595 * Math.Log10(1 + value / 700);
        }

        
        public static double melinv(double value)
        {

            //Calculating the value of the inverse Mel function
            return 700 * (Math.Pow(10, value / 2595) - 1);
        }


    }
}
