using System;
using System.Runtime.CompilerServices;
using Android.Animation;
using Android.Graphics;
using Android.Views.Animations;
using Android.Views;
using Android.Widget;

namespace PriteBex.Droid.Helpers
{
    /// <summary>
    /// Animates an asset image from a thumbnail to near full size and back on click.
    /// </summary>
    internal class ZoomableImageHelper
    {
        public class AnimationContainer
        {
            public Android.Animation.Animator CurrentAnimator;
            public int ShortAnimationDuration;
            public View ThumbView;
            public ImageView ExpandedImageView;
            public RelativeLayout FullscreenImageBackground { get; set; }
            public EventHandler ZoomOutClick;
        }

        /// <summary>
        /// One container per expanded image view, so a new zoom finds the animation still running
        /// and the handler of the zoom before.
        /// </summary>
        private static readonly ConditionalWeakTable<ImageView, AnimationContainer> Containers = new ConditionalWeakTable<ImageView, AnimationContainer>();

        /// <summary>
        /// imageUrl is an asset path, not a web address. The layout must contain constraintLayout2
        /// and topIcon or the lookups below return null.
        /// </summary>
        public static void ZoomImageFromThumb(View thumbView, ImageView expandedImageView, RelativeLayout imageBackground, string imageUrl, int shortAnimationDuration)
        {
            var container = Containers.GetValue(expandedImageView, view => new AnimationContainer());

            //Holds current animation (Animator object) per container.
            container.CurrentAnimator?.Cancel();
            container.ThumbView = thumbView;
            container.ExpandedImageView = expandedImageView;
            container.FullscreenImageBackground = imageBackground;
            container.ShortAnimationDuration = shortAnimationDuration;

            // Both stream and bitmap are disposed after the image view takes the bitmap.
            using (var imageStream = expandedImageView.Context.Assets.Open(imageUrl))
            {
                var options = new BitmapFactory.Options { InPreferredConfig = Bitmap.Config.Argb8888 };
                using (var bitmap = BitmapFactory.DecodeStream(imageStream, null, options))
                {
                    expandedImageView.SetImageBitmap(bitmap);
                    ImageHelper.SwitchColorsWhenDarkMode(expandedImageView);
                }
            }

            // Calculate the starting and ending bounds for the zoomed-in image. This
            // Step involves Lot Of Math.
            //
            // The startBounds Rect holds the global bounds of thumbView within the root view.
            // The finalBounds Rect holds the global bounds of expandedImageView within the
            // root view.
            //
            // The global Offset of thumbView and expandedImageView is also calculated, because the animation 
            // Scales from 0f to 1f,
            // and the thumbnail might be bigger than expandedImage or they might be swapped.
            //

            var startBounds = new Rect();
            var finalBounds = new Rect();
            var globalOffset = new Point();

            thumbView.GetGlobalVisibleRect(startBounds);

            // The end bounds come from constraintLayout2, not from the expanded view, and supply
            // the offset used to convert to local coordinates.
            var rootView = expandedImageView.RootView.FindViewById(Resource.Id.constraintLayout2);
            rootView.GetGlobalVisibleRect(finalBounds, globalOffset);

            var displayCutout = expandedImageView.RootView.FindViewById(Resource.Id.topIcon);
            var displayCutoutBounds = new Rect();
            // This overwrites globalOffset with the offset of topIcon, so the Y shift applied
            // below is that of topIcon.
            displayCutout.GetGlobalVisibleRect(displayCutoutBounds, globalOffset);

            //Prevent errors in landscape images whose left is not set to 0.
            globalOffset.X = 0;

            // Forces the end rectangle to start at the left edge; if its top is 0 it is pushed
            // down by the topIcon offset.
            if (finalBounds.Left != 0) finalBounds.Offset(-finalBounds.Left, 0);
            if (finalBounds.Top == 0) finalBounds.Offset(0, globalOffset.Y);

            startBounds.Offset(-globalOffset.X, -globalOffset.Y);
            finalBounds.Offset(-globalOffset.X, -globalOffset.Y);

            //Since the expanded final view have height and width same applies for the start bounds actually 
            // the view on which the image has been placed is same for other images left and right offsets are same
            // set the view on which the image should display

            const int imageConstraint = 10;

            float originalFinalWidth = finalBounds.Width();
            // Insets the target by 10 px on each side; with a width of 1000 the end scale becomes
            // 980 / 1000 = 0.98.
            finalBounds.Left += imageConstraint;
            finalBounds.Right -= imageConstraint;
            finalBounds.Top += imageConstraint;
            finalBounds.Bottom -= imageConstraint;

            float finalStartScale = finalBounds.Width() / originalFinalWidth;

            float startScale;
            // Compares aspect ratios so the start rectangle is widened or heightened to match the
            // end shape and the image does not stretch during the zoom.
            if (((float)finalBounds.Width() / (float)finalBounds.Height()) > ((float)startBounds.Width() / (float)startBounds.Height()))
            {
                // Extend start bounds horizontally
                startScale = ((float)startBounds.Height() / (float)finalBounds.Height());
                // Example: start 100x100, end 980x490 gives startScale 100/490 ≈ 0.204, startWidth
                // ≈ 200, so each side grows by 50.
                float startWidth = startScale * finalBounds.Width();
                float deltaWidth = (startWidth - startBounds.Width()) / 2;
                startBounds.Left -= (int)deltaWidth;
                startBounds.Right += (int)deltaWidth;
            }
            else
            {
                // Extend start bounds vertically
                startScale = ((float)startBounds.Width() / ((float)finalBounds.Width()));
                float startHeight = startScale * (finalBounds.Height());
                float deltaHeight = (startHeight - startBounds.Height()) / 2;
                startBounds.Top -= (int)deltaHeight;
                startBounds.Bottom += (int)deltaHeight;
            }

            //Animate the entry of the zoomed-in image.This animation involves three Values
            // SCALE_X, SCALE_Y, and ALPHA.
            //

            //Hide the thumbnail and show the zoomed-in view. When the animation
            //Begins,
            //it will position the zoomed-in view in the place of the thumbnail.
            //
            thumbView.Alpha = 0f;
            expandedImageView.Visibility = ViewStates.Visible;

            //Set the pivot Point For Scaling.

            expandedImageView.PivotX = 0f;
            // A top-left pivot makes the X and Y animations line up with the rectangle corners
            // while scaling.
            expandedImageView.PivotY = 0f;

            // Construct and run the parallel animation of the four translation and
            // scale properties (X, Y, SCALE_X, and SCALE_Y).

            var initialImageAnimator = new AnimatorSet();

            initialImageAnimator
                .Play(ObjectAnimator.OfFloat(expandedImageView, ImageView.X, startBounds.Left, finalBounds.Left))
                .With(ObjectAnimator.OfFloat(expandedImageView, ImageView.Y, startBounds.Top, finalBounds.Top))
                .With(ObjectAnimator.OfFloat(expandedImageView, "ScaleX", startScale, finalStartScale))
                .With(ObjectAnimator.OfFloat(expandedImageView, "ScaleY", startScale, finalStartScale))
                .With(ObjectAnimator.OfFloat(imageBackground, "Alpha", 0f, 1f));
            // Duration and interpolator are shared by both directions so zoom in and out feel
            // symmetric.
            initialImageAnimator.SetDuration(container.ShortAnimationDuration);
            initialImageAnimator.SetInterpolator(new DecelerateInterpolator());
            initialImageAnimator.AddListener(new ZoomInAnimatorListenerAdapter(container));

            initialImageAnimator.Start();
            // Stored so a click mid-animation can cancel it before starting the reverse.
            container.CurrentAnimator = initialImageAnimator;

            //Upon clicking the zoomed-in image, it should zoom back down
            //To the original bounds and show the thumbnail instead of
            //The expanded image.

            float startScaleFinal = startScale;
            // The handler of the zoom before is replaced, so one click runs one reverse animation
            // with this zoom's bounds.
            expandedImageView.Click -= container.ZoomOutClick;
            container.ZoomOutClick = delegate
            {
                // Cancelling the running animation fires its cancel listener, which clears
                // CurrentAnimator before the new one is stored.
                container.CurrentAnimator?.Cancel();

                var zoomOutAnimator = new AnimatorSet();
                // Single-value animators start from the current state, so the reverse works even
                // from a half-finished zoom.
                zoomOutAnimator.Play(ObjectAnimator.OfFloat(expandedImageView, ImageView.X, startBounds.Left))
                    .With(ObjectAnimator.OfFloat(expandedImageView, ImageView.Y, startBounds.Top))
                    .With(ObjectAnimator.OfFloat(expandedImageView, "ScaleX", startScaleFinal))
                    .With(ObjectAnimator.OfFloat(expandedImageView, "ScaleY", startScaleFinal))
                    .With(ObjectAnimator.OfFloat(imageBackground, "Alpha", 0f));
                zoomOutAnimator.SetDuration(container.ShortAnimationDuration);
                zoomOutAnimator.SetInterpolator(new DecelerateInterpolator());
                zoomOutAnimator.AddListener(new ZoomOutAnimatorListenerAdapter(container));

                zoomOutAnimator.Start();
                container.CurrentAnimator = zoomOutAnimator;
            };
            expandedImageView.Click += container.ZoomOutClick;
        }

