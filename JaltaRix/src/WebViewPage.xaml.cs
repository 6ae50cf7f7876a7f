/*
 * Opens a page whose web view loads the given address, titled by the optional title.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix
{
    public partial class WebViewPage : ContentPage
    {
        public WebViewPage(string url, string title = null)
        {
            InitializeComponent();
            Title = title;
            // The string becomes a URL web source, which the web view then loads.
            WebViewControl.Source = url;
        }
    }
}
