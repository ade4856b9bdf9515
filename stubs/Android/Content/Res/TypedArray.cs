// Stands in for Android.Content.Res.TypedArray: the values of the attributes a view asked for
// through Context.ObtainStyledAttributes, as written in the layout XML.
using Android.Graphics.Drawables;

namespace Android.Content.Res
{
    public class TypedArray : Java.Lang.Object
    {
        private readonly Context context;
        private readonly string[] values;

        internal TypedArray(Context context, string[] values)
        {
            this.context = context;
            this.values = values;
        }

        public bool HasValue(int index) => index >= 0 && index < values.Length && values[index] != null;

        public string GetString(int index)
        {
            return HasValue(index) ? ResourceTable.Resolve(values[index], "String") : null;
        }

        public Drawable GetDrawable(int index)
        {
            return HasValue(index) ? Drawable.FromReference(context, values[index]) : null;
        }

        public void Recycle()
        {
        }
    }
}
