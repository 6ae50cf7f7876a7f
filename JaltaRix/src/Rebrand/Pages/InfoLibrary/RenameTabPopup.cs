/*
 * Lets the user rename an info-library tab in a popup. The constructor fills the entry with the
 * tab's current name, and the save button stays enabled only while the text is non-empty and
 * differs from that name. Saving sends an EditTabRequest through the API service. ProcessResult
 * then does one of three things: it records success and closes, shows an inline duplicate-name
 * error, or shows a generic alert and closes. TabRenamedSuccessfully and NewTabName carry the
 * outcome out of the popup.
 */
using System;
using JaltaRix.Rebrand.Xaml.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Resx;
using JaltaRix.Services.Api;
using System.Threading.Tasks;
using ALRITRA.Core.Models.InfoLibrary;
using ALRITRA.Core.DTOs.InfoLibrary.Requests;
using ALRITRA.Core.DTOs.InfoLibrary.Results;
using Acr.UserDialogs;

namespace JaltaRix.Rebrand.Pages.InfoLibrary
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RenameTabPopup : BaseBCPopupPage
    {
        readonly InfoLibraryApiService _infoLibraryApiService;
        public bool TabRenamedSuccessfully { get; set; }
        public InfoLibraryTab Tab { get; set; }
        /// <summary>
        /// Stays empty unless a rename succeeds. It is then set from the entry text, not from the
        /// API result.
        /// </summary>
        public string NewTabName { get; set; } = String.Empty;

        public RenameTabPopup(InfoLibraryTab tab)
        {
            _infoLibraryApiService = Startup.ServiceProvider.GetService<InfoLibraryApiService>();

            HasKeyboardOffset = true;

            Tab = tab ?? null;

            InitializeComponent();

            txtTabName.Text = !string.IsNullOrEmpty(Tab.Name) ? Tab.Name : string.Empty;
            txtTabName.TextChanged += TxtTabName_TextChanged;

            btnEditTab.IsEnabled = validateEntry();
        }

        private void TxtTabName_TextChanged(object sender, TextChangedEventArgs e)
        {
            btnEditTab.IsEnabled = validateEntry();
        }

        private bool validateEntry()
        {
            // With Tab.Name "Notes", the text "Notes" or "" gives false and "Notes 2" gives true.
            // The comparison is case-sensitive, so "notes" also counts as a change.
            return txtTabName.Text != Tab.Name && !string.IsNullOrEmpty(txtTabName.Text);
        }

        async Task<EditTabResult> EditTab(EditTabRequest request)
        {
            // Created up front so the catch block returns a result with Success false instead of
            // null. Callers can then always read result.Success.
            var response = new EditTabResult();

            try
            {
                response = await _infoLibraryApiService.EditTabAsync(request);

                return response;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                response.Success = false;

                return response;
            }
        }

        void ProcessResult(EditTabResult result)
        {
            try
            {
                if (result.Success)
                {
                    TabRenamedSuccessfully = true;                    
                    NewTabName = txtTabName.Text;
                    Close();
                }
                else
                {
                    // A duplicate name keeps the popup open with the inline error, so the user can
                    // edit the name and retry.
                    if (result.ErrorCode == EditTabError.DuplicateName)
                    {
                        SetErrorState(true);
                    }
                    else
                    {
                        // Implies there are unforseen errors
                        ShowErrorAlert(AppResources.InfoLibraryAddNewTabCreateErrorDefaultTitle, AppResources.InfoLibraryAddNewTabCreateErrorDefaultText);
                        Close();
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        void SetErrorState(bool isError)
        {
            // Runs on the main thread because it can be reached after an await in the click
            // handler.
            Device.BeginInvokeOnMainThread(() =>
            {
                object entryBorderColor;
                Application.Current.Resources.TryGetValue("EntryBorderColor", out entryBorderColor);

                object entryErrorBorderColor;
                Application.Current.Resources.TryGetValue("SecondaryRed", out entryErrorBorderColor);

                lblTabNameError.IsVisible = isError;
                // Both values come back as object from the resource dictionary and are cast to
                // Color.
                txtTabName.BorderColor = isError ? (Color)entryErrorBorderColor : (Color)entryBorderColor;
            });
        }

        /// <summary>
        /// Clears any inline error so the red border and label disappear once the user returns to
        /// the entry.
        /// </summary>
        void txtTabName_OnFocused()
        {
            SetErrorState(false);
        }

        async void btnEditTab_Clicked(System.Object sender, System.EventArgs e)
        {            
            try
            {
                if (string.IsNullOrEmpty(txtTabName.Text)) 
                {
                    ShowErrorAlert("Error", "Tab name must not be empty.");
                    return;
                }

                // A name equal to the localized all-cards tab label gets the same inline error as
                // a duplicate, without calling the API.
                if (txtTabName.Text == AppResources.InfoLibraryAllCardsTab)
                {
                    SetErrorState(true);
                    return;
                }
                // Validate
                if(validateEntry())
                {
                    // Reached only when validateEntry passes; otherwise the click does nothing.
                    var request = new EditTabRequest
                    {
                        ItemID = Tab.ItemID,
                        Name = txtTabName.Text
                    };

                    // Make API call and check response
                    var result = await EditTab(request);
                    // EditTab catches API exceptions and returns Success false, so failures reach
                    // ProcessResult as its generic-alert branch.
                    ProcessResult(result);
                }                     
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Because this is async void, callers such as ProcessResult continue without waiting for
        /// the popup to finish closing.
        /// </summary>
        async void Close()
        {
            await ClosePopup();
        }
        void CloseIcon_Clicked(System.Object sender, System.EventArgs e)
        {
            // Closing by the icon leaves TabRenamedSuccessfully false and NewTabName empty.
            Close();
        }
    }
}
