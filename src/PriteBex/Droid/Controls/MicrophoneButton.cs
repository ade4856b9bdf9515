/*
 * A square microphone toggle that inflates its own layout, swaps between a checked ring with a
 * live volume bar and an unchecked two-circle look, and plays scale animations on touch. Clicks go
 * through doubleClickProtector to Toggle, which flips Checked; the setter redraws through
 * SetVisuals and raises CheckedChange. Setting Volume, or the window becoming visible again,
 * animates indicatorView from its current height to one derived from Volume and
 * maxIndicatorViewHeight, which OnSizeChanged recomputes. Animations start only while the lazily
 * found parent activity reports IsOnScreen.
 */
using Android.Animation;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using VelroZa.Core.Common;
using PriteBex.Droid.Helpers;
using PriteBex.Droid.Views;
using Math = System.Math;
using System;
using AndroidX.Core.Content;
using AndroidX.ConstraintLayout.Widget;
using Color = Android.Graphics.Color;
using Paint = Android.Graphics.Paint;

namespace PriteBex.Droid.Controls
{
    /// <summary>
    /// Implements ICheckable through Checked and Toggle and is its own click listener, so the whole
    /// square area acts as one toggle button.
    /// </summary>
    public class MicrophoneButton : FrameLayout, View.IOnClickListener, ICheckable
    {
        #region Private Helpers

        /// <summary>
        /// Tallest the volume bar may grow, in pixels: the view height minus the indicator's top
        /// and bottom margins; while it is still 0, every bar height computed from it is 0.
        /// </summary>
        private int maxIndicatorViewHeight;
        private Context context;
        private View contentView;
        private View indicatorView;
        private View checkedView;
        private ConstraintLayout lockedBarView;
        private RelativeLayout micContainer;
        private ImageView micImage;
        private View uncheckedView;
        private View uncheckedOuterView;
        /// <summary>
        /// Last volume animation started, kept so a new Volume can cancel it mid-run; set to null
        /// when the window is hidden.
        /// </summary>
        private HeightAnimation moveAnimation;
        private Animation tapDownAnimation;
        private Animation tapUpAnimation;
        /// <summary>
        /// Resolved on first use and then cached for the control's lifetime; the value is null when
        /// the top activity is not a MoodOverviewView.
        /// </summary>
        private Lazy<MoodOverviewView> ParentActivity = new Lazy<MoodOverviewView>(() => AndroidApp.GetTopActivity() as MoodOverviewView);

        private readonly DoubleClickProtector doubleClickProtector = new DoubleClickProtector();
        #endregion

        #region Constructor Common

        /// <summary>
        /// Runtime constructor for a managed peer of an existing Java object; no context is passed,
        /// so the one the wrapped view already has is used.
        /// </summary>
        protected MicrophoneButton(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Initialize(Context);
        }

        public MicrophoneButton(Context context) : base(context)
        {
            Initialize(context);
        }

        public MicrophoneButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        public MicrophoneButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Initialize(context);
        }

        public MicrophoneButton(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Initialize(context);
        }

        /// <summary>
        /// Raised by the Checked setter only when the value actually changes, carrying the new
        /// state.
        /// </summary>
        public event EventHandler<CompoundButton.CheckedChangeEventArgs> CheckedChange;
        #endregion

        #region Public Properties

        private bool isChecked;
        public bool Checked 
        { 
            get 
            {
                return isChecked;
            } 
            set 
            {
                // Returning on an equal value keeps SetVisuals and CheckedChange from running on
                // repeated assignments, so setting true twice raises one event.
                if (isChecked == value)
                {
                    return;
                }

                isChecked = value;
                SetVisuals();
                CheckedChange?.Invoke(this, new CompoundButton.CheckedChangeEventArgs(isChecked));
            } 
        }

        private int volume;
        public int Volume
        {
            get
            {
                return volume;
            }
            set
            {
                // An unchanged volume starts no new animation; the value is read as a percentage
                // of maxIndicatorViewHeight in CalculateIndicatorScoreHeight.
                if (volume == value)
                {
                    return;
                }

                volume = value;
                SetVolume();
            }
        }

        private bool isMicBtnLocked;
        public bool IsMicBtnLocked
        { 
            get
            {
                return isMicBtnLocked;
            }
            set
            {
                // There is no equality check here, so every assignment re-applies the lock bar
                // visibility.
                isMicBtnLocked = value;
                SetLockedVisual();
            }
        }

