/*
 * Fills a location field from the device's position, then opens search results for that location
 * in a web view. Locating checks geolocation availability, reads a position with a ten-second
 * timeout, reverse-geocodes it and writes locality, admin area and postal code into LocationEntry.
 * Searching URL-encodes that text into a quoted query parameter and pushes a WebViewPage.
 */
using System;
using System.Linq;
using RestSharp.Extensions;
using Plugin.Geolocator;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;

namespace JaltaRix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LawyerPage : ContentPage
    {
        public LawyerPage()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
        }

        private async void LocateButton_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                // When geolocation is unavailable, the handler silently does nothing and shows no
                // alert.
                if (IsLocationAvailable())
                {
                    var locator = CrossGeolocator.Current;

                    var position = await locator.GetPositionAsync(TimeSpan.FromMilliseconds(10000));
                    var addressesForPosition = await locator.GetAddressesForPositionAsync(position);
                    // If no address comes back, address is null and the next line throws, so
                    // control reaches the catch block and its alert.
                    var address = addressesForPosition.FirstOrDefault();

                    LocationEntry.Text = address.Locality + ", " + address.AdminArea + ", " + address.PostalCode;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                await AlertHelper.DisplayAlertAsync(this, "Location Request Failed", "Unable to determine your location. Please ensure Location Services is enabled.", "OK");
            }
        }

        private async void SearchButton_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                // Encoding escapes the commas and spaces written by the locate handler so they
                // stay inside the query value.
                var urlEncodedLocation = LocationEntry.Text.UrlEncode();

                await Navigation.PushAsync(new WebViewPage($"https://www.dranevel.com/LawyerSearchResults?where='{urlEncodedLocation}'"));
            }
            catch (Exception ex)
            {
                // Search failures are only reported and no alert is shown.
                RaygunHelper.SendInBackground(ex);
            }
        }

        public bool IsLocationAvailable()
        {
            // Current is read only after IsSupported confirms the platform supports the plugin.
            if (!CrossGeolocator.IsSupported)
                return false;

            return CrossGeolocator.Current.IsGeolocationAvailable;
        }
    }
}
