// Stands in for Xamarin.Essentials' network state (Xamarin.Essentials.Connectivity, NetworkAccess): the
// device is on the internet.
namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        Internet
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess
        {
            get { return NetworkAccess.Internet; }
        }
    }
}
