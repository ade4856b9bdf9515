// Stands in for AppShowcase's step (AppShowcase.Showcases.ViewShowcaseStep): one text of the tour,
// optionally pointing at a view of the screen.
using Android.Graphics;
using Android.Views;

namespace AppShowcase.Showcases
{
    public class ViewShowcaseStep
    {
        public ViewShowcaseStep()
        {
        }

        public ViewShowcaseStep(View target)
        {
            Target = target;
        }

        /// <summary>
        /// The view the step points at; null for a step over the whole screen.
        /// </summary>
        internal View Target { get; }

        public string DismissText { get; set; }

        public string ContentText { get; set; }

        /// <summary>
        /// A tap anywhere on the overlay dismisses the step.
        /// </summary>
        public bool DismissOnTouch { get; set; }

        public Color MaskColor { get; set; } = Color.Argb(0xDD, 0, 0, 0);

        public int Padding { get; set; }

        public int FadeOutDuration { get; set; }
    }
}
