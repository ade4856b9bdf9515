/*
 * Shared tuning values for speech recognition: thresholds, calibration ranges, sample counts and
 * feature switches. Two are settable properties, most are public static fields that any code can
 * reassign at runtime, and a few are constants fixed at compile time.
 */
using System;

namespace VelroZa.Core.Settings
{
    internal static class RecognitionParameters
    {
        /// <summary>
        /// There is no initializer, so this reads 0.0 until something assigns it.
        /// </summary>
        public static double SilentRmsThreshold { get; set; }

        public static TimeSpan GoodQualityTimespanThreshold = TimeSpan.FromSeconds(7);

        public static double MaximumValidNormalizedWord = 2.5;

        public static double CalibrationMinimumRequiredRMS = 0.18;
        public static double CalibrationNormalizeRMS = 0.2;
        /// <summary>
        /// Calibration time range runs from a minimum of 2 s to a maximum of 5 s.
        /// </summary>
        public static int CalibrationMinimumTimeInSeconds = 2;
        public static int CalibrationMaximumTimeInSeconds = 5;

        /// <summary>
        /// Multiplier range runs from 1 to 5; the buffer factor 0.98 sits just below 1.
        /// </summary>
        public static double CalibrationMinimumMultiplier = 1;
        public static double CalibrationMaximumMultiplier = 5;
        public static double CalibrationMultiplierBufferFactor = 0.98;

        public static TimeSpan MaximumValidMoodTimespan = TimeSpan.FromSeconds(20);
        public static TimeSpan MaximumMoodControllerWarmUpTime = TimeSpan.FromSeconds(3);

        public static double NormalizeReferenceRms = 0.05;

        /// <summary>
        /// Starts at 1 and can be replaced at runtime.
        /// </summary>
        public static double MicrophoneInputNormalizeMultiplier { get; set; } = 1;

        public static int MaximumSampleCount = 50;
        public static int MinimalSampleCount = 2;
        public static double RmsToleranceForLoudnessStableMovementState = 0.001;

        /// <summary>
        /// Constants are copied into the code that reads them, so changing one needs a rebuild of
        /// every assembly that uses it, unlike the static fields above.
        /// </summary>
        public const double SilentMinimumRmsValue = 0.005;

        /// <summary>
        /// Calculation of Loudness can be disabled by setting this factor to 0.0
        /// </summary>
        public const double WordBeginningThresholdFactor = 3.0;

        /// <summary>
        /// Multiplier for SilentMinimumRmsValue
        /// </summary>
        public const double WordBeginningThresholdFactorFirstSampleAfterWordEnd = 1.8;

        /// <summary>
        /// See WordEndingMajorPeakDecreaseThresholdFactor
        /// </summary>
        public const double WordEndingMajorPeakDecreaseBeforeIncreasingThresholdFactor = 0.5;

        /// <summary>
        /// The factor compared to the MajorPeakOccurance that will be used to evaluate a word as ended
        /// </summary>
        public const double WordEndingMajorPeakDecreaseThresholdFactor = 0.25;

        public static bool UseNormalizerMultiplierOnAudioToNormalizeDecibel = false;
        public static bool UseNormalizerMultiplierWhenCalculatingScore = true;
    }
}
