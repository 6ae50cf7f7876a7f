/*
 * Builds a bottom-aligned popup with a header and a column of filter buttons. The button for the
 * request's current FilterBy is drawn as a primary button and the rest as secondary. The fourth
 * choice appears only when the memory cache holds a non-empty co-parent name. The request object
 * belongs to the page, so a tap changes it in place.
 */
using System;
using System.Threading.Tasks;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Buttons;
using JaltaRix.Resx;
using ALRITRA.Core.DTOs.InfoLibrary.Requests;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Pages.InfoLibrary
{
    /// <summary>
    /// The Info Library's filter choice (shared, private, my cards, the co-parent's cards). A
    /// choice is written into the page's request and sets the page's RefreshCards, so the page
    /// reloads when this closes.
    /// </summary>
    public class InfoLibraryCardFilterPopup : BaseBCPopupPage
    {
        private readonly InfoLibraryPage _parentPage;
        private readonly GetAllCardsRequest _request;

        public InfoLibraryCardFilterPopup(InfoLibraryPage parent, GetAllCardsRequest request)
        {
            _parentPage = parent;
            _request = request;

            var popupHeader = new PopupHeader();
            // Closing with the header changes neither the request nor RefreshCards, so the page
            // keeps its current filter.
            popupHeader.OnCloseTapped += async () => await ClosePopup();

            var body = new PageStackLayout { Padding = 16, Spacing = 16 };
            body.SetDynamicResource(BackgroundColorProperty, "DefaultPageBackgroundColor");
            body.Children.Add(CreateChoice(AppResources.InfoLibraryCardFilterSharedText, FilterCardsBy.Shared));
            body.Children.Add(CreateChoice(AppResources.InfoLibraryCardFilterPrivateText, FilterCardsBy.Private));
            body.Children.Add(CreateChoice(AppResources.InfoLibraryCardFilterMyCardsText, FilterCardsBy.MyCards));

            // The value cached under "_coparentInitials" is used as the label; for example "AB"
            // gives "AB's shared cards". An empty or missing value leaves that choice out.
            var coparentName = App.GetMemoryCache<string>("_coparentInitials");
            if (!string.IsNullOrEmpty(coparentName))
                body.Children.Add(CreateChoice(coparentName + "'s shared cards", FilterCardsBy.CoparentsCards));

            Content = new BaseStackLayout
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                Spacing = 0,
                Padding = 0,
                Children = { popupHeader, body }
            };
        }

        private View CreateChoice(string text, FilterCardsBy filter)
        {
            // For example, if FilterBy is Private when the popup opens, only the Private button is
            // primary.
            Button button = _request.FilterBy == filter ? new PrimaryButton() : new SecondaryButton();
            button.Text = text;
            // Each button captures its own filter value, so a tap applies exactly that choice.
            button.Clicked += async (sender, e) => await FilterAsync(filter);
            return button;
        }

        private async Task FilterAsync(FilterCardsBy filter)
        {
            // Tapping the choice that is already selected still sets the flag and closes the
            // popup.
            _request.FilterBy = filter;
            // The flag is set before closing, so it is already true when the popup is dismissed.
            _parentPage.RefreshCards = true;
            await ClosePopup();
        }
    }
}
