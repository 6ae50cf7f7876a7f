/*
 * Shows a sort-options popup for the vault list, marking the current sort column and direction,
 * and writes the user's choice into the sort parameters it was given. Each button handler either
 * toggles the direction (same column tapped again) or switches the column, then broadcasts
 * "UpdateListViewSorting" and closes the popup. Listeners on that message are expected to read the
 * updated parameters.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using ALRITRA.Core.DTOs.Vault.Requests;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Vault
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SortByPopover : PopupPage
    {
        /// <summary>
        /// Sort settings read to draw the current state and written when a button is tapped.
        /// </summary>
        private readonly GetVaultItemsParam _getVaultItemsParam;

        public SortByPopover(GetVaultItemsParam getVaultItemsParam)
        {
            InitializeComponent();
            _getVaultItemsParam = getVaultItemsParam;

            // Only an exact, case-sensitive column match is highlighted; an unrecognised
            // SortColumn leaves every button plain with no arrow shown.
            if (_getVaultItemsParam.SortColumn == "Name")
            {
                NameSortButton.BackgroundColor = Color.FromHex("#D1EDE3");
                NameArrow.IsVisible = true;
            }

            if (_getVaultItemsParam.SortColumn == "CreatedDate")
            {
                DateSortButton.BackgroundColor = Color.FromHex("#D1EDE3");
                DateArrow.IsVisible = true;
            }

            if (_getVaultItemsParam.SortColumn == "FileSize")
            {
                SizeSortButton.BackgroundColor = Color.FromHex("#D1EDE3");
                SizeArrow.IsVisible = true;
            }

            // All three arrows are switched together, but only the visible one, next to the active
            // column, matters.
            if (_getVaultItemsParam.SortDirection == "DESC")
            {
                NameArrow.Source = "v_desc.png";
                DateArrow.Source = "v_desc.png";
                SizeArrow.Source = "v_desc.png";
            }
        }

        private async void NameSortButton_Clicked(object sender, EventArgs e)
        {
            // Switching to a new column keeps the current direction, e.g. Name DESC then tapping
            // Date gives CreatedDate DESC.
            if (_getVaultItemsParam.SortColumn == "Name")
            {
                this.ToggleDirection();
            }
            else
            {
                _getVaultItemsParam.SortColumn = "Name";
            }

            // Sent before the popup closes so listeners see the already updated parameters.
            MessagingCenter.Send<Application, int>(Application.Current, "UpdateListViewSorting", 0);

            await PopupNavigation.Instance.PopAsync(true);
        }

        private async void DateSortButton_Clicked(object sender, EventArgs e)
        {
            if (_getVaultItemsParam.SortColumn == "CreatedDate")
            {
                this.ToggleDirection();
            }
            else
            {
                _getVaultItemsParam.SortColumn = "CreatedDate";
            }

            MessagingCenter.Send<Application, int>(Application.Current, "UpdateListViewSorting", 0);

            await PopupNavigation.Instance.PopAsync(true);
        }

        private async void SizeSortButton_Clicked(object sender, EventArgs e)
        {
            if (_getVaultItemsParam.SortColumn == "FileSize")
            {
                this.ToggleDirection();
            }
            else
            {
                _getVaultItemsParam.SortColumn = "FileSize";
            }

            MessagingCenter.Send<Application, int>(Application.Current, "UpdateListViewSorting", 0);

            await PopupNavigation.Instance.PopAsync(true);
        }

        private void ToggleDirection()
        {
            // Only the exact values "ASC" and "DESC" flip; null, lowercase or any other value is
            // left unchanged.
            if (string.Equals(_getVaultItemsParam.SortDirection, "ASC"))
            {
                _getVaultItemsParam.SortDirection = "DESC";
            }
            else if (string.Equals(_getVaultItemsParam.SortDirection, "DESC"))
            {
                _getVaultItemsParam.SortDirection = "ASC";
            }
        }
    }
}
