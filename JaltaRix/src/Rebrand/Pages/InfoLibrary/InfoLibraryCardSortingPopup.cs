/*
 * Offers two sort choices for the Info Library cards and writes the chosen one into the request
 * object the page passed in. The popup and the page hold that same object, so nothing has to be
 * copied back. Picking a choice flags the page for a reload and then closes the popup. Closing
 * from the header leaves both the request and the flag unchanged.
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
    /// The Info Library's sort choice (newest or oldest first). A choice is written into the
    /// page's request and sets the page's RefreshCards, so the page reloads when this closes.
    /// </summary>
    public class InfoLibraryCardSortingPopup : BaseBCPopupPage
    {
        private readonly InfoLibraryPage _parentPage;
        private readonly GetAllCardsRequest _request;

        /// <summary>
        /// Both arguments are kept by reference, so SortAsync changes the very request and the page
        /// flag that the caller holds.
        /// </summary>
        public InfoLibraryCardSortingPopup(InfoLibraryPage parent, GetAllCardsRequest request)
        {
            _parentPage = parent;
            _request = request;

            var popupHeader = new PopupHeader { Text = AppResources.InfoLibraryCardSortingTitle };
            popupHeader.OnCloseTapped += async () => await ClosePopup();

            var body = new PageStackLayout { Padding = 16, Spacing = 16 };
            body.SetDynamicResource(BackgroundColorProperty, "DefaultPageBackgroundColor");
            body.Children.Add(CreateChoice(AppResources.InfoLibraryCardSortingNewestText, SortCardsBy.DESC));
            body.Children.Add(CreateChoice(AppResources.InfoLibraryCardSortingOldestText, SortCardsBy.ASC));

            Content = new BaseStackLayout
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                Spacing = 0,
                Padding = 0,
                Children = { popupHeader, body }
            };
        }

        private View CreateChoice(string text, SortCardsBy sort)
        {
            // The button for the order already in the request is drawn as primary and the other as
            // secondary. For example, with SortBy DESC the newest-first button is primary.
            Button button = _request.SortBy == sort ? new PrimaryButton() : new SecondaryButton();
            button.Text = text;
            button.Clicked += async (sender, e) => await SortAsync(sort);
            return button;
        }

        private async Task SortAsync(SortCardsBy sort)
        {
            _request.SortBy = sort;
            // The flag is set before ClosePopup runs. Choosing the order already in force still
            // sets it, so the page reloads anyway.
            _parentPage.RefreshCards = true;
            await ClosePopup();
        }
    }
}
