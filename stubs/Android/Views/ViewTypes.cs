// Stands in for the small Android.Views types: view states, layout direction, gravity, touch
// events, measure specs, outline providers, the window manager and its display.
using System;
using Android.Graphics;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    public enum LayoutDirection
    {
        Ltr = 0,
        Rtl = 1,
    }

    [Flags]
    public enum GravityFlags
    {
        Top = 0x30,
        /// <summary>
        /// Only Top, Center and Start are defined here; Android's Gravity has many more values,
        /// such as Bottom, Left, Right and Fill.
        /// </summary>
        Center = 0x11,
        Start = 0x800003,
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Cancel = 3,
    }

    public class MotionEvent : Java.Lang.Object
    {
        internal MotionEvent(MotionEventActions action)
        {
            Action = action;
        }

        public MotionEventActions Action { get; }
    }

    public enum MeasureSpecMode
    {
        Unspecified = 0,
        Exactly = 1 << 30,
        AtMost = 2 << 30,
    }

    public class ViewOutlineProvider : Java.Lang.Object
    {
        /// <summary>
        /// Shapes nothing here; Android's Background provider builds the outline from the view's
        /// background drawable.
        /// </summary>
        public static readonly ViewOutlineProvider Background = new ViewOutlineProvider();
    }

    [Flags]
    public enum WindowManagerFlags
    {
        KeepScreenOn = 0x00000080,
        TranslucentStatus = 0x04000000,
        DrawsSystemBarBackgrounds = unchecked((int)0x80000000),
    }

    public interface IWindowManager : Android.Runtime.IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    public class Display : Java.Lang.Object
    {
        internal Display()
        {
        }

        public void GetMetrics(DisplayMetrics outMetrics)
        {
            outMetrics.SetToDevice();
        }

        public void GetSize(Point outSize)
        {
            var metrics = Android.App.AndroidDevice.Resources.DisplayMetrics;
            outSize.X = metrics.WidthPixels;
            outSize.Y = metrics.HeightPixels;
        }
    }

    public class InflateException : Java.Lang.Exception
    {
        public InflateException(string message)
            : base(message)
        {
        }
    }
}
