using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MvvmCross;
using VelroZa.Core.Settings;
using VelroZa.Core.WordRecognition;
using Xunit;
using static VelroZa.Core.WordRecognition.QualityTracker;

namespace VelroZa.Tests
{
    /// <summary>
    /// Words are cut from 0.1 s blocks of 16 kHz audio by their RMS, once the loudness regulator
    /// has calibrated; the quality tracker coaches from calibration and recent words.
    /// </summary>
    public class WordRecognitionTests
    {
        private const short Quiet = 100;

        public WordRecognitionTests()
        {
            TestApp.Reset();
            Mvx.IoCProvider.ConstructAndRegisterSingleton<ILoudnessLimitsRegulator, LoudnessLimitsRegulator>();
        }

        /// <summary>
        /// A 3200-byte block of a square wave, whose RMS is amplitude / 32768.
        /// </summary>
        private static byte[] Block(short amplitude)
        {
            var block = new byte[3200];
            for (var i = 0; i < block.Length; i += 2)
            {
                BitConverter.GetBytes((short)(i % 4 == 0 ? amplitude : -amplitude)).CopyTo(block, i);
            }

            return block;
        }

        /// <summary>
        /// One loud block and 20 quiet ones give the regulator more than 2 s with a good RMS.
        /// </summary>
        private static List<byte[]> Calibration() => new[] { Block(10000) }.Concat(Enumerable.Repeat(Block(Quiet), 20)).ToList();

        [Fact]
        public void WordStartsOnARiseAndEndsInSilenceOnceCalibrated()
        {
            var recognizer = new WordRecognizer();
            var words = new List<WordContainer>();
            var rmsUpdates = 0;
            recognizer.WordRecognized += (s, e) => words.Add(e.WordContainer);
            recognizer.RmsUpdated += (s, rms) => rmsUpdates++;

            // A rise before calibration is no word.
            recognizer.ReportAudioBlocks(new List<byte[]> { Block(Quiet), Block(4000), Block(Quiet) });
            recognizer.ReportAudioBlocks(Calibration());
            Assert.Empty(words);
            Assert.True(Mvx.IoCProvider.Resolve<ILoudnessLimitsRegulator>().IsCalibrated);

            recognizer.ReportAudioBlocks(new List<byte[]> { Block(Quiet), Block(2000), Block(4000), Block(3000), Block(Quiet), Block(Quiet) });

            var word = Assert.Single(words);
            Assert.Equal(5, word.MemmorySize);
            Assert.Equal(Quiet / 32768d, word.StartRms, 4);
            Assert.Equal(4000 / 32768d, word.HighestRms, 4);
            Assert.Equal(30, rmsUpdates);
        }

        [Fact]
        public void QualityStateFollowsCalibrationAndRecentWords()
        {
            var threshold = RecognitionParameters.GoodQualityTimespanThreshold;
            RecognitionParameters.GoodQualityTimespanThreshold = TimeSpan.FromMilliseconds(300);
            try
            {
                var tracker = new QualityTracker();
                var states = new List<QualityState>();
                tracker.QualityStateChanged += (s, state) => states.Add(state);

                tracker.Start();
                new WordRecognizer().ReportAudioBlocks(Calibration());
                // The heartbeat notices that nothing was heard for longer than the threshold.
                Thread.Sleep(1500);
                tracker.ReportRecognizedWordContainer(new WordContainer(0) { MultiplierRecommendedForHypothesizing = 3 });
                tracker.ReportRecognizedWordContainer(new WordContainer(0));
                Thread.Sleep(1500);
                tracker.Stop();

                Assert.Equal(new[]
                {
                    QualityState.NothingRecognizedYetJustStarted,
                    QualityState.NothingRecognizedYetForLongWhile,
                    QualityState.Recognized,
                    QualityState.RecognizedLongWhileAgo,
                    QualityState.Stopped
                }, states);
            }
            finally
            {
                RecognitionParameters.GoodQualityTimespanThreshold = threshold;
            }
        }
    }
}
