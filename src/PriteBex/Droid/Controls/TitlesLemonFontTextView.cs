using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using VelroZa.Core.Common;
using VelroZa.Core.Data;
using VelroZa.Core.ViewModels;
using System;

namespace PriteBex.Droid.Controls
{
	/// <summary>
	/// Font manager for lemon font
	/// </summary>
	[Register(nameof(TitlesLemonFontTextView))]
	public class TitlesLemonFontTextView : LemonFontTextView
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="T:PriteBex.Droid.Controls.TitlesLemonFontTextView"/> class.
		/// </summary>
		/// <param name="javaReference">The handle value.</param>
		/// <param name="transfer">The handle transfer.</param>
		public TitlesLemonFontTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) 
		{
			Init();
		}

		public TitlesLemonFontTextView(Context context) : base(context)
        {
			Init();
		}

        public TitlesLemonFontTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
			Init();
		}

		public TitlesLemonFontTextView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
			Init();
		}

		/// <summary>
		/// Init this instance.
		/// </summary>
		private void Init()
		{
			SetFontAdjustments();
		}

		/// <summary>
		/// Tries to match style to defined font.
		/// </summary>
		protected override void SetFontAdjustments()
		{
			base.SetFontAdjustments();

			var lang = StringResources.GetPreferedLanguageCode();

			//japanese fix
			if (lang == "jp")
			{
				// Titles in Japanese shrink to 80% of the size the base adjustments just set, for
				// example 40 px becomes 32 px.
				DefaultTextSize = (float)(TextSize * 0.8);

			}
		}
	}
}