        /// <summary>
        /// Only forgets the animator; the expanded view stays shown after zooming in.
        /// </summary>
        public class ZoomInAnimatorListenerAdapter : AnimatorListenerAdapter
        {
            readonly AnimationContainer container;
            public ZoomInAnimatorListenerAdapter(AnimationContainer container)
            {
                this.container = container;
            }

            public override void OnAnimationEnd(Animator animation)
            {
                container.CurrentAnimator = null;
            }

            public override void OnAnimationCancel(Animator animation)
            {
                container.CurrentAnimator = null;
            }
        }

        public class ZoomOutAnimatorListenerAdapter : AnimatorListenerAdapter
        {
            readonly AnimationContainer container;
            public ZoomOutAnimatorListenerAdapter(AnimationContainer container)
            {
                this.container = container;
            }

            /// <summary>
            /// Restores the thumbnail and hides the expanded image whether the zoom back finished
            /// or was cancelled.
            /// </summary>
            public override void OnAnimationEnd(Animator animation)
            {
                container.ThumbView.Alpha = 1f;
                container.ExpandedImageView.Visibility = ViewStates.Gone;
                container.CurrentAnimator = null;
            }

            public override void OnAnimationCancel(Animator animation)
            {
                container.ThumbView.Alpha = 1f;
                container.ExpandedImageView.Visibility = ViewStates.Gone;
                container.CurrentAnimator = null;
            }
        }
    }
}
