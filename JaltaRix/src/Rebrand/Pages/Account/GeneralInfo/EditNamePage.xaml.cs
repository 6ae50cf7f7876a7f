/*
 * Lets the user edit a first and last name, checking both entries as they change and again on
 * save, then sending the new name through MyAccountApiService.SetRealNameAsync. When the call
 * succeeds, the shared UserData fields (first name, last name, full name and initials) are
 * rewritten from the trimmed entry text and a toast is shown. The constructor used decides what
 * happens next: given a GeneralInfoPage, that page refreshes its view model and this page stays
 * open; otherwise this page pops itself. The text-changed and save handlers share helpers that set
 * border colour, error label and the Save button together.
 */
using Acr.UserDialogs;
using System;
using JaltaRix.Data;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Services.Api;
using ALRITRA.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Account.GeneralInfo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditNamePage : BaseSubPage
    {
        /// <summary>
        /// Resolved from the app's service provider when the field is initialised, so it is set
        /// before either constructor body runs.
        /// </summary>
        private readonly MyAccountApiService _myAccountApiService = Startup.ServiceProvider.GetService<MyAccountApiService>();
        /// <summary>
        /// Stays null when the two-argument constructor is used, and SaveButton_ClickedAsync
        /// branches on that.
        /// </summary>
        private GeneralInfoPage _generalInfoPage = null;

        /// <summary>
        /// Public so a caller can read whether a successful save changed the stored name. It stays
        /// false when the trimmed text equals what UserData already held.
        /// </summary>
        public bool NameUpdated = false;

        /// <summary>
        /// Keeps the footer visible and stores the parent page, so a successful save refreshes that
        /// page instead of closing this one.
        /// </summary>
        public EditNamePage(string firstName, string lastName, GeneralInfoPage generalInfoPage) : base(true)
        {
            this.InitializeComponent();
            this.AttachNavigation(PageHeader, PageFooter);
            FirstNameEntry.Text = firstName;
            LastNameEntry.Text = lastName;

            _generalInfoPage = generalInfoPage;
        }

        /// <summary>
        /// Hides the footer and leaves _generalInfoPage null, so a successful save pops this page.
        /// </summary>
        public EditNamePage(string firstName, string lastName) : base(true)
        {
            this.InitializeComponent();
            this.AttachNavigation(PageHeader, PageFooter);
            FirstNameEntry.Text = firstName;
            LastNameEntry.Text = lastName;
            PageFooter.IsVisible = false;
            NameUpdated = false;
        }

        #region Events

        /// <summary>
        /// Navigation errors are reported instead of thrown, because an exception escaping an async
        /// void handler reaches no caller.
        /// </summary>
        private async void PageHeader_BackButtonEvent(object sender, EventArgs e)
        {
            try
            {
                await this.PopPageAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void SaveButton_ClickedAsync(object sender, EventArgs e)
        {
            IProgressDialog loadingDialog = null;
            try
            {
                // The empty checks run before any network call. Whitespace-only text passes them,
                // is sent untrimmed to the API, and is trimmed only when copied into UserData.
                if (string.IsNullOrEmpty(FirstNameEntry.Text))
                {
                    SetValidationErrorState(EntryOption.FirstNameEntry);
                    return;
                }

                if (string.IsNullOrEmpty(LastNameEntry.Text))
                {
                    SetValidationErrorState(EntryOption.LastNameEntry);
                    return;
                }

                // The dialog is hidden right after the call and again in finally, so it also
                // closes when the API call throws.
                loadingDialog = UserDialogs.Instance.Loading("");
                var result = await _myAccountApiService.SetRealNameAsync(FirstNameEntry.Text, LastNameEntry.Text);
                loadingDialog.Hide();

                if (result.Success)
                {
                    // This must run before UserData is overwritten, because NameIsChanged compares
                    // the entries with the old stored values. For example, with "Ann" stored and "
                    // Ann " entered, the trimmed text is "Ann", so no change is recorded.
                    NameUpdated = NameIsChanged();
                    UserData.FirstName = FirstNameEntry.Text.Trim();
                    UserData.LastName = LastNameEntry.Text.Trim();
                    UserData.Name = UserData.FirstName + " " + UserData.LastName;
                    UserData.Initials = CommonHelper.GetInitials(UserData.Name);
                    // Save stays disabled until a text change enables it again.
                    SaveButton.IsEnabled = false;
                    await ToastBar.ShowAsync("Success! Name updated.");
                    if (_generalInfoPage != null)
                    {
                        _generalInfoPage.UpdateViewModel();
                    }
                    else
                    {
                        await this.PopPageAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
            finally
            {
                loadingDialog?.Hide();
            }
        }

        /// <summary>
        /// Returns true when either trimmed entry differs from the matching UserData value.
        /// </summary>
        private bool NameIsChanged()
        {
            if (UserData.FirstName != FirstNameEntry.Text.Trim() || UserData.LastName != LastNameEntry.Text.Trim())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// An empty entry gets the error state. Otherwise the entry is marked valid, and Save is
        /// turned off again only when both raw entries exactly equal the stored names. For example,
        /// "Ann " against a stored "Ann" counts as different, so Save stays enabled.
        /// </summary>
        private void FirstNameEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(FirstNameEntry.Text))
            {
                SetValidationErrorState(EntryOption.FirstNameEntry);
                return;
            }

            if (FirstNameEntry.Text == UserData.FirstName && LastNameEntry.Text == UserData.LastName)
            {
                SetValidState(EntryOption.FirstNameEntry);
                SaveButton.IsEnabled = false;
                return;
            }

            if (FirstNameEntry.Text != UserData.FirstName || LastNameEntry.Text != UserData.LastName)
            {
                SetValidState(EntryOption.FirstNameEntry);
                return;
            }

            SetValidState(EntryOption.FirstNameEntry);
        }

        /// <summary>
        /// Uses the same rules as FirstNameEntry_TextChanged, applied to the last-name entry.
        /// </summary>
        private void LastNameEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(LastNameEntry.Text))
            {
                SetValidationErrorState(EntryOption.LastNameEntry);
                return;
            }

            if (FirstNameEntry.Text == UserData.FirstName && LastNameEntry.Text == UserData.LastName)
            {
                SetValidState(EntryOption.LastNameEntry);
                SaveButton.IsEnabled = false;
                return;
            }

            if (FirstNameEntry.Text != UserData.FirstName || LastNameEntry.Text != UserData.LastName)
            {
                SetValidState(EntryOption.LastNameEntry);
                return;
            }

            SetValidState(EntryOption.LastNameEntry);
        }
        #endregion

        #region Helper

        /// <summary>
        /// The update is posted to the main thread, so it runs after the caller returns. Save is
        /// disabled whichever entry is flagged.
        /// </summary>
        private void SetValidationErrorState(EntryOption entryOption)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (entryOption == EntryOption.FirstNameEntry)
                    {
                        FirstNameEntry.BorderColor = Xamarin.Forms.Color.FromHex("#d90000");
                        FirstNameErrorLabel.IsVisible = true;
                    }

                    if (entryOption == EntryOption.LastNameEntry)
                    {
                        LastNameEntry.BorderColor = Xamarin.Forms.Color.FromHex("#d90000");
                        LastNameErrorLabel.IsVisible = true;
                    }

                    SaveButton.IsEnabled = false;
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Runs on the current thread and clears only the named entry's error. It re-enables Save,
        /// so the text-changed handlers disable Save afterwards when it must stay off.
        /// </summary>
        private void SetValidState(EntryOption entryOption)
        {
            try
            {
                if (entryOption == EntryOption.FirstNameEntry)
                {
                    FirstNameEntry.BorderColor = Xamarin.Forms.Color.FromHex("#979797");
                    FirstNameErrorLabel.IsVisible = false;
                    SaveButton.IsEnabled = true;
                }

                if (entryOption == EntryOption.LastNameEntry)
                {
                    LastNameEntry.BorderColor = Xamarin.Forms.Color.FromHex("#979797");
                    LastNameErrorLabel.IsVisible = false;
                    SaveButton.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        #endregion

        /// <summary>
        /// Each state helper tests these two values separately, updating the first-name entry, the
        /// last-name entry, or neither.
        /// </summary>
        public enum EntryOption
        {
            FirstNameEntry = 1,
            LastNameEntry = 2
        }
    }
}
