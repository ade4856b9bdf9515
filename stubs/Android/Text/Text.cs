// Stands in for Android.Text's TextUtils.TruncateAt, TextPaint and Layout (text layouts are never
// made, as nothing is drawn).
using Android.Graphics;

namespace Android.Text
{
    public static class TextUtils
    {
        public sealed class TruncateAt : Java.Lang.Object
        {
            private readonly string name;

            private TruncateAt(string name)
            {
                this.name = name;
            }

            public static TruncateAt End { get; } = new TruncateAt("END");

            public override string ToString() => name;
        }
    }

    public class TextPaint : Paint
    {
        public int[] DrawableState { get; set; }
    }

    public abstract class Layout : Java.Lang.Object
    {
        public abstract int LineCount { get; }

        public abstract int GetEllipsisCount(int line);

        public void Draw(Canvas canvas)
        {
        }
    }
}
