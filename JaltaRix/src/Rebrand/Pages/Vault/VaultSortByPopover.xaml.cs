/*
 * Lets the user pick a sort column and direction for vault items. Each radio-button handler writes
 * its column and direction pair into the VaultItemsParam held in _getVaultItemsParam, then enables
 * the apply button. The header close sets UpdateSorting to false before ClosePopup, and Apply sets
 * it to true, so code that reads the flag after the popup closes can tell whether the choice was
 * applied.
 */
using System;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.ViewModels.Features.Vault;
using JaltaRix.Rebrand.Xaml.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Vault
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VaultSortByPopover : BaseBCPopupPage
    {
        /// <summary>
        /// Holds the sort choices; handlers change it as soon as a radio button changes, before
        /// Apply is pressed.
        /// </summary>
        public VaultItemsParam _getVaultItemsParam;
        /// <summary>
        /// True only after Apply; the constructor and the header close set it to false.
        /// </summary>
        public bool UpdateSorting { get; set; }

        public VaultSortByPopover(VaultItemsParam getVaultItemsParam)
        {
            InitializeComponent();
            _getVaultItemsParam = getVaultItemsParam;
            UpdateSorting = false;
        }

        private async void PopupHeader_OnCloseTapped()
        {
            // Sort values a handler already wrote stay in _getVaultItemsParam; only this flag
            // marks them as not applied.
            UpdateSorting = false;
            await ClosePopup();
        }

        private async void btnApply_Clicked(object sender, EventArgs e)
        {
            UpdateSorting = true;
            await ClosePopup();
        }

        private void radioButtonNameDesc_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            _getVaultItemsParam.SortColumn = SortColumnEnum.Name;
            _getVaultItemsParam.SortDirection = SortDirectionEnum.DESC;
            btnApply.IsEnabled = true;
        }

        private void radioButtonNameAsc_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            _getVaultItemsParam.SortColumn = SortColumnEnum.Name;
            _getVaultItemsParam.SortDirection = SortDirectionEnum.ASC;
            btnApply.IsEnabled = true;
        }

        /// <summary>
        /// Each column appears in both directions, so Newest sets CreatedDate with DESC and Oldest
        /// sets CreatedDate with ASC.
        /// </summary>
        private void radioButtonNewest_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            _getVaultItemsParam.SortColumn = SortColumnEnum.CreatedDate;
            _getVaultItemsParam.SortDirection = SortDirectionEnum.DESC;
            btnApply.IsEnabled = true;
        }

        private void radioButtonOldest_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            _getVaultItemsParam.SortColumn = SortColumnEnum.CreatedDate;
            _getVaultItemsParam.SortDirection = SortDirectionEnum.ASC;
            btnApply.IsEnabled = true;
        }

        private void radioButtonFileSizeAsc_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            _getVaultItemsParam.SortColumn = SortColumnEnum.FileSize;
            _getVaultItemsParam.SortDirection = SortDirectionEnum.ASC;
            btnApply.IsEnabled = true;
        }

        private void radioButtonFileSizeDesc_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            _getVaultItemsParam.SortColumn = SortColumnEnum.FileSize;
            _getVaultItemsParam.SortDirection = SortDirectionEnum.DESC;
            btnApply.IsEnabled = true;
        }
    }
}
