/*
 * Shows a sort-order popup over the info library page, with the button for the request's current
 * order highlighted. Each button handler passes one order to Sort. Sort writes that order into the
 * request it was given, sets the parent page's RefreshCards flag and closes the top popup. The
 * parent and request come only from the constructor.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using ALRITRA.Core;
using ALRITRA.Core.DTOs.InfoLibrary.Requests;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.InfoLibrary
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SortByPopup
    {
        /// <summary>
        /// Page whose RefreshCards flag is set when an order is picked.
        /// </summary>
        InfoLibraryPage ParentPage { get; set; }
        public GetAllCardsRequest Request { get; set; }

        public SortByPopup(InfoLibraryPage parent, GetAllCardsRequest request)
        {
            InitializeComponent();
            ParentPage = parent;
            Request = request;

            Color selectedColor = Color.FromHex("#D1EDE3");
            // Date and NewestToOldest both highlight the date-descending button. Any other value
            // highlights none.
            switch (Request.SortBy)
            {
                case SortCardsBy.NewestToOldest:
                case SortCardsBy.Date:
                    DateDescSortButton.BackgroundColor = selectedColor;
                    break;
                case SortCardsBy.OldestToNewest:
                    DateAscSortButton.BackgroundColor = selectedColor;
                    break;
                case SortCardsBy.TitleDesc:
                    NameDescSortButton.BackgroundColor = selectedColor;
                    break;
                case SortCardsBy.TitleAsc:
                    NameAscSortButton.BackgroundColor = selectedColor;
                    break;
            }
        }

        private async void NameDescSortButton_Clicked(object sender, EventArgs e)
        {
            await Sort(SortCardsBy.TitleDesc);
        }

        private async void NameAscSortButton_Clicked(object sender, EventArgs e)
        {
            await Sort(SortCardsBy.TitleAsc);
        }

        private async void DateDescSortButton_Clicked(object sender, EventArgs e)
        {
            // Sets NewestToOldest, never Date, so a request that started as Date leaves this popup
            // as NewestToOldest.
            await Sort(SortCardsBy.NewestToOldest);
        }

        private async void DateAscSortButton_Clicked(object sender, EventArgs e)
        {
            await Sort(SortCardsBy.OldestToNewest);
        }

        /// <summary>
        /// The request and flag are set before PopAsync, so they are already updated when the popup
        /// closes.
        /// </summary>
        private async Task Sort(SortCardsBy sort)
        {
            Request.SortBy = sort;
            ParentPage.RefreshCards = true;
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
