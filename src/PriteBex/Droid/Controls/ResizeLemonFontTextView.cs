using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Util;
using VelroZa.Core.Data;
using VelroZa.Core.ViewModels;

namespace PriteBex.Droid.Controls
{
	/// <summary>
	/// Font manager for lemon font
	/// </summary>
	[Register(nameof(ResizeLemonFontTextView))]
	public class ResizeLemonFontTextView : LemonFontTextView
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="T:ResizeLemonFontTextView"/> class.
		/// </summary>
		/// <param name="javaReference">The handle value.</param>
		/// <param name="transfer">The handle transfer.</param>
		public ResizeLemonFontTextView(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) 
		{
			Init();
		}

		public ResizeLemonFontTextView(Context context) : base(context)
        {
			Init();
		}

        public ResizeLemonFontTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
			Init();
		}

		public ResizeLemonFontTextView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
			Init();
		}

		/// <summary>
		/// Init this instance.
		/// </summary>
		private void Init()
		{
			// Text is cut with an ellipsis at the end and the LemonFontTextView AutoSize flag is
			// set, so this variant can fit long labels into limited space.
			Ellipsize = TextUtils.TruncateAt.End;
			AutoSize = true;
		}
	}
}
