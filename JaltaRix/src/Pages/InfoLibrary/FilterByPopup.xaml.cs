/*
 * Shows a popup for choosing how the info library's card list is filtered, and highlights the
 * button for the filter already set in the request. The constructor takes the parent page and the
 * request. Each button handler passes its filter value to Filter, which writes that value to the
 * request's FilterBy, sets the parent's RefreshCards flag and closes the popup.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using JaltaRix.Pages.InfoLibrary;
using ALRITRA.Core.DTOs.InfoLibrary.Requests;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace JaltaRix.Pages.InfoLibrary
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterByPopup : PopupPage
    {
        /// <summary>
        /// This is the page passed to the constructor; Filter sets its RefreshCards flag.
        /// </summary>
        private InfoLibraryPage ParentPage { get; set; }
        public GetAllCardsRequest Request { get; set; }

        public FilterByPopup(InfoLibraryPage parent, GetAllCardsRequest request)
        {
            InitializeComponent();
            this.ParentPage = parent;
            this.Request = request;

            // If no initials are cached (null or empty), the label keeps its XAML text; initials
            // "AB" would give "AB's Cards".
            var coparentsCardsLabelText = App.GetMemoryCache<string>("_coparentInitials");
            if (!string.IsNullOrEmpty(coparentsCardsLabelText))
            {
                CoparentsCardsLabel.Text = $"{coparentsCardsLabelText}'s Cards";
            }

            Color hightlightedColor = Color.FromHex("#D1EDE3");

            // A FilterBy value not listed here leaves every button unhighlighted.
            switch (this.Request.FilterBy)
            {
                case FilterCardsBy.All:
                    this.AllFilterButton.BackgroundColor = hightlightedColor;
                    break;
                case FilterCardsBy.Shared:
                    this.SharedFilterButton.BackgroundColor = hightlightedColor;
                    break;
                case FilterCardsBy.Private:
                    this.PrivateFilterButton.BackgroundColor = hightlightedColor;
                    break;
                case FilterCardsBy.MyCards:
                    this.MyCardsFilterButton.BackgroundColor = hightlightedColor;
                    break;
                case FilterCardsBy.CoparentsCards:
                    this.CoparentsCardsFilterButton.BackgroundColor = hightlightedColor;
                    break;
            }
        }

        /// <summary>
        /// The five handlers differ only in the filter value they pass.
        /// </summary>
        private async void AllFilterButton_Clicked(object sender, EventArgs e)
        {
            await Filter(FilterCardsBy.All);
        }

        private async void SharedFilterButton_Clicked(object sender, EventArgs e)
        {
            await Filter(FilterCardsBy.Shared);
        }

        private async void PrivateFilterButton_Clicked(object sender, EventArgs e)
        {
            await Filter(FilterCardsBy.Private);
        }

        private async void MyCardsFilterButton_Clicked(object sender, EventArgs e)
        {
            await Filter(FilterCardsBy.MyCards);
        }

        private async void CoparentsCardsFilterButton_Clicked(object sender, EventArgs e)
        {
            await Filter(FilterCardsBy.CoparentsCards);
        }

        private async Task Filter(FilterCardsBy filter)
        {
            this.Request.FilterBy = filter;

            // The request and the flag are both set before the popup closes.
            this.ParentPage.RefreshCards = true;
            await PopupNavigation.Instance.PopAsync();
        }
    }
}
