/*
 * Shows one mood as a vertical bar. The control inflates its layout once, fills it from MoodData
 * (upper-cased name, parsed color, icon, lock overlays) and sizes an indicator card to Score times
 * the background card's height, so Score acts as a fraction. Each bindable property setter calls
 * its Set* method at once, and the MvvmCross target bindings at the end push view-model values
 * into those setters. Before layout the background height is 0, so heights computed then are 0 and
 * are redone in SetSizedData, which OnMeasure calls once a width is known. Score changes animate
 * through HeightAnimation, and taps open the mood detail or tooltip on the top activity.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.Core.Content;
using AndroidX.CardView.Widget;
using VelroZa.Core.Common;
using System;
using PriteBex.Droid.Helpers;
using PriteBex.Droid.Views;
using VelroZa.Core.Data;
using MvvmCross.Binding.Bindings.Target;
using Color = Android.Graphics.Color;
using System.Reflection;
using Object = Java.Lang.Object;

namespace PriteBex.Droid.Controls
{
    public class ValueBar : FrameLayout, View.IOnClickListener
    {
        private Context context;
        /// <summary>
        /// Resolved on first access and cached for the view's lifetime: it holds whatever activity
        /// was on top then, or null if that was not a MoodOverviewView, in which case SetScore
        /// never animates.
        /// </summary>
        private Lazy<MoodOverviewView> ParentActivity = new Lazy<MoodOverviewView>(() => AndroidApp.GetTopActivity() as MoodOverviewView);

        /// <summary>
        /// Used as a fraction of the background height: 0.5 fills half the bar.
        /// </summary>
        private double score;

        private CardView indicatorView;
        private CardView backgroundView;
        private MoodData moodData;
        private AppCompatImageView imageView;
        private ConstraintLayout lockedBarView;
        /// <summary>
        /// The animation last started by SetScore, kept so that a new score can cancel it; it is
        /// cleared when the window is hidden.
        /// </summary>
        private HeightAnimation moveAnimation;

        private View imageBarBackgroundView;
        private View imageBarBackgroundShadowView;
        private View imageBarBackgroundOuterShadowView;
        private View touchView;
        private View toolTipButton;
        private View hiddenBarStool;
        private TextView descriptionTextView;
        private View barContainer;
        /// <summary>
        /// Tooltip opening is routed through this instance's Execute rather than called directly.
        /// </summary>
        private readonly DoubleClickProtector doubleClickProtector = new DoubleClickProtector();
        private bool isLocked;
        private bool isTooltipLocked;
        /// <summary>
        /// Width at the last SetSizedData run; the layout math reruns only when the width differs,
        /// not on every measure pass.
        /// </summary>
        private int previousCalculatedWidth = 0;
        private View touchBarObstructView;
        private View tooltipLockView;

        /// <summary>
        /// Called when the runtime rebuilds the managed peer of an existing Java view; the view's
        /// own context is used and its layout, already added, is only looked up again.
        /// </summary>
        protected ValueBar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Initialize(Context);
        }

        /// <summary>
        /// All five constructors end in Initialize, so inflation and view lookup happen however the
        /// view is created.
        /// </summary>
        public ValueBar(Context context) : base(context)
        {
            Initialize(context);
        }

        public ValueBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        public ValueBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Initialize(context);
        }

        public ValueBar(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Initialize(context);
        }

        public MoodData MoodData
        {
            get => moodData;
            set
            {
                // Reassigning the same instance returns early, so colors and drawables are not
                // rebuilt; the bindings below never pass null here.
                if (moodData == value)
                {
                    return;
                }

                moodData = value;
                SetMood();
            }
        }

        public double Score
        {
            get => score;
            set
            {
                // Changes under 0.001 are ignored, so rebinding the same value does not restart
                // the animation: 0.5 to 0.5004 is a no-op, while 0.5 to 0.502 animates.
                if (Math.Abs(score - value) < 0.001)
                {
                    return;
                }

                score = value;
                SetScore();
            }
        }

        public bool IsToolTipLocked
        {
            get => isTooltipLocked;
            set
            {
                // There is no equality check, so every set reapplies the overlay and the button's
                // clickability.
                isTooltipLocked = value;
                SetLockedTooltipVisual();
            }
        }

        public bool IsLocked
        {
            get => isLocked;
            set
            {
                // Like IsToolTipLocked, every set reapplies the overlay.
                isLocked = value;
                SetLockedVisual();
            }
        }

        public void OnClick(View view)
        {
            // Looks up the top activity at click time instead of using the cached ParentActivity;
            // a tap while another kind of activity is on top does nothing.
            if (AndroidApp.GetTopActivity() is MoodOverviewView moodOverviewView)
            {
                moodOverviewView.OpenMoodDetail(MoodData.Mood);
            }
        }

        public void OnToolTipButtonClick(object sender, EventArgs e)
        {
            // Locked tooltips are also made non-clickable in SetLockedTooltipVisual; this check
            // covers a click that is raised anyway.
            if (isTooltipLocked)
            {
                return;
            }

            doubleClickProtector.Execute(() =>
            {
                if (AndroidApp.GetTopActivity() is MoodOverviewView moodOverviewView)
                {
                    moodOverviewView.OpenMoodTooltip(MoodData.Mood);
                }
            });
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);

            // Width here is the laid-out width, which is 0 on the first pass, so SetSizedData does
            // its work on a later measure after the first layout.
            SetSizedData();
        }

        protected override void OnWindowVisibilityChanged([GeneratedEnum] ViewStates visibility)
        {
            if (visibility == ViewStates.Gone || visibility == ViewStates.Invisible)
            {
                // Dropping the reference means the next SetScore will not try to cancel an
                // animation that started before the window was hidden.
                moveAnimation = null;
            }

            base.OnWindowVisibilityChanged(visibility);
        }

        private void Initialize(Context context)
        {
            // Runs first, with the application context rather than the view's own context.
            MvxAndroidSetupHelper.EnsureMvxLoaded(Android.App.Application.Context);

            try
            {
                // Forces the lazy lookup now, while the hosting activity is on top, and only logs
                // a failure so construction continues. In Lazy's default mode an exception thrown
                // here is cached and rethrown on later reads, and SetScore's catch absorbs it.
                var topActivity = ParentActivity.Value;
            }
            catch (Exception exc)
            {
                Android.Util.Log.Error("PriteBex", $"Exception at ValueBar.Initialize() : {exc}");
            }

            this.context = context;
            var inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            // The JNI-handle constructor wraps a view whose layout is already a child; inflating
            // again would add a second copy.
            if (ChildCount == 0)
            {
                // Inflated without a parent, so the root's layout_ attributes are not applied and
                // AddView gives it FrameLayout's default match-parent parameters.
                var view = inflater.Inflate(Resource.Layout.control_value_bar2, null);
                AddView(view);
            }

            toolTipButton = FindViewById<View>(Resource.Id.toolTipButton);
            touchView = FindViewById<View>(Resource.Id.touchView);
            backgroundView = FindViewById<CardView>(Resource.Id.backgroundView);
            imageView = FindViewById<AppCompatImageView>(Resource.Id.imageView);
            lockedBarView = FindViewById<ConstraintLayout>(Resource.Id.lockedBarView);
            imageBarBackgroundView = FindViewById<View>(Resource.Id.imageBarBackgroundView);
            imageBarBackgroundShadowView = FindViewById<View>(Resource.Id.imageBarBackgroundShadowView);
            imageBarBackgroundOuterShadowView = FindViewById<View>(Resource.Id.imageBarBackgroundOuterShadowView);
            descriptionTextView = FindViewById<TextView>(Resource.Id.description);
            hiddenBarStool = FindViewById<View>(Resource.Id.hiddenBarStool);
            barContainer = FindViewById<View>(Resource.Id.barContainer);
            touchBarObstructView = FindViewById<View>(Resource.Id.touchBarObstructView);
            tooltipLockView = FindViewById<View>(Resource.Id.tooltipLockView);
            indicatorView = FindViewById<CardView>(Resource.Id.indicatorView);

            // The background has not been laid out yet, so this sets the indicator to 0 height;
            // SetSizedData sets the real value later.
            indicatorView.LayoutParameters.Height = CalculateIndicatorScoreHeight();

            toolTipButton.Click += OnToolTipButtonClick;
            touchView.SetOnClickListener(this);
        }

        private void SetScore()
        {
            // Nothing can be animated before Initialize has found the indicator.
            if (indicatorView == null)
            {
                return;
            }

            // Any exception in this block, including one cached by ParentActivity, is swallowed;
            // the score field already holds the new value either way.
            try
            {
                // Skipped while the owning screen is not shown; the stored score can still be
                // applied without animation by a later SetSizedData pass.
                if (ParentActivity.Value == null || !ParentActivity.Value.IsOnScreen)
                {
                    return;
                }

                // A half-finished animation is cancelled and reset before the next one starts, so
                // the two do not run side by side; the new one starts from the indicator's current
                // height.
                if (moveAnimation != null && moveAnimation.HasStarted && !moveAnimation.HasEnded)
                {
                    moveAnimation.Cancel();
                    moveAnimation.Reset();
                }

                // Animates from the current height to Score × background height over 1000 ms: a
                // 400 px background at score 0.25 ends at 100 px.
                var animation = new HeightAnimation(indicatorView, ParentActivity.Value)
                {
                    StartHeight = indicatorView.Height,
                    EndHeight = CalculateIndicatorScoreHeight(),
                    Duration = 1000
                };

                if (ParentActivity.Value.IsOnScreen)
                {
                    // Started on the ValueBar itself; HeightAnimation resizes the indicator it was
                    // given through its layout parameters.
                    StartAnimation(animation);
                    moveAnimation = animation;
                }
            }
            catch
            {
                // Do nothing.
            }
        }

        private void SetLockedVisual()
        {
            // Gone removes the lock overlay from layout, unlike the tooltip lock, which is
            // Invisible and keeps its space.
            lockedBarView.Visibility = IsLocked ? ViewStates.Visible : ViewStates.Gone;
        }

        private void SetLockedTooltipVisual()
        {
            tooltipLockView.Visibility = IsToolTipLocked ? ViewStates.Visible : ViewStates.Invisible;
            // Turning off clicks stops the button from raising Click while locked.
            toolTipButton.Clickable = !IsToolTipLocked;
        }

        private int CalculateIndicatorScoreHeight()
        {
            // Returns 0 until Initialize has found the background.
            if (backgroundView == null)
            {
                return 0;
            }

            // The cast truncates toward zero, so 0.333 × 301 px = 100.2 gives 100 px; Height reads
            // 0 until the background is laid out.
            return (int)(Score * backgroundView.Height);
        }

        /// <summary>
        /// MoodBrush is stored without the leading '#' that ParseColor needs; a string that is not
        /// a valid color makes ParseColor throw.
        /// </summary>
        private Color BackgroundColor => Color.ParseColor("#" + MoodData.MoodBrush);

        private void SetMood()
        {
            // ToUpper uses the current culture.
            descriptionTextView.Text = moodData.Name.ToUpper();

            var backgroundColor = BackgroundColor;

            indicatorView.SetCardBackgroundColor(backgroundColor);
            imageView.SetVectorXmlFromDrawableResource(MoodData.IconSvgFilename);

            // The lock overlays are refreshed on every mood change as well as by their own
            // setters.
            SetLockedVisual();
            SetLockedTooltipVisual();

            var backgroundWhiteColor = new Color(ContextCompat.GetColor(context, Resource.Color.background_white));
            var backgroundGreyColor = new Color(ContextCompat.GetColor(context, Resource.Color.background_grey));
            var borderColor = new Color(ContextCompat.GetColor(context, Resource.Color.border));
            var shadowColor = new Color(ContextCompat.GetColor(context, Resource.Color.shadow));

            // 2 dp converted to pixels and truncated: at density 3 this is 6 px.
            var borderThickness = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 2, Resources.DisplayMetrics);

            // The shadow color is passed as the border color, so the icon circle gets a 2 dp ring
            // in the shadow color.
            SetIconBackground(imageBarBackgroundView, backgroundColor, shadowColor, borderThickness);

            var shadowOpacity40Color = new Color(ContextCompat.GetColor(context, Resource.Color.shadowOpacity40));
            SetIconShadow(imageBarBackgroundShadowView, shadowOpacity40Color);

            // Outer shadow.
            var outerShadowGradientDrawable = new GradientDrawable();
            // Grey oval with a 1 dp ring in the border color.
            outerShadowGradientDrawable.SetShape(ShapeType.Oval);
            outerShadowGradientDrawable.SetColor(backgroundGreyColor);
            var strokeWidth = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 1, Resources.DisplayMetrics);
            outerShadowGradientDrawable.SetStroke(strokeWidth, borderColor);

            imageBarBackgroundOuterShadowView.Background = outerShadowGradientDrawable;
        }

        private void SetSizedData()
        {
            // Returns before layout (Width 0) and whenever the width is unchanged, so later
            // measure passes with the same width do nothing.
            if (Width == 0 || previousCalculatedWidth == Width)
            {
                return;
            }

            previousCalculatedWidth = Width;

            // Calculate the size of the touch obstructBarView.
            if (touchBarObstructView?.LayoutParameters != null)
            {
                // The obstruction height is the tooltip button's height plus 10 dp: a 48 px button
                // at density 3 gives 48 + 30 = 78 px.
                var height = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 10, Resources.DisplayMetrics);
                var iconHeight = toolTipButton.Height;
                touchBarObstructView.LayoutParameters.Height = iconHeight + height;
            }

            // Calculate the size of the indicatorView
            if (indicatorView?.LayoutParameters != null)
            {
                var borderSize = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 1, Resources.DisplayMetrics);
                // The indicator width is the background width minus 1 dp on each side: 300 px at
                // density 3 gives 300 − 6 = 294 px.
                var widthInPixels = backgroundView.Width - borderSize * 2;

                indicatorView.LayoutParameters.Width = widthInPixels;

                // The bottom margin is the hidden stool's height plus the container's bottom
                // padding, e.g. 20 px + 8 px = 28 px.
                var indicatorMargin = hiddenBarStool.Height + barContainer.PaddingBottom;

                (indicatorView.LayoutParameters as ViewGroup.MarginLayoutParams).BottomMargin = indicatorMargin;
                // A score set before the bar was laid out got a zero height; it is sized now.
                indicatorView.LayoutParameters.Height = CalculateIndicatorScoreHeight();
            }
        }

        /// <summary>
        /// Fills an oval with backgroundColor, strokes it with borderThickness pixels of
        /// borderColor, and replaces the view's background with it.
        /// </summary>
        private void SetIconBackground(View view, Color backgroundColor, Color borderColor, int borderThickness)
        {
            var gradientDrawable = new GradientDrawable();
            gradientDrawable.SetShape(ShapeType.Oval);
            gradientDrawable.SetColor(backgroundColor);
            gradientDrawable.SetStroke(borderThickness, borderColor);

            view.Background = gradientDrawable;
        }

        private void SetIconShadow(View view, Color color)
        {
            // A plain filled oval with no stroke.
            var gradientDrawable = new GradientDrawable();
            gradientDrawable.SetShape(ShapeType.Oval);
            gradientDrawable.SetColor(color);

            view.Background = gradientDrawable;
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the managed image view peer before the base class disposes this view.
            imageView?.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Animates a view's layout height from StartHeight to EndHeight on an accelerate-decelerate
    /// curve, resizing through LayoutParameters on each frame rather than scaling the drawing.
    /// </summary>
    public sealed class HeightAnimation : Android.Views.Animations.Animation
    {
        private readonly View view;
        private readonly MoodOverviewView parentActivity;

        public HeightAnimation(View view, MoodOverviewView parentActivity)
        {
            this.view = view;
            this.parentActivity = parentActivity;

            Interpolator = new Android.Views.Animations.AccelerateDecelerateInterpolator();
        }

        public int StartHeight { get; set; }
        public int EndHeight { get; set; }

        public override bool WillChangeBounds()
        {
            // Tells the framework that each frame changes layout bounds.
            return true;
        }

        protected override void ApplyTransformation(float interpolatedTime, Android.Views.Animations.Transformation t)
        {
            // While the screen is away the height stays at its last applied value, and frames that
            // are skipped are not caught up later.
            if (parentActivity == null || !parentActivity.IsOnScreen)
            {
                // Cancel the animation if the user is not visiting the correct screen.
                return;
            }

            // Start 100, End 300 and interpolated time 0.5 give 100 + (int)(200 × 0.5) = 200;
            // shrinking works the same way with a negative difference.
            var newHeight = EndHeight - StartHeight;

            newHeight = StartHeight + (int)(newHeight * interpolatedTime);

            if (view.LayoutParameters != null)
            {
                view.LayoutParameters.Height = newHeight;
            }

            // Changing LayoutParameters alone does not start a new layout pass.
            view.RequestLayout();
        }
    }

#pragma warning disable S101
    public class ValueBarScoreTargetBinding : MvxPropertyInfoTargetBinding<ValueBar>
#pragma warning restore S101
    {
        public ValueBarScoreTargetBinding(object target, PropertyInfo targetPropertyInfo)
            : base(target, targetPropertyInfo)
        {
        }

        protected override void SetValueImpl(object target, object value)
        {
            // implement a ValueBar binding

            if (!(target is ValueBar control))
            {
                return;
            }

            // Null is skipped and the score is left as it is; a non-null value must be a boxed
            // double, since a boxed int throws on unboxing.
            if (value != null)
            {
                control.Score = (double)value;
            }
        }
    }

#pragma warning disable S101
    public class ValueBarMoodTargetBinding : MvxPropertyInfoTargetBinding<ValueBar>
#pragma warning restore S101
    {
        public ValueBarMoodTargetBinding(object target, PropertyInfo targetPropertyInfo)
            : base(target, targetPropertyInfo)
        {
        }

        protected override void SetValueImpl(object target, object value)
        {
            // implement a ValueBar binding

            if (!(target is ValueBar control))
            {
                return;
            }

            // Null is skipped, so the bar keeps its previous mood rather than being cleared.
            if (value != null)
            {
                control.MoodData = (MoodData)value;
            }
        }
    }

#pragma warning disable S101
    public class ValueBarIsLockedTargetBinding : MvxPropertyInfoTargetBinding<ValueBar>
#pragma warning restore S101
    {
        public ValueBarIsLockedTargetBinding(object target, PropertyInfo targetPropertyInfo)
            : base(target, targetPropertyInfo)
        {
        }

        protected override void SetValueImpl(object target, object value)
        {
            // implement a ValueBar binding

            if (!(target is ValueBar control))
            {
                return;
            }

            // Null is read as unlocked.
            control.IsLocked = value != null && (bool)value;
        }
    }

#pragma warning disable S101
    public class ValueBarIsTooltipLockedTargetBinding : MvxPropertyInfoTargetBinding<ValueBar>
#pragma warning restore S101
    {
        public ValueBarIsTooltipLockedTargetBinding(object target, PropertyInfo targetPropertyInfo)
            : base(target, targetPropertyInfo)
        {
        }

        protected override void SetValueImpl(object target, object value)
        {
            // implement a ValueBar binding

            if (!(target is ValueBar control))
            {
                return;
            }

            // Null is read as not locked, which leaves the tooltip button clickable.
            control.IsToolTipLocked = value != null && (bool)value;
        }
    }
}
