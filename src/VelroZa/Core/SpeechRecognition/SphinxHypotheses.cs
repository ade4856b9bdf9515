/*
 * Holds speech recognition results: one final hypothesis with a score, plus an n-best list. Both
 * start non-null, so callers can read them without null checks.
 */
using System.Collections.Generic;

namespace VelroZa.Core.SpeechRecognition
{
    class SphinxHypothesisValuePair
    {
        public string Hypothesis { get; set; }
        public int Score { get; set; }
    }

    class SphinxHypotheses
    {
        public SphinxHypotheses()
        {
            
        }

        public SphinxHypothesisValuePair FinalHypothesis { get; set; } = new SphinxHypothesisValuePair();
        public List<SphinxHypothesisValuePair> NBestHypotheses { get; set; } = new List<SphinxHypothesisValuePair>();
    }
}
