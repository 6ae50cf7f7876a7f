/*
 * Reports internet access to Xamarin.Forms code using Xamarin.Essentials. It returns true for full
 * or constrained internet access, and false for every other NetworkAccess value.
 */
using JaltaRix.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(JaltaRix.Droid.SelmeVan.ConnectivityAndroid))]
namespace JaltaRix.Droid.SelmeVan
{
    public class ConnectivityAndroid : IConnectivity
    {
        public bool HasInternetAccess()
        {
            var current = Xamarin.Essentials.Connectivity.NetworkAccess;

            if (current == Xamarin.Essentials.NetworkAccess.Internet)
                return true;
            if (current == Xamarin.Essentials.NetworkAccess.ConstrainedInternet)
                return true;
            else
                return false;
        }
    }
}