        private Color whiteBackgroundColor;
        private Color grayBackgroundColor;
        private Color micActiveColor;
        private Color micDeactiveColor;

        #endregion

        #region Listeners
        public void OnClick(View view)
        {
            // Toggle is handed to doubleClickProtector instead of being called directly.
            doubleClickProtector.Execute(Toggle);
        }

        public void Toggle()
        {
            Checked = !Checked;
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            // Only press, release and cancel change the tap look, and a cancel is handled like a
            // release so the outer ring reappears; the base call still runs afterwards so the
            // click listener keeps firing.
            if (e != null
                && (e.Action == MotionEventActions.Down
                    || e.Action == MotionEventActions.Up
                    || e.Action == MotionEventActions.Cancel))
            {
                SetTapVisuals(e.Action);
            }

            return base.OnTouchEvent(e);
        }

        #endregion

        #region Overriden Drawing And Layouting

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // The base pass sizes the children first; the height is then replaced by the width, so
            // the control is square whatever height the parent offered.
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);

            var w = MeasuredWidth;  // Get the view MeasuredWidth (after onMeasure you should get relevant value !)
            SetMeasuredDimension(w, w);           // Set the view shoulbe be W x W (square)
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);

            if (w != oldh)
            {
                // Keeps the inflated content the same square size as this view.
                if (contentView?.LayoutParameters != null)
                {
                    contentView.LayoutParameters.Height = w;
                    contentView.LayoutParameters.Width = w;
                    contentView.RequestLayout();
                }
            }

            // Runs on every size change because the bar maximum depends on Height, e.g. Height 300
            // with 20 px top and bottom margins gives 260.
            CalculateIndicatorMaxHeight();
        }

        #endregion

        #region Initialization Stuffff

        // common initialize stuffff
        private void Initialize(Context incommingContext)
        {
            //Must add to avoid mvx loading exception in Inflate method
            MvxAndroidSetupHelper.EnsureMvxLoaded(Application.Context);
            // Reading Value here resolves the parent activity once during construction; a failure
            // is only logged and the control is still built.
            try
            {
                var topActivity = ParentActivity.Value;
            }
            catch (Exception ex)
            {
                Log.Error("PriteBex", $"Exception at MicrophoneButton.Initialize() : {ex}");
            }

            context = incommingContext;
            var inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            // A rebuilt peer finds its layout already added and only looks it up again.
            contentView = ChildCount > 0 ? GetChildAt(0) : inflater.Inflate(Resource.Layout.widget_mood_menu_record, null);
            // The layout is added only when it has no parent yet, so a child found through
            // GetChildAt is not added a second time.
            if (contentView.Parent == null)
            {
                AddView(contentView);
            }

            // Colours are resolved once here; SetVisuals reuses the active and inactive ones to
            // tint the mic image.
            whiteBackgroundColor = new Color(ContextCompat.GetColor(context, Resource.Color.white));
            grayBackgroundColor = new Color(ContextCompat.GetColor(context, Resource.Color.mainGray));
            micActiveColor = new Color(ContextCompat.GetColor(context, Resource.Color.black));
            micDeactiveColor = new Color(ContextCompat.GetColor(context, Resource.Color.mainWhite));
            var microphoneButtonUncheckedBorderColor = new Color(ContextCompat.GetColor(context, Resource.Color.grayBrown));
            var microphoneButtonUncheckedBackgroundColor = new Color(ContextCompat.GetColor(context, Resource.Color.cream));
            var microphoneButtonUncheckedOuterBorderColor = new Color(ContextCompat.GetColor(context, Resource.Color.almostWhite));

            // Routes clicks anywhere on the control to OnClick.
            SetOnClickListener(this);

            // get components
            micContainer = FindViewById<RelativeLayout>(Resource.Id.mic_btn_record);
            micImage = FindViewById<ImageView>(Resource.Id.mic_btn_record_mic);
            lockedBarView = FindViewById<ConstraintLayout>(Resource.Id.lock_container_root);

            // An oval background combined with outline clipping makes the mic container and its
            // children draw inside a circle.
            var micContainerBackground = new GradientDrawable();
            micContainerBackground.SetShape(ShapeType.Oval);
            micContainer.Background = micContainerBackground;
            micContainer.ClipToOutline = true;
            micContainer.OutlineProvider = ViewOutlineProvider.Background;


            //indicator
            indicatorView = FindViewById<View>(Resource.Id.mic_btn_indicator);
            // Since isChecked starts false, the score is 0 and this sets a zero height here.
            indicatorView.LayoutParameters.Height = CalculateIndicatorScoreHeight();

            //checked view
            checkedView = FindViewById<View>(Resource.Id.mic_btn_checked);
            // Hidden at first; SetVisuals at the end shows the parts that match the current state.
            checkedView.Visibility = ViewStates.Gone;
            var checkedViewBackground = new GradientDrawable();
            checkedViewBackground.SetShape(ShapeType.Oval);
            // Stroke widths are given in dp and converted to pixels, e.g. 3 dp at density 2
            // becomes 6 px.
            var checkedViewBorderWidth = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 3, Resources.DisplayMetrics);
            checkedViewBackground.SetStroke(checkedViewBorderWidth, micActiveColor);
            checkedView.Background = checkedViewBackground;

            //unchecked view
            uncheckedView = FindViewById<View>(Resource.Id.mic_btn_unchecked);
            var uncheckedViewBackground = new GradientDrawable();
            uncheckedViewBackground.SetShape(ShapeType.Oval);
            uncheckedViewBackground.SetColor(grayBackgroundColor);
            var uncheckedViewBorderWidth = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 1, Resources.DisplayMetrics);
            uncheckedViewBackground.SetStroke(uncheckedViewBorderWidth, microphoneButtonUncheckedBorderColor);
            uncheckedView.Background = uncheckedViewBackground;

            //unchecked outer view
            uncheckedOuterView = FindViewById<View>(Resource.Id.mic_btn_unchecked_outer);
            var uncheckedOuterViewBackground = new GradientDrawable();
            uncheckedOuterViewBackground.SetShape(ShapeType.Oval);
            uncheckedOuterViewBackground.SetColor(microphoneButtonUncheckedBackgroundColor);
            var uncheckedOuterViewBorderWidth = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 1, Resources.DisplayMetrics);
            uncheckedOuterViewBackground.SetStroke(uncheckedOuterViewBorderWidth, microphoneButtonUncheckedOuterBorderColor);
            uncheckedOuterView.Background = uncheckedOuterViewBackground;

            // Applies the initial unchecked look once every view has been found.
            SetVisuals();

        }

        protected override void OnWindowVisibilityChanged([GeneratedEnum] ViewStates visibility)
        {
            // While hidden the animations are dropped; on showing again they are reloaded and
            // SetVolume runs so the bar catches up with any Volume set while animations could not
            // start.
            if (visibility == ViewStates.Gone
                || visibility == ViewStates.Invisible)
            {
                tapDownAnimation = null;
                tapUpAnimation = null;

                moveAnimation = null;
            }
            else
            {
                InitializeTapAnimations();
                SetVolume();
            }
            base.OnWindowVisibilityChanged(visibility);
        }

        #endregion

        #region Animations

        private void InitializeTapAnimations()
        {
            // Loads the scale animations that SetTapVisuals plays on press and release.
            tapDownAnimation = AnimationUtils.LoadAnimation(Context, Resource.Animation.anim_scale_button_down);
            tapUpAnimation = AnimationUtils.LoadAnimation(Context, Resource.Animation.anim_scale_button_up);
        }

        private void SetVisuals()
        {
            // Nothing to update until Initialize has assigned the views.
            if (checkedView == null)
            {
                return;
            }

            // Checked shows the ring and volume bar, while unchecked shows the two circles
            // instead.
            checkedView.Visibility = Checked
                ? ViewStates.Visible
                : ViewStates.Gone;
            uncheckedView.Visibility = Checked
                ? ViewStates.Gone
                : ViewStates.Visible;
            uncheckedOuterView.Visibility = Checked
                ? ViewStates.Gone
                : ViewStates.Visible;
            indicatorView.Visibility = Checked
                ? ViewStates.Visible
                : ViewStates.Gone;

            var micColor = Checked
                ? micActiveColor
                : micDeactiveColor;
            micImage.SetColorFilter(micColor);

            // Sets the bar straight to its target height; later Volume changes are animated by
            // SetVolume.
            if (Checked)
            {
                indicatorView.LayoutParameters.Height = CalculateIndicatorScoreHeight();
            }
        }

        private void SetTapVisuals(MotionEventActions eAction)
        {
            // If the animations are missing, e.g. on a touch before the window became visible,
            // they are loaded and this event plays no animation.
            if (tapDownAnimation == null
                || tapUpAnimation == null)
            {
                InitializeTapAnimations();
                return;
            }

            var isDownEvent = eAction == MotionEventActions.Down;

            // Pressing hides the outer ring, and a release or cancel shows it again.
            uncheckedOuterView.Alpha = isDownEvent 
                ? 0 
                : 1;

            // The opposite animation is cancelled before the new one starts, so a quick press and
            // release do not overlap.
            var animationToCancel = isDownEvent
                ? tapUpAnimation
                : tapDownAnimation;
            var animationToStart = !isDownEvent
                ? tapUpAnimation
                : tapDownAnimation;

            try
            {
                // Nothing is animated while the parent activity is not on screen.
                if (!ParentActivity.Value.IsOnScreen)
                {
                    return;
                }
                if (animationToCancel.HasStarted && !animationToCancel.HasEnded)
                {
                    animationToCancel.Cancel();
                }

                if (ParentActivity.Value.IsOnScreen)
                {
                    this.StartAnimation(animationToStart);
                }
            }
            catch
            {

            }
        }

        #endregion

        #region Private Helpers

        /// <summary>
        /// Keeps the previous maximum when the layout params are not RelativeLayout params or the
        /// view has no height yet.
        /// </summary>
        private void CalculateIndicatorMaxHeight()
        {
            if (indicatorView == null)
            {
                return;
            }

            var indicatorsParams = indicatorView.LayoutParameters as RelativeLayout.LayoutParams;
            // Null propagation makes margins null when the params are of another type, which skips
            // the update below.
            var margins = indicatorsParams?.TopMargin + indicatorsParams?.BottomMargin;
            if (margins.HasValue
                && Height > 0)
            {
                maxIndicatorViewHeight = Height - margins.Value;
            }
        }

        /// <summary>
        /// Bar height is Volume percent of the maximum with integer division, e.g. Volume 40 and
        /// maximum 260 give 40*260/100 = 104 px; when unchecked it is always 0.
        /// </summary>
        private int CalculateIndicatorScoreHeight()
        {
            if (indicatorView == null)
            {
                return 0;
            }

            // Computes the maximum on demand if no positive value is known yet.
            if (maxIndicatorViewHeight <= 0)
            {
                CalculateIndicatorMaxHeight();
            }

            var score = Checked ? Volume : 0;
            return maxIndicatorViewHeight > 0
                ? score * maxIndicatorViewHeight / 100
                : 0;
        }

        private void SetLockedVisual()
        {
            lockedBarView.Visibility = IsMicBtnLocked
                ? ViewStates.Visible
                : ViewStates.Gone;
        }

        private void SetVolume()
        {

            if (indicatorView == null)
            {
                return;
            }

        
            try
            {
                if (ParentActivity.Value == null || !ParentActivity.Value.IsOnScreen)
                {
                    return;
                }

                // A running animation is cancelled and reset so the new one starts from the bar's
                // current drawn height instead of waiting for the old one to finish.
                if (moveAnimation != null
                    && moveAnimation.HasStarted
                    && !moveAnimation.HasEnded)
                {
                    moveAnimation.Cancel();
                    moveAnimation.Reset();
                }

                var previousViewHeight = indicatorView.Height;
                var viewHeight = CalculateIndicatorScoreHeight();
                // Growing takes 250 ms and shrinking takes 750 ms, so the bar rises quickly and
                // falls slowly.
                var duration = viewHeight > previousViewHeight
                    ? 250
                    : 750;

                // HeightAnimation receives the indicator and both heights, but it is started on
                // this control.
                var anim = new HeightAnimation(indicatorView, ParentActivity.Value)
                {
                    StartHeight = previousViewHeight,
                    EndHeight = viewHeight,
                    Duration = duration
                };

                // moveAnimation is stored only once the animation has been passed to
                // StartAnimation.
                if (ParentActivity.Value.IsOnScreen)
                {
                    this.StartAnimation(anim);
                    moveAnimation = anim;
                }
            }
            catch
            {

            }

        }

        #endregion
    }
}
