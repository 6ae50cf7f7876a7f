/*
 * Shows a popup page where the user names and creates a new Info Library tab. The create button is
 * enabled only while the entry has text. On click, the name is compared with the reserved
 * all-cards tab name and then sent through the API service. The returned result decides whether
 * the popup closes, stays open with a red error border, or gives way to a max-tabs notification.
 * TabCreatedSuccessfully and TabName expose the outcome after closing, and caught exceptions are
 * reported through RaygunHelper rather than rethrown.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using JaltaRix.Rebrand.Pages;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Resx;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs.InfoLibrary.Requests;
using ALRITRA.Core.DTOs.InfoLibrary.Results;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.InfoLibrary
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class AddNewTabPopup : BaseBCPopupPage
    {
        /// <summary>
        /// Set to true only in ProcessResult on a successful result; it stays false on every error
        /// path and when closed by the icon.
        /// </summary>
        public bool TabCreatedSuccessfully { get; set; } = false;
        /// <summary>
        /// Holds the submitted name after a success and an empty string after a failed request;
        /// stays null if no request was sent.
        /// </summary>
        public string TabName { get; set; }

        private readonly InfoLibraryApiService _infoLibraryApiService;

        public AddNewTabPopup()
        {
            // Resolved from the app-wide service provider rather than passed in.
            _infoLibraryApiService = Startup.ServiceProvider.GetService<InfoLibraryApiService>();
            HasKeyboardOffset = true;
            InitializeComponent();
        }

        #region Private Methods

        private async Task<CreateTabResult> CreateTab(CreateTabRequest request)
        {
            var response = new CreateTabResult();

            try
            {
                response = await _infoLibraryApiService.CreateTabAsync(request);
                return response;
            }
            catch (Exception e)
            {
                // On any exception the default result is returned with Success false, so
                // ProcessResult takes its error branch instead of the caller seeing the exception.
                RaygunHelper.SendInBackground(e);
                response.Success = false;
                return response;
            }
        }

        private async void ProcessResult(CreateTabResult result)
        {
            try
            {
                if (result.Success)
                {
                    TabCreatedSuccessfully = true;
                    _eventTrackingService.TrackCreatedTab();
                }
                else
                {
                    // TabExists returns early so the popup stays open for the user to edit the
                    // name; MaxTabsReached closes this popup before opening the notification; any
                    // other code shows an alert and falls through to Close.
                    switch (result.ErrorCode)
                    {
                        case CreateTabError.TabExists:
                            SetErrorState(true);
                            return;
                        case CreateTabError.MaxTabsReached:
                            Close();
                            await ShowPopupPageAsync(new NotificationPopover(
                                AppResources.InfoLibraryMaxTabsHeader,
                                AppResources.InfoLibraryMaxTabsText), true);
                            return;
                        default:
                            ShowErrorAlert(
                                AppResources.InfoLibraryAddNewTabCreateErrorDefaultTitle,
                                AppResources.InfoLibraryAddNewTabCreateErrorDefaultText);
                            break;
                    }
                }

                Close();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private void SetErrorState(bool isError)
        {
            // Marshalled to the main thread because it changes control properties.
            Device.BeginInvokeOnMainThread(() =>
            {
                Xamarin.Forms.Application.Current.Resources.TryGetValue("EntryBorderColor", out var defaultEntryBorderColor);
                Xamarin.Forms.Application.Current.Resources.TryGetValue("SecondaryRed", out var errorEntryBorderColor);

                lblTabNameError.IsVisible = isError;
                // The casts assume both resource keys exist and hold Color values.
                txtTabName.BorderColor = isError ? (Color)errorEntryBorderColor : (Color)defaultEntryBorderColor;
            });
        }

        /// <summary>
        /// Clears the error state when the entry regains focus, so the red border shown after a
        /// duplicate name goes away when the user returns to edit.
        /// </summary>
        private void txtTabName_OnFocused()
        {
            SetErrorState(false);
        }

        private async void btnCreateTab_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The reserved-name check is an exact string comparison, so a differently cased
                // variant is sent to the API.
                if (!string.IsNullOrEmpty(txtTabName.Text) && txtTabName.Text != AppResources.InfoLibraryAllCardsTab)
                {
                    var request = new CreateTabRequest()
                    {
                        Name = txtTabName.Text
                    };

                    var result = await CreateTab(request);
                    // Assigned before ProcessResult so the value is already set when the popup
                    // closes.
                    TabName = result.Success ? request.Name : string.Empty;
                    ProcessResult(result);
                }
                else if (txtTabName.Text == AppResources.InfoLibraryAllCardsTab)
                {
                    SetErrorState(true);
                }
                else
                {
                    ShowErrorAlert("Error", "New tab name must not be empty.");
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private bool ValidateEntry()
        {
            return !string.IsNullOrEmpty(txtTabName.Text);
        }

        private async void Close()
        {
            await ClosePopup();
        }

        #endregion Private Methods

        #region Event Handlers

        private void CloseIcon_Clicked(object sender, EventArgs e)
        {
            Close();
        }

        private void txtTabName_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Re-evaluated on every text change, keeping the button disabled whenever the entry is
            // empty.
            btnCreateTab.IsEnabled = ValidateEntry();
        }

        #endregion Event Handlers
    }
}
