// Stands in for AppShowcase's step event data (AppShowcase): which step the overlay shows.
using System;

namespace AppShowcase
{
    public class StepDisplayedEventArgs : EventArgs
    {
        public StepDisplayedEventArgs(int stepIndex)
        {
            StepIndex = stepIndex;
        }

        public int StepIndex { get; }
    }
}
