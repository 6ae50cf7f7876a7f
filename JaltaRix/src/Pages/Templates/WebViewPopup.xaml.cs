/*
 * Shows a URL in a web view under a page header, and pops itself from navigation when the header's
 * back button fires.
 */
using System;
using JaltaRix.Rebrand.Xaml.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates
{
    public partial class WebViewPopup : BaseSubPage
    {
        public WebViewPopup(string url, string title = null) : base()
        {
            this.InitializeComponent();

            this.PageHeader.Title = title;

            // The string converts implicitly into a URL web view source.
            this.WebViewControl.Source = url;
        }

        private async void PageHeader_BackButtonEvent(object sender, EventArgs e)
        {
            await this.PopPageAsync();
        }
    }
}
