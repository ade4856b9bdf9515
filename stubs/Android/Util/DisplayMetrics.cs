// Stands in for Android.Util.DisplayMetrics, TypedValue and Property: the device's screen (a
// 1080x1920 xxhdpi phone) and unit conversion.
using System;

namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; }

        public int DensityDpi { get; set; }

        public float ScaledDensity { get; set; }

        public int HeightPixels { get; set; }

        public int WidthPixels { get; set; }

        public float Xdpi { get; set; }

        public float Ydpi { get; set; }

        internal static DisplayMetrics Device()
        {
            var metrics = new DisplayMetrics();
            metrics.SetToDevice();
            return metrics;
        }

        internal void SetToDevice()
        {
            // These are fixed values rather than read from a screen, and ScaledDensity stays equal
            // to Density, so a user font scale is never applied as on Android.
            Density = 3f;
            DensityDpi = 480;
            ScaledDensity = 3f;
            WidthPixels = 1080;
            HeightPixels = 1920;
            Xdpi = 480f;
            Ydpi = 480f;
        }
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
        Pt = 3,
        In = 4,
        Mm = 5,
    }

    public class TypedValue : Java.Lang.Object
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            switch (unit)
            {
                case ComplexUnitType.Dip: return value * metrics.Density;
                case ComplexUnitType.Sp: return value * metrics.ScaledDensity;
                case ComplexUnitType.Pt: return value * metrics.Xdpi / 72f;
                case ComplexUnitType.In: return value * metrics.Xdpi;
                case ComplexUnitType.Mm: return value * metrics.Xdpi / 25.4f;
                // Px lands here. A cast value outside the enum also returns value unchanged, where
                // Android returns 0.
                default: return value;
            }
        }
    }

    /// <summary>A named float property of an object, as ObjectAnimator animates it.</summary>
    public class Property : Java.Lang.Object
    {
        private readonly Action<object, float> setter;

        internal Property(string name, Action<object, float> setter)
        {
            Name = name;
            this.setter = setter;
        }

        public string Name { get; }

        internal void SetValue(object target, float value) => setter(target, value);
    }
}
