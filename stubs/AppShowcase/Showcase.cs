// Stands in for AppShowcase's tour (AppShowcase.Showcases.Showcase): the steps a showcase overlay
// shows one after another.
using System.Collections.Generic;

namespace AppShowcase.Showcases
{
    public class Showcase
    {
        internal List<ViewShowcaseStep> Steps { get; } = new List<ViewShowcaseStep>();

        public void AddStep(ViewShowcaseStep step)
        {
            Steps.Add(step);
        }
    }
}
