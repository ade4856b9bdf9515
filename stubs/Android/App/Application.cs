// Stands in for Android.App.Application: the device's application context.

namespace Android.App
{
    public class Application : Android.Content.Context
    {
        internal Application()
        {
        }

        /// <summary>The device's application context.</summary>
        public static Android.Content.Context Context => AndroidDevice.Application;

        public override Android.Content.Context ApplicationContext => this;
    }
}
