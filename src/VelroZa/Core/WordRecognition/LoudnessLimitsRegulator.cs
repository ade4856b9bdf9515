/*
 * Works out a normalize multiplier from the loudest RMS and peak seen in registered audio blocks.
 * While not calibrated it counts the bytes it receives; once more than the maximum calibration
 * time has passed, or a good RMS has been seen and the minimum time has passed, it calculates
 * RecommendedNormalizeMultiplier and marks itself calibrated. A new highest RMS or peak clears
 * IsCalibrated again. Reset restarts the byte count but keeps the recorded highs, and after the
 * first calibration a lowering check decides whether a new value is taken.
 */
using VelroZa.Common.Diagnostics;
using VelroZa.Core.RawAudio;
using VelroZa.Core.Recorder;
using VelroZa.Core.Settings;
using MvvmCross;

namespace VelroZa.Core.WordRecognition
{
    internal class LoudnessLimitsRegulator : ILoudnessLimitsRegulator
    {
        private double highestRecordedRms;
        private short highestRecordedPeak;

        private const int ExpectedBufferSizePerSecond = 16000 * 2; // one sample = 2 bytes, one seconds = 32000
        /// <summary>
        /// Seconds times 32000 bytes; for example 3 seconds would give 96000 bytes.
        /// </summary>
        private readonly int calibrateMaximumBufferSize = RecognitionParameters.CalibrationMaximumTimeInSeconds * ExpectedBufferSizePerSecond;
        private readonly int calibrateMinimumBufferSize = RecognitionParameters.CalibrationMinimumTimeInSeconds * ExpectedBufferSizePerSecond;

        private int calibratedByteCount;
        private bool isDebugging;
        private bool isInitialyCalibrated;

        /// <summary>
        /// Starts at the calibration minimum, the value used until the first calibration.
        /// </summary>
        public double RecommendedNormalizeMultiplier { get; private set; } = RecognitionParameters.CalibrationMinimumMultiplier; 

        public LoudnessLimitsRegulator()
        {
            Reset();
            // This sets a static parameter that AudioSampleContainer.IsSilent reads, so building
            // the regulator changes silence detection for every container.
            RecognitionParameters.SilentRmsThreshold = RecognitionParameters.SilentMinimumRmsValue;
        }

        public bool IsCalibrated { get; private set; }

        public void RegisterAudioBlockContainer(AudioSampleContainer audioSampleContainer)
        {
            if (highestRecordedRms < audioSampleContainer.Rms)
            {
                highestRecordedRms = audioSampleContainer.Rms;
                IsCalibrated = false;
            }

            if (highestRecordedPeak < audioSampleContainer.HighestPeak)
            {
                highestRecordedPeak = audioSampleContainer.HighestPeak;
                IsCalibrated = false;
            }

            if (IsCalibrated)
                return;

            calibratedByteCount += audioSampleContainer.AudioBytes.Length;

            // The && binds first: calibrate after the maximum byte count, or after the minimum
            // count when a good RMS was seen.
            if (calibratedByteCount > calibrateMaximumBufferSize || GoodRmsHasBeenDetected() && calibratedByteCount > calibrateMinimumBufferSize)
            {
                CalculateNormalizeMultiplier();

                if (isDebugging)
                {
                    DiagnosticsLogger.LogEvent(DiagnosticsLogger.LogType.LoudnessLimits,
                        "Calibrate regulator: " +
                        "NormalizeMultiplier:" + RecommendedNormalizeMultiplier + ";" +
                        "HighestRecordedPeak:" + highestRecordedPeak + ";" +
                        "HighestRecordedRms:" + highestRecordedRms + ";"
                        );
                }

                IsCalibrated = true;
                // Leaving the count at the maximum means the next block that clears IsCalibrated
                // pushes it past the maximum and recalibrates at once, while Reset puts it back to
                // 0 for a full wait.
                calibratedByteCount = calibrateMaximumBufferSize; // means we can stop counting, because we want to save memory and CPU            
            }
        }

        public void Reset()
        {
            calibratedByteCount = 0;
            IsCalibrated = false;
        }

        private void CalculateNormalizeMultiplier()
        {
            // A good RMS resets the recommendation to the minimum and marks initial calibration,
            // yet the calculation still runs; the lowering check below then keeps the minimum
            // unless the computed value is no higher.
            if (GoodRmsHasBeenDetected())
            {
                if (isDebugging)
                {
                    DiagnosticsLogger.LogEvent(DiagnosticsLogger.LogType.LoudnessLimits, "Decision: not calibrate");
                }

                isInitialyCalibrated = true;
                RecommendedNormalizeMultiplier = RecognitionParameters.CalibrationMinimumMultiplier;
            }

            // Target RMS over loudest RMS, so a quieter recording gives a larger multiplier. A
            // highest RMS of 0 yields infinity for a positive target, which the caps below bound.
            var multiplier = RecognitionParameters.CalibrationNormalizeRMS / highestRecordedRms;
            if (isDebugging)
            {
                DiagnosticsLogger.LogEvent(DiagnosticsLogger.LogType.LoudnessLimits,
                    "Calculate multiplier: " + multiplier + " " +
                    "HighestRecordedPeak:" + highestRecordedPeak + " " +
                    "HighestRecordedRms:" + highestRecordedRms + " "
                );
            }

            // Capped first by what the loudest peak allows, then by the configured maximum.
            var maxMultiplierFromPeak = NormalizerService.CalculateHighestPosibleMultiplier(highestRecordedPeak);
            if (multiplier > maxMultiplierFromPeak)
            {
                if (isDebugging)
                {
                    DiagnosticsLogger.LogEvent(DiagnosticsLogger.LogType.LoudnessLimits,
                        "Max multiplier from peak: " + maxMultiplierFromPeak);
                }
                multiplier = maxMultiplierFromPeak;
            }

            if (isDebugging)
            {
                DiagnosticsLogger.LogEvent(DiagnosticsLogger.LogType.LoudnessLimits,
                    "Considering multiplier: " + multiplier);
            }

            if (multiplier > RecognitionParameters.CalibrationMaximumMultiplier)
            {
                multiplier = RecognitionParameters.CalibrationMaximumMultiplier;
            }

            if (isDebugging)
            {
                DiagnosticsLogger.LogEvent(DiagnosticsLogger.LogType.LoudnessLimits,
                    "Maximum allowed multiplier limited: " + multiplier);
            }

            // only lowering multiplier, not increasing
            if (isInitialyCalibrated)
            {
                //If we are consistently under the threshold, we don't raise the multiplier again after.
                if (RecommendedNormalizeMultiplier < multiplier)
                {
                    return;
                }
            }

            isInitialyCalibrated = true;

            // The lowering check compared values before this factor, so with a factor above 1 the
            // stored value can end slightly above the previous one; it never ends below the
            // minimum.
            multiplier *= RecognitionParameters.CalibrationMultiplierBufferFactor;
            if (multiplier < RecognitionParameters.CalibrationMinimumMultiplier)
            {
                multiplier = RecognitionParameters.CalibrationMinimumMultiplier;
            }

            if (isDebugging)
            {
                DiagnosticsLogger.LogEvent(DiagnosticsLogger.LogType.LoudnessLimits,
                    "Final multiplier: " + multiplier);
            }
            RecommendedNormalizeMultiplier = multiplier;
        }

        private bool GoodRmsHasBeenDetected()
        {
            // Strictly greater: an RMS exactly at the required value doesn't count.
            return highestRecordedRms > RecognitionParameters.CalibrationMinimumRequiredRMS;
        }
    }
}
