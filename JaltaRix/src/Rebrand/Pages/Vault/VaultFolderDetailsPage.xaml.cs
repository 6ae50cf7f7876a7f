/*
 * Shows the details of one vault folder that is in the trash. The constructor stores the item,
 * builds its action sheet, wires header and footer navigation, then calls InitPage. InitPage and
 * OnAppearing subscribe to the "MoveLocalVaultItem" message, and OnDisappearing removes that
 * subscription. Each message swaps in the new item and re-runs UpdateDetailPageAsync. That method
 * either leaves the page or fills the labels with the name, description and local-time dates.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Extensions;
using JaltaRix.Pages;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Resx;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Pages.Vault
{
    public partial class VaultFolderDetailsPage
    {
        /// <summary>
        /// Replaced on every "MoveLocalVaultItem" message, and every refresh reads from it.
        /// </summary>
        private ALRITRA.Core.Models.Vault.VaultItem _vaultItem;
        /// <summary>
        /// Built once from the constructor's item, so a later message does not rebuild it.
        /// </summary>
        private VaultItemActionSheet _vaultActionSheet;
        
        public VaultFolderDetailsPage(ALRITRA.Core.Models.Vault.VaultItem vaultItem) : base(true, false)
        {
            InitializeComponent();

            _vaultItem = vaultItem;
            _vaultActionSheet = new VaultItemActionSheet(_vaultItem);
            
            this.AttachNavigation(PageHeader, PageFooter);

            InitPage();
        }

        protected override async void InitPage()
        {
            MessagingCenter.Subscribe<Application, ALRITRA.Core.Models.Vault.VaultItem>(Application.Current,
                    "MoveLocalVaultItem",
                    (sender, itemId) => { MoveLocalVaultItem(sender, itemId); });
            
            await UpdateDetailPageAsync();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Unsubscribing first keeps one handler registered, because InitPage has already
            // subscribed before the first appearance.
            MessagingCenter.Unsubscribe<Application, ALRITRA.Core.Models.Vault.VaultItem>(Application.Current, "MoveLocalVaultItem");
            MessagingCenter.Subscribe<Application, ALRITRA.Core.Models.Vault.VaultItem>(Application.Current,
                    "MoveLocalVaultItem",
                    (sender, itemId) => { MoveLocalVaultItem(sender, itemId); });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            
            // No message updates the page while it is hidden; OnAppearing subscribes again.
            MessagingCenter.Unsubscribe<Application, ALRITRA.Core.Models.Vault.VaultItem>(Application.Current, "MoveLocalVaultItem");
        }

        public async void MoveLocalVaultItem(object sender, ALRITRA.Core.Models.Vault.VaultItem vaultItem)
        {
            try
            {
                _vaultItem = vaultItem;
                await UpdateDetailPageAsync();
            }
            catch (Exception e)
            {
                // Errors are reported here and not rethrown, since an exception escaping an async
                // void method is not caught by the sender.
                RaygunHelper.SendInBackground(e);
            }
        }

        public async Task UpdateDetailPageAsync()
        {
            try
            {
                // A folder that is permanently deleted, or no longer in the trash, has nothing to
                // show here, so the page pops itself and leaves the labels alone.
                if (_vaultItem.IsDeleted || !_vaultItem.IsTrashed)
                {
                    await PopPageAsync();
                    return;
                }

                PageHeader.Title = AppResources.VaultTrashListHeader;
                LabelFolderName.Text = _vaultItem.Name;
                lblFolderDescription.Text = _vaultItem.Description;
                
                // CreatedDate is converted from UTC to device time before formatting: 14:30 UTC on
                // a UTC+2 device becomes 16:30, shown as "4:30 PM" under an en-US short time
                // pattern.
                var cDate = TimeZoneInfo.ConvertTimeFromUtc(_vaultItem.CreatedDate, TimeZoneInfo.Local);
                var datePattern = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
                var cDateString = cDate.ToString(datePattern ?? "");
                var timePattern = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
                var cTimeString = cDate.ToString(timePattern ?? "");

                LabelFolderCreatedDate.Text = string.Format("Created {0} at {1}", cDateString, cTimeString);

                if (_vaultItem.IsTrashed)
                {
                    // With no trashed date the removed-date label is not written, so it keeps its
                    // earlier text.
                    if (_vaultItem.TrashedDate.HasValue)
                    {
                        var rDate = TimeZoneInfo.ConvertTimeFromUtc(_vaultItem.TrashedDate.Value, TimeZoneInfo.Local);
                        var rdatePattern = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
                        var rDateString = rDate.ToString(rdatePattern ?? "");
                        var rtimePattern = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
                        var rTimeString = rDate.ToString(rtimePattern ?? "");

                        LabelFolderRemovedDate.Text = string.Format("Removed {0} at {1}", rDateString, rTimeString);
                    }
                }
            } catch (Exception e) {
                RaygunHelper.SendInBackground(e);
            }
        }

        private void FolderOptionsTapped(object sender, EventArgs e)
        {
            _vaultActionSheet.OpenActionSheet();    
        }

        private async void PageHeader_BackButtonEvent(object sender, EventArgs e)
        {
            await PopPageAsync();
        }
    }
}
