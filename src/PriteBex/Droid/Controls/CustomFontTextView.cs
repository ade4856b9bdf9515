/*
 * TextViews that draw with a typeface loaded from the app's assets. CustomFontTextView takes the
 * asset path from the CustomFonts fontSrc attribute, or from a subclass through its four-argument
 * constructor. SetCustomFont loads that asset and applies it, keeping the view's current style.
 * LemonFontTextView and DefaultFontTextView ignore the attribute and choose the asset by the
 * preferred language code, then make per-language adjustments. Every constructor along each chain
 * calls MvxAndroidSetupHelper.EnsureMvxLoaded.
 */
using System;

using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using PriteBex.Droid;
using PriteBex.Droid.Helpers;

namespace PriteBex.Droid.Controls
{
    public class CustomFontTextView : TextView
    {

        /// <summary>
        /// The JNI peer constructor applies no font; it only ensures setup.
        /// </summary>
        protected CustomFontTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            MvxAndroidSetupHelper.EnsureMvxLoaded(Android.App.Application.Context);
        }

        public CustomFontTextView(Context context) : this(context, null)
        {
            MvxAndroidSetupHelper.EnsureMvxLoaded(Android.App.Application.Context);
        }

        public CustomFontTextView(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
            MvxAndroidSetupHelper.EnsureMvxLoaded(Android.App.Application.Context);
        }

        /// <summary>
        /// ExtractFontAttribute is static and runs before the base constructor, reading the
        /// attribute through the passed context rather than through this view.
        /// </summary>
        public CustomFontTextView(Context context, IAttributeSet attrs, int defStyle) :
            this(context, attrs, defStyle, ExtractFontAttribute(context, attrs))
        {
            MvxAndroidSetupHelper.EnsureMvxLoaded(Android.App.Application.Context);
        }

        /// <summary>
        /// The four-argument constructor is where the font is applied; the shorter overloads chain
        /// down to it, so EnsureMvxLoaded runs once per constructor in the chain.
        /// </summary>
        public CustomFontTextView(Context context, IAttributeSet attrs, int defStyle, string fontAsset) :
            base(context, attrs, defStyle)
        {
            MvxAndroidSetupHelper.EnsureMvxLoaded(Android.App.Application.Context);
            SetCustomFont(this, fontAsset);
        }

        /// <summary>
        /// Applies the asset as the typeface while keeping the bold or italic style of the current
        /// typeface (Normal when there is none). A null or whitespace asset, a load failure (which
        /// is logged) or a null result leaves the view's font unchanged.
        /// </summary>
        public static void SetCustomFont(TextView textview, string asset)
        {
            if (string.IsNullOrWhiteSpace(asset))
                return;

            Android.Graphics.Typeface tf;
            try
            {
                tf = Android.Graphics.Typeface.CreateFromAsset(textview.Context.Assets, asset);
            }
            catch (Exception e)
            {
                Android.Util.Log.Error(textview.GetType().ToString(), $"Could not get Typeface: {asset} Error: {e}");
                return;
            }

            if (tf == null)
                return;

            var typefaceStyle = Android.Graphics.TypefaceStyle.Normal;

            if (textview.Typeface != null)
            {
                typefaceStyle = textview.Typeface.Style;
            }

            textview.SetTypeface(tf, typefaceStyle);
            // Disposing releases only this managed wrapper; SetTypeface has already handed the
            // typeface to the TextView on the Java side.
            tf.Dispose();
        }

