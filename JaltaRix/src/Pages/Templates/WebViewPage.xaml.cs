/*
 * Shows a page that loads the given URL in a web view under the given title, which defaults to
 * null.
 */
using Xamarin.Forms;

namespace JaltaRix.Pages.Templates
{
    public partial class WebViewPage : ContentPage
    {
        public WebViewPage(string url, string title = null)
        {
			  InitializeComponent ();

			Title = title;
			WebViewControl.Source = url;
        }
    }
}
