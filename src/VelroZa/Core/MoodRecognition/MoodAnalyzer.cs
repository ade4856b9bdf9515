/*
 * Scores one recognized word for each mood on a 0–100 scale from the word's recognizer hypotheses.
 * CalculateMoodLikelyhood counts how often each mood label appears in the n-best list and adds the
 * final hypothesis's mood with count 0 if it is not already there. It then scores only the moods
 * in that list, so every other mood keeps the 0 preset by the container. Hungry, Windy and Sleepy
 * share one rule, while Burpy and Irritated each have their own. Every rule starts at 100 and
 * subtracts fixed deltas, and agreement between the final hypothesis and the n-best list gives the
 * highest scores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelroZa.Core.WordRecognition;

namespace VelroZa.Core.MoodRecognition
{
    internal static class MoodAnalyzer
    {
        private const int HighestLikelyHoodScore = 100;

        private const int LikelyHoodMajorDelta = 25;

        private const int LikelyHoodMinorDelta = 10;

        /// <summary>
        /// Floor for Hungry, Windy or Sleepy when it is only in the n-best list and not the final
        /// hypothesis.
        /// </summary>
        private const int MinimumScoreIfInNbestForStrongWords = 30;

        /// <summary>
        /// Floor for Burpy or Irritated when the final hypothesis does not match the mood being
        /// scored.
        /// </summary>
        private const int MinimumScoreIfInNbestForWeakWords = 10;

        public static MoodLikelyhoodContainer CalculateMoodLikelyhood(WordContainer word)
        {
            MoodLikelyhoodContainer moodLikelyhoodContainer = new MoodLikelyhoodContainer(word);

            IEnumerable<string> recognizedHypValues = GetNBestValues(word);

            // Drops blank and unmappable labels before ConvertToMood, which would throw on them.
            // Example: n-best "n","n","e","x" gives [(Hungry,2),(Burpy,1)] when "x" has no
            // mapping. The ordering is stable, so moods with equal counts keep first-seen order.
            List<KeyValuePair<Mood, int>> orderedBestHypotheses = recognizedHypValues.Where(y => !String.IsNullOrWhiteSpace(y) && y.CanBeConvertedToMood())
                .GroupBy(x => x)
                .Select(g => new KeyValuePair<Mood, int>(g.Key.ConvertToMood(), g.Count()))
                .OrderByDescending(x => x.Value).ToList();

            Mood? finalMoodHyp = GetFinalMood(word);

            // The final mood is appended with count 0 so that it still gets scored. Because 0 is
            // the smallest count, it sits last in the list.
            if (finalMoodHyp != null
                && orderedBestHypotheses.All(kvp => kvp.Key != finalMoodHyp.Value))
            {
                orderedBestHypotheses.Add(new KeyValuePair<Mood, int>(finalMoodHyp.Value, 0));
            }

            // Each mood appears at most once in the list, so each likelihood entry is written at
            // most once.
            for (int i = 0; i < orderedBestHypotheses.Count; i++)
            {
                switch (orderedBestHypotheses[i].Key)
                {
                    case Mood.Hungry:
                        moodLikelyhoodContainer.Likelyhoods[Mood.Hungry] =
                            CalculateStrongWordLikelyhood(Mood.Hungry, word, orderedBestHypotheses);
                        break;

                    case Mood.Windy:
                        moodLikelyhoodContainer.Likelyhoods[Mood.Windy] =
                            CalculateStrongWordLikelyhood(Mood.Windy, word, orderedBestHypotheses);
                        break;

                    case Mood.Sleepy:
                        moodLikelyhoodContainer.Likelyhoods[Mood.Sleepy] =
                            CalculateStrongWordLikelyhood(Mood.Sleepy, word, orderedBestHypotheses);
                        break;

                    case Mood.Burpy:
                        moodLikelyhoodContainer.Likelyhoods[Mood.Burpy] =
                            CalculateBurpyLikelyhood(word, orderedBestHypotheses);
                        break;

                    case Mood.Irritated:
                        moodLikelyhoodContainer.Likelyhoods[Mood.Irritated] =
                            CalculateIrritatedLikelyhood(word, orderedBestHypotheses);
                        break;

                    default:
                        break;
                }
            }

            return moodLikelyhoodContainer;
        }

        /// <summary>
        /// If the final hypothesis is this mood, the score is 100 when every listed mood is this
        /// mood and 90 otherwise. If not, it starts at 75, loses 25 for each other strong mood
        /// counted at least as often and 10 for each Burpy or Irritated counted at least as often,
        /// then is floored at 30. Example: Hungry 2, Windy 2, Burpy 3 with final Burpy gives
        /// 75-25-10=40 for Hungry.
        /// </summary>
        private static int CalculateStrongWordLikelyhood(Mood mood, WordContainer word, List<KeyValuePair<Mood, int>> orderedBestHypotheses)
        {
            int likelyhood = HighestLikelyHoodScore;

            if (GetFinalMood(word) == mood)
            {
                if (orderedBestHypotheses.All(hyp => hyp.Key == mood))
                {
                    return likelyhood;
                }
                else
                {
                    likelyhood -= LikelyHoodMinorDelta;

                    return likelyhood;
                }
            }

            likelyhood -= LikelyHoodMajorDelta;

            // Single cannot fail here because the caller only passes moods taken from this list.
            int moodCount = orderedBestHypotheses.Single(hypCount => hypCount.Key == mood).Value;

            int secondaryNBestStrongHypotheses =
                orderedBestHypotheses.Count(hypCounts => hypCounts.Key != Mood.Burpy &&
                                                         hypCounts.Key != Mood.Irritated &&
                                                         hypCounts.Key != mood &&
                                                         hypCounts.Value >= moodCount);

            if (secondaryNBestStrongHypotheses > 0)
            {
                likelyhood -= LikelyHoodMajorDelta * secondaryNBestStrongHypotheses;
            }

            int burpyOrIrritatedHypotheses =
                orderedBestHypotheses.Count(hypCounts => (hypCounts.Key == Mood.Burpy || hypCounts.Key == Mood.Irritated) &&
                                                         hypCounts.Value >= moodCount);

            if (burpyOrIrritatedHypotheses > 0)
            {
                likelyhood -= LikelyHoodMinorDelta * burpyOrIrritatedHypotheses;
            }

            return Math.Max(MinimumScoreIfInNbestForStrongWords, likelyhood);
        }

        /// <summary>
        /// Without a final Irritated hypothesis, the score starts at 75. A final Burpy costs 20 for
        /// each Burpy count beyond two, and each strong mood present costs 25 whatever its count.
        /// The result is floored at 10. Example: Irritated 1, Hungry 1, final Burpy with count 4
        /// gives 75-40-25=10.
        /// </summary>
        private static int CalculateIrritatedLikelyhood(WordContainer word, List<KeyValuePair<Mood, int>> orderedBestHypotheses)
        {
            int likelyhood = HighestLikelyHoodScore;

            if (GetFinalMood(word) == Mood.Irritated)
            {
                if (orderedBestHypotheses.All(hyp => hyp.Key == Mood.Irritated))
                {
                    return likelyhood;
                }
                else
                {
                    likelyhood -= LikelyHoodMinorDelta;
                    return likelyhood;
                }
            }

            likelyhood -= LikelyHoodMajorDelta;

            if (GetFinalMood(word) == Mood.Burpy)
            {
                //If the final hyp is burpy we need to reduce likelyhood.

                int burpyCount = orderedBestHypotheses.SingleOrDefault(hyp => hyp.Key == Mood.Burpy).Value;

                int burpyHyps = burpyCount - 2;

                burpyHyps = Math.Max(0, burpyHyps);

                likelyhood -= burpyHyps * 2 * LikelyHoodMinorDelta;
            }

            int secondaryNBestStrongHypotheses =
                orderedBestHypotheses.Count(hypCounts => hypCounts.Key != Mood.Irritated &&
                                                         hypCounts.Key != Mood.Burpy);

            if (secondaryNBestStrongHypotheses > 0)
            {
                likelyhood -= LikelyHoodMajorDelta * secondaryNBestStrongHypotheses;
            }

            return Math.Max(MinimumScoreIfInNbestForWeakWords, likelyhood);
        }

        /// <summary>
        /// With a final Burpy, the score is 100 when only Burpy is listed; otherwise it loses 25
        /// per counted occurrence of Hungry, Windy or Sleepy, floored at 25, and Irritated costs
        /// nothing. Example: Burpy 2, Hungry 1, Irritated 1 gives 75.
        /// </summary>
        private static int CalculateBurpyLikelyhood(WordContainer word, List<KeyValuePair<Mood, int>> orderedBestHypotheses)
        {
            int likelyhood = HighestLikelyHoodScore;

            //if final mood is burpy and the only hypotheses is burpy also, max out the likelyhood. A final hypothesiss value burpy, wich is accompanied with no burpy in the hypotheses list, is probably a feedback, hence the reduction in likelyhood.

            if (GetFinalMood(word) == Mood.Burpy)
            {
                if (orderedBestHypotheses.All(hyp => hyp.Key == Mood.Burpy))
                {
                    return likelyhood;
                }

                //If the other hyps are not burps we should decrease likelyhood, but not below a minimum.

                int nonBurpyHypsCount = orderedBestHypotheses.Where(hyp => hyp.Key != Mood.Burpy && hyp.Key != Mood.Irritated).Sum(x => x.Value);

                likelyhood -= nonBurpyHypsCount * LikelyHoodMajorDelta;

                return Math.Max(LikelyHoodMajorDelta, likelyhood);
            }

            // Without a final Burpy, the score starts at 75 and loses 25 when Burpy was heard only
            // once. A final Irritated costs 25 for each Irritated count beyond three, and each
            // strong-mood occurrence costs 25, floored at 10.
            likelyhood = HighestLikelyHoodScore - LikelyHoodMajorDelta;

            int orderedBestHypothesesBurpyCount = orderedBestHypotheses.SingleOrDefault(hyp => hyp.Key == Mood.Burpy).Value;

            if (orderedBestHypothesesBurpyCount == 1)
            {
                likelyhood -= LikelyHoodMajorDelta;
            }

            if (GetFinalMood(word) == Mood.Irritated)
            {
                int irritatedHyps = orderedBestHypotheses.SingleOrDefault(hyp => hyp.Key == Mood.Irritated).Value;

                int irritatedHypsCount = irritatedHyps - 3;

                irritatedHypsCount = Math.Max(0, irritatedHypsCount);

                likelyhood -= irritatedHypsCount * LikelyHoodMajorDelta;
            }

            int negativeHyps = orderedBestHypotheses.Where(hyp => hyp.Key != Mood.Burpy && hyp.Key != Mood.Irritated).Sum(x => x.Value);

            likelyhood -= negativeHyps * LikelyHoodMajorDelta;

            return Math.Max(MinimumScoreIfInNbestForWeakWords, likelyhood);
        }

        /// <summary>
        /// Returns null when the final hypothesis is missing, blank or has no mood mapping.
        /// </summary>
        private static Mood? GetFinalMood(WordContainer word)
        {
            if (!String.IsNullOrWhiteSpace(word.Hypotheses?.FinalHypothesis?.Hypothesis) &&
                word.Hypotheses.FinalHypothesis.Hypothesis.CanBeConvertedToMood())
            {
                return word.Hypotheses.FinalHypothesis.Hypothesis.ConvertToMood();
            }

            return null;
        }

        /// <summary>
        /// Returns a lazy sequence that skips blank entries, or an empty array when there are no
        /// hypotheses.
        /// </summary>
        private static IEnumerable<string> GetNBestValues(WordContainer word)
        {
            if (word.Hypotheses == null || word.Hypotheses.NBestHypotheses == null)
            {
                return new string[0];
            }

            return word.Hypotheses.NBestHypotheses.Where(x => !String.IsNullOrWhiteSpace(x.Hypothesis)).Select(x => x.Hypothesis);
        }
    }
}
