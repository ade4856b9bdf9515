// Stands in for AppShowcase's tour overlay (AppShowcase.AppShowcaseView): a view laid over the
// activity that shows the steps of a showcase one at a time; a tap on it moves the tour on.
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AppShowcase.Renderers;
using AppShowcase.Showcases;

namespace AppShowcase
{
    /// <summary>
    /// Show attaches the overlay over the activity's window after the delay and shows the first
    /// step. A tap on the overlay dismisses a DismissOnTouch step and shows the next one; after
    /// the last step, or on Close, the overlay goes away and ShowcaseCompleted is raised once.
    /// Recycle takes the overlay away without raising anything.
    /// </summary>
    public class AppShowcaseView : FrameLayout
    {
        private readonly Activity activity;
        private readonly Showcase showcase;
        private readonly TextView contentTextView;
        private readonly TextView dismissTextView;
        private ViewGroup windowView;
        private int stepIndex;
        private bool isFinished;

        private AppShowcaseView(Activity activity, Showcase showcase) : base(activity)
        {
            this.activity = activity;
            this.showcase = showcase;

            contentTextView = new TextView(activity);
            dismissTextView = new TextView(activity);
            AddView(contentTextView);
            AddView(dismissTextView);

            Click += (sender, args) =>
            {
                if (CurrentStep != null && CurrentStep.DismissOnTouch)
                {
                    DismissStep();
                }
            };
            dismissTextView.Click += (sender, args) => DismissStep();
        }

        public event EventHandler ShowcaseStarted;

        public event EventHandler<StepDisplayedEventArgs> StepDisplayed;

        public event EventHandler ShowcaseCompleted;

        public static AppShowcaseView Create(Activity activity, Showcase showcase)
        {
            return new AppShowcaseView(activity, showcase);
        }

        /// <summary>
        /// The step on screen, or the one shown first while the overlay waits to be shown.
        /// </summary>
        public ViewShowcaseStep CurrentStep
        {
            get { return stepIndex < showcase.Steps.Count ? showcase.Steps[stepIndex] : null; }
        }

        public bool IsWrittenRtl { get; set; }

        /// <summary>
        /// The animation of the steps (its own property, not the view's animation).
        /// </summary>
        public new AnticipateOvershootRenderer Animation { get; set; }

        /// <summary>
        /// Lays the overlay over the activity after delayMs milliseconds and shows the first step.
        /// </summary>
        public void Show(long delayMs)
        {
            new Handler(Looper.MainLooper).PostDelayed(() =>
            {
                if (isFinished || windowView != null)
                {
                    return;
                }

                LayoutDirection = IsWrittenRtl ? LayoutDirection.Rtl : LayoutDirection.Ltr;
                windowView = (ViewGroup)activity.Window.DecorView;
                windowView.AddView(this);
                Visibility = ViewStates.Visible;

                ShowcaseStarted?.Invoke(this, EventArgs.Empty);
                if (showcase.Steps.Count == 0)
                {
                    Finish(true);
                    return;
                }

                DisplayStep();
            }, delayMs);
        }

        /// <summary>
        /// Ends the tour where it is: the overlay goes away and ShowcaseCompleted is raised.
        /// </summary>
        public void Close()
        {
            Finish(true);
        }

        /// <summary>
        /// Takes the overlay away and frees it, without raising ShowcaseCompleted.
        /// </summary>
        public void Recycle()
        {
            Finish(false);
        }

        private void DisplayStep()
        {
            var step = CurrentStep;
            contentTextView.Text = step.ContentText;
            dismissTextView.Text = step.DismissText;
            SetBackgroundColor(step.MaskColor);

            StepDisplayed?.Invoke(this, new StepDisplayedEventArgs(stepIndex));
        }

        private void DismissStep()
        {
            if (isFinished || windowView == null)
            {
                return;
            }

            if (stepIndex + 1 < showcase.Steps.Count)
            {
                stepIndex++;
                DisplayStep();
            }
            else
            {
                Finish(true);
            }
        }

        private void Finish(bool raiseCompleted)
        {
            if (isFinished)
            {
                return;
            }

            isFinished = true;
            Visibility = ViewStates.Gone;
            windowView?.RemoveView(this);
            windowView = null;

            if (raiseCompleted)
            {
                ShowcaseCompleted?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