        /// <summary>
        /// Returns the fontSrc attribute value. TypedArray.GetString gives null when the attribute
        /// is absent, and a failure leaves an empty string; SetCustomFont skips both.
        /// </summary>
        static string ExtractFontAttribute(Context context, IAttributeSet attrs)
        {
            string fontSrc = string.Empty;
            try
            {
                // Any failure logs and returns an empty string.
                TypedArray array = context.ObtainStyledAttributes(attrs, Resource.Styleable.CustomFonts);
                fontSrc = array.GetString(Resource.Styleable.CustomFonts_fontSrc);
                array.Recycle();
            }
            catch
            {
                Android.Util.Log.Error("PriteBex", "Exception at CustomFontTextView.ExtractFontAttribute() ");
            }
            return fontSrc;
        }
    }


    public class LemonFontTextView : CustomFontTextView
    {
        /// <summary>
        /// The pixel size that every measure pass starts from, so shrinking from an earlier pass
        /// does not build up.
        /// </summary>
        public float DefaultTextSize;
        /// <summary>
        /// Protected and never set in this class, so it stays false unless a subclass sets it;
        /// OnMeasure then only reapplies DefaultTextSize.
        /// </summary>
        protected bool AutoSize;

        /// <summary>
        /// A rebuilt peer of an existing view starts from its current size, which the language
        /// adjustment has already been applied to.
        /// </summary>
        public LemonFontTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            DefaultTextSize = this.TextSize;
        }

        /// <summary>
        /// This overload chains through the other two, so Init runs up to three times. The result
        /// is the same each time because SetFontAdjustments derives DefaultTextSize from TextSize
        /// without changing TextSize.
        /// </summary>
        public LemonFontTextView(Context context) : this(context, null)
        {
            Init();
        }

        public LemonFontTextView(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
            Init();
        }

        /// <summary>
        /// GetSupportedFont is evaluated before the base constructor runs, which means any fontSrc
        /// attribute in XML has no effect on this class.
        /// </summary>
        public LemonFontTextView(Context context, IAttributeSet attrs, int defStyle) :
            base(context, attrs, defStyle, GetSupportedFont())
        {
            Init();
        }

        void Init()
        {
            MvxAndroidSetupHelper.EnsureMvxLoaded(Android.App.Application.Context);
            DefaultTextSize = this.TextSize;
            SetFontAdjustments();
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // Px units are used because DefaultTextSize comes from TextSize, which is in pixels.
            SetTextSize(ComplexUnitType.Px, DefaultTextSize);
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);

            if (!AutoSize)
                return;

            if (this.Layout != null)
            {
                int ellipsisCount = 0;
                // Each pass shrinks by 2 px and remeasures until no line is ellipsized or the size is
                // down to 2 px; with no ellipsizing it ends after one pass.
                do
                {
                    ellipsisCount = 0;
                    var lineCount = this.Layout.LineCount;
                    for (var i = 0; i < lineCount; i++)
                    {
                        ellipsisCount += this.Layout.GetEllipsisCount(i);
                    }

                    if (ellipsisCount > 0)
                    {
                        var currentSize = this.TextSize;
                        // Example: a 20 px text that stays ellipsized steps down to 18, 16, and so
                        // on, ending once nothing is cut off or the size reaches 2 px.
                        SetTextSize(ComplexUnitType.Px, currentSize - 2);
                        base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
                    }
                } while (ellipsisCount > 0 && this.TextSize > 2);
            }
        }

        /// <summary>
        /// Any other code, null included, falls to the default asset.
        /// </summary>
        static string GetSupportedFont()
        {
            var language = VelroZa.Core.Data.StringResources.GetPreferedLanguageCode();

            switch (language)
            {
                case "ru":
                    // russian font is preferred as default for cyrillic
                    return "Fonts/Berta.ttf";
                case "ar":
                    // arabic font is preferred as default  
                    return "Fonts/NotoNaskhArabicUI-Regular.ttf";
                case "jp":
                    return "Fonts/KosugiMaru-Regular.ttf";
                default:
                    return "Fonts/DK Lemon Yellow Sun.otf";
            }
        }

        /// <summary>
        /// Only "ru" changes anything. The text is scaled to 49% (a 40 px TextSize gives a
        /// DefaultTextSize of 19.6 px), and any positive extra line spacing is replaced by zero
        /// extra spacing with a 1.6 multiplier. The method is virtual and runs from Init during
        /// construction.
        /// </summary>
        protected virtual void SetFontAdjustments()
        {
            var language = VelroZa.Core.Data.StringResources.GetPreferedLanguageCode();
            switch (language)
            {
                case "ru":
                    DefaultTextSize = (float)(TextSize * 0.49);

                    if (LineSpacingExtra > 0)
                        SetLineSpacing
                        (TypedValue.ApplyDimension
                            (ComplexUnitType.Sp, 0, this.Resources.DisplayMetrics), 1.6f
                        );

                    break;
                case "ar":
                    break;
                case "jp":
                    break;
                default:
                    break;
            }
        }
    }

    public class DefaultFontTextView : CustomFontTextView
    {

        public DefaultFontTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            // The JNI peer constructor reapplies the language adjustment to the rebuilt view.
            SetFontAdjustments();
        }

        /// <summary>
        /// Through the chain, SetFontAdjustments runs up to three times; it only assigns a
        /// typeface, so repeating it gives the same result.
        /// </summary>
        public DefaultFontTextView(Context context) : this(context, null)
        {
            SetFontAdjustments();
        }

        public DefaultFontTextView(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
            SetFontAdjustments();
        }

        public DefaultFontTextView(Context context, IAttributeSet attrs, int defStyle) :
            base(context, attrs, defStyle, GetSupportedFont())
        {
            SetFontAdjustments();
        }

        /// <summary>
        /// For "jp", GetSupportedFont returns null, so SetCustomFont has already left the font
        /// untouched, and the system sans serif typeface is set here instead.
        /// </summary>
        protected void SetFontAdjustments()
        {
            var language = VelroZa.Core.Data.StringResources.GetPreferedLanguageCode();
            switch (language)
            {
                case "jp":
                    //SKSvg framework do not recongnize the otf sans serif font
                    this.Typeface = Android.Graphics.Typeface.SansSerif;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// A null result for "jp" means no asset is loaded; codes that match no case, null
        /// included, get the default asset.
        /// </summary>
        static string GetSupportedFont()
        {
            var language = VelroZa.Core.Data.StringResources.GetPreferedLanguageCode();

            switch (language)
            {
                case "ru":
                    return "Fonts/comic.ttf";
                case "ar":
                    return "Fonts/NotoNaskhArabicUI-Regular.ttf";
                case "jp":
                    return null;
                default:
                    return "Fonts/SkolarLatin-Regular.otf";
            }
        }
    }
}
