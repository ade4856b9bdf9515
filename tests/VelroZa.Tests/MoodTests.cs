/*
 * Checks how decoded words become mood likelihoods and running mood scores. Each test builds a
 * WordContainer with the Word helper, then passes it either to MoodAnalyzer directly or to a
 * MoodController, whose MoodLikelyhoodContainerCreated and MoodsChanged events the tests count or
 * record.
 */
using System.Collections.Generic;
using System.Linq;
using VelroZa.Core.MoodRecognition;
using VelroZa.Core.SpeechRecognition;
using VelroZa.Core.WordRecognition;
using Xunit;

namespace VelroZa.Tests
{
    /// <summary>
    /// Words named by the decoder (n ee e ow h) become mood likelihoods and running scores.
    /// </summary>
    public class MoodTests
    {
        public MoodTests()
        {
            // xUnit creates a new instance for each test, so every test starts on a fresh
            // container and default settings.
            TestApp.Reset();
        }

        /// <summary>
        /// Builds a word whose final hypothesis is final and whose n-best list holds the nbest
        /// strings in order, so tests can vary how strongly a sound is backed.
        /// </summary>
        internal static WordContainer Word(string final, params string[] nbest)
        {
            return new WordContainer(0)
            {
                Hypotheses = new SphinxHypotheses
                {
                    FinalHypothesis = new SphinxHypothesisValuePair { Hypothesis = final },
                    NBestHypotheses = nbest.Select(h => new SphinxHypothesisValuePair { Hypothesis = h }).ToList()
                }
            };
        }

        [Fact]
        public void FinalHypothesisWinsAndOtherNBestWordsScoreLower()
        {
            // Here "n" is the final hypothesis and also three n-best entries, "ee" appears once,
            // and "x" names no mood.
            var likelyhoods = MoodAnalyzer.CalculateMoodLikelyhood(Word("n", "n", "n", "ee", "x")).Likelyhoods;

            // With "n" as the final hypothesis and in the n-best, Hungry reaches 90.
            Assert.Equal(90, likelyhoods[Mood.Hungry]);
            // The lone n-best "ee" gives Windy 50, lower than the final word's 90.
            Assert.Equal(50, likelyhoods[Mood.Windy]);
            Assert.Equal(0, likelyhoods[Mood.Burpy] + likelyhoods[Mood.Sleepy] + likelyhoods[Mood.Irritated]);
        }

        [Fact]
        public void HungryWordsRaiseTheHungryScore()
        {
            var controller = new MoodController();
            var scores = new List<Dictionary<Mood, int>>();
            // Each MoodsChanged payload is kept so the running scores can be read in order.
            controller.MoodsChanged += (s, moods) => scores.Add(moods);

            controller.AddWord(Word("n", "n"));
            controller.AddWord(Word("n", "n"));

            // Two identical hungry words give 25 and then 50, so each such word adds 25 here.
            Assert.Equal(new[] { 25, 50 }, scores.Select(s => s[Mood.Hungry]));
            Assert.All(scores, s => Assert.Equal(0, s[Mood.Windy] + s[Mood.Burpy] + s[Mood.Sleepy] + s[Mood.Irritated]));
        }

        [Fact]
        public void LoneBurpyWordsWaitForWarmUpAndOverAmplifiedWordsAreDropped()
        {
            var controller = new MoodController();
            var created = 0;
            var changed = 0;
            controller.MoodLikelyhoodContainerCreated += (s, c) => created++;
            controller.MoodsChanged += (s, moods) => changed++;

            var loudWord = Word("n", "n");
            // A multiplier of 3 marks this word as over-amplified, so the controller is expected
            // to drop it.
            loudWord.MultiplierRecommendedForHypothesizing = 3;
            controller.AddWord(loudWord);
            controller.AddWord(Word("e", "e"));

            // Only one likelihood container is expected across both words: by the test name, the
            // loud word is dropped and the burpy word is kept.
            Assert.Equal(1, created);
            // No scores are published, because a lone burpy word waits for warm-up.
            Assert.Equal(0, changed);
        }
    }
}
