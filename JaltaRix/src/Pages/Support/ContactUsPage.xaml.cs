/*
 * A Xamarin.Forms contact form whose code-behind builds a support ticket and sends it through
 * SupportApiService. The constructor resolves the support and account services from
 * Startup.ServiceProvider and fills the category picker. When the page is opened for an anonymous
 * user, it also shows the name and email fields. OnAppearing switches submit off and, for
 * signed-in users, loads account details into _accountInfo so the ticket can carry a name. Picker,
 * comment and terms-switch events run ValidateForm, which recolors frame borders and enables
 * submit only when all three are filled; the click handler re-checks everything before sending.
 * Many handlers catch exceptions and report them through RaygunHelper.SendInBackground instead of
 * rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Acr.UserDialogs;
using ALRITRA.Core.DTOs.Support.Requests;
using ALRITRA.Core.Helpers;
using ALRITRA.Core.Models.UserAccount;
using ALRITRA.Core.ThirdParty.Zendesk.ApiObjects;
using JaltaRix.Data;
using JaltaRix.Services.Api;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Support
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactUsPage
    {
        /// <summary>
        /// Stays null until FetchGeneralAccountInformation finishes; submit checks for null and
        /// then leaves FromName unset.
        /// </summary>
        private AccountInfo _accountInfo;
        /// <summary>
        /// Set once in the constructor; decides whether contact details come from the form entries
        /// or from AppSettings and the fetched account.
        /// </summary>
        private bool AnonymousUser { get; set; }
        /// <summary>
        /// Initialized inline so CreateCategories can add to it before the picker's ItemsSource is
        /// assigned.
        /// </summary>
        private List<Category> Categories { get; set; } = new List<Category>();
        private readonly SupportApiService _supportApiService;
        private readonly MyAccountApiService _myAccountApiService;

        public ContactUsPage(bool anonymousUser = false)
        {
            // An exception here is reported and swallowed, so the page is still constructed even
            // if later steps in this block are skipped.
            try
            {
                _supportApiService = Startup.ServiceProvider.GetService<SupportApiService>();
                _myAccountApiService = Startup.ServiceProvider.GetService<MyAccountApiService>();
                // Must run before any XAML-named element such as LoggedOutUserInfo or
                // CategoryPicker is touched.
                InitializeComponent();
                CreateCategories();
                AnonymousUser = anonymousUser;
                if (anonymousUser)
                {
                    LoggedOutUserInfo.IsVisible = true;
                }

                // The picker shows each Category by its DisplayName, and SelectedItem later
                // returns that Category so its Tag can go into the ticket.
                CategoryPicker.ItemsSource = Categories;
                CategoryPicker.ItemDisplayBinding = new Binding("DisplayName");
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Adds run in this order, which is the order shown in the picker. Each display text is
        /// paired with a CategoryFieldTags constant, and only the tag is sent with the ticket.
        /// </summary>
        public void CreateCategories()
        {
            Categories.Add(new Category("Accountable Calling",
                CategoryFieldTags.AccountableCalling));
            Categories.Add(new Category("Attachments",
                CategoryFieldTags.Attachments));
            Categories.Add(new Category("Creating Account",
                CategoryFieldTags.CreatingAccount));
            Categories.Add(new Category("Domestic Violence",
                CategoryFieldTags.DomesticViolence));
            Categories.Add(new Category("Free",
                CategoryFieldTags.Free));
            Categories.Add(new Category("Notifications",
                CategoryFieldTags.Notifications));
            Categories.Add(new Category("Other",
                CategoryFieldTags.Other));
            Categories.Add(new Category("Payment",
                CategoryFieldTags.Payment));
            Categories.Add(new Category("Professional Inquiry",
                CategoryFieldTags.ProfessionalInquiry));
            Categories.Add(new Category("Received Error Message",
                CategoryFieldTags.ReceivedErrorMessage));
            Categories.Add(new Category("Records",
                CategoryFieldTags.Records));
            Categories.Add(new Category("Sign In",
                CategoryFieldTags.SignIn));
            Categories.Add(new Category("Suggestion",
                CategoryFieldTags.Suggestion));
            Categories.Add(new Category("Timestamps",
                CategoryFieldTags.Timestamp));
            Categories.Add(new Category("Co-Parenting & Coffee Event",
                CategoryFieldTags.CoParentingAndCoffeeEvent));
        }

        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Submit starts disabled each time the page appears; only ValidateForm turns it
                // back on.
                SubmitButton.SetIsEnabled(false);
                if (!AnonymousUser)
                {
                    // OnAppearing is async void, so the page is usable before this completes; a
                    // quick submit can still find _accountInfo null.
                    await FetchGeneralAccountInformation();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void SubmitButton_Clicked(object sender, EventArgs e)
        {
            // Declared outside the try so the catch can hide the spinner. It stays null when an
            // exception occurs before the spinner is created, which is why the catch uses a
            // null-conditional call.
            IProgressDialog dlgLoading = null;
            try
            {
                //validate Category
                if (CategoryPicker.SelectedItem == null || CategoryPicker.SelectedIndex == -1)
                {
                    UserDialogs.Instance.Alert("Please choose the reason for contacting us.");
                    return;
                }

                // Validate user info for anonymous user
                if (AnonymousUser)
                {
                    // IsNullOrEmpty lets whitespace-only names through; after trimming at
                    // assignment, a first name of "   " becomes an empty part, giving " Lee".
                    if (string.IsNullOrEmpty(FirstNameEntry.Text) || string.IsNullOrEmpty(LastNameEntry.Text))
                    {
                        UserDialogs.Instance.Alert("Please enter your first and last name.");
                        return;
                    }

                    // The email format is checked only for anonymous users, because signed-in
                    // tickets take their address from AppSettings.
                    if (!CommonHelper.IsValidAppEmailFormat(EmailEntry.Text))
                    {
                        UserDialogs.Instance.Alert("Please enter a valid email address for us to reach you.");
                        return;
                    }
                }

                //validate Comment
                if (string.IsNullOrEmpty(CommentEntry.Text) || string.IsNullOrWhiteSpace(CommentEntry.Text))
                {
                    // IsNullOrWhiteSpace alone already rejects both empty and whitespace-only
                    // comments.
                    UserDialogs.Instance.Alert("Please enter information about your issue.");
                    return;
                }

                //validate Terms
                if (!AcceptSwitch.IsToggled)
                {
                    UserDialogs.Instance.Alert("Please accept the terms.");
                    return;
                }

                // The spinner appears only after every validation step has passed, so early
                // returns never leave it showing.
                dlgLoading = UserDialogs.Instance.Loading();
                dlgLoading.Show();
                // Joins the platform name and the OS version string with a space; deviceInfo
                // likewise joins manufacturer and model.
                var platformString = Device.RuntimePlatform + " " + DeviceInfo.VersionString;
                var deviceInfo = DeviceInfo.Manufacturer + " " + DeviceInfo.Model;
                // The cast holds because ItemsSource contains only Category objects, and the
                // earlier check guarantees a selection.
                var category = (Category)CategoryPicker.SelectedItem;
                // The comment is sent exactly as typed, without trimming.
                var ticket = new CreateTicketAppRequest
                {
                    CategoryFieldTag = category.Tag,
                    Comment = CommentEntry.Text,
                    AppVersion = AppInfo.VersionString,
                    DeviceInfo = deviceInfo,
                    OSVersion = platformString
                };

                if (AnonymousUser)
                {
                    // Anonymous contact details are trimmed, so first " Ann " and last "Lee" give
                    // FromName "Ann Lee".
                    ticket.FromEmail = EmailEntry.Text.Trim();
                    ticket.FromName = FirstNameEntry.Text.Trim() + " " + LastNameEntry.Text.Trim();
                }
                else
                {
                    // Signed-in tickets use the stored user ID and username; the username is also
                    // the address quoted in the thank-you message.
                    ticket.UserID = AppSettings.UserID;
                    ticket.FromEmail = AppSettings.Username;
                    if (_accountInfo != null)
                    {
                        ticket.FromName = _accountInfo.FirstName + " " + _accountInfo.LastName;
                    }
                }

                var result = await _supportApiService.CreateTicketAsync(ticket);

                if (result.Success)
                {
                    // The spinner is hidden before the alert so it does not cover it. After the
                    // user dismisses the alert, PopAsync leaves the form.
                    dlgLoading.Hide();
                    await DisplayAlert("Thank you for contacting us",
                        "Our support team will respond to you at " + ticket.FromEmail +
                        " within two business days.", "Ok");
                    await Navigation.PopAsync();
                }
                else
                {
                    // A failed result keeps the user on the page with all entered data intact so
                    // they can retry.
                    dlgLoading.Hide();
                    UserDialogs.Instance.Alert("Please try again.", "Could not submit ticket.");
                }
            }
            catch (Exception ex)
            {
                // Shows the same message as an unsuccessful result, then reports the exception.
                dlgLoading?.Hide();
                UserDialogs.Instance.Alert("Please try again.", "Could not submit ticket.");
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void FirstNameEntry_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                // Scrolls to the label above the entry so the label and its field stay visible
                // above the keyboard.
                await ContactUsForm.ScrollToAsync(FirstNameLabel, ScrollToPosition.Start, true);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void LastNameEntry_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                await ContactUsForm.ScrollToAsync(LastNameLabel, ScrollToPosition.Start, true);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void FirstNameEntry_Completed(object sender, EventArgs e)
        {
            try
            {
                // Focus moves to the next entry only when this one has text; an empty Completed
                // leaves focus where it is.
                if (!string.IsNullOrEmpty(FirstNameEntry.Text))
                {
                    LastNameEntry.Focus();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void LastNameEntry_Completed(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(LastNameEntry.Text))
                {
                    EmailEntry.Focus();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void EmailEntry_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                // Brings the email label to the top of the scroll view when its entry gains focus.
                await ContactUsForm.ScrollToAsync(EmailAddressLabel, ScrollToPosition.Start, true);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void EmailEntry_Completed(object sender, EventArgs e)
        {
        }

        private async void CommentEntry_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                // Scrolls to the category label rather than to a label of the comment field.
                await ContactUsForm.ScrollToAsync(CategoryLabel, ScrollToPosition.Start, true);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void AcceptSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            // The Switch argument makes ValidateForm recolor only the terms frame, though it still
            // re-evaluates submit.
            ValidateForm(AcceptSwitch);
        }

        public async Task<bool> FetchGeneralAccountInformation()
        {
            try
            {
                // The result's Value is stored even when Success is false, so _accountInfo may be
                // null afterwards. Failures are reported as a false return, not thrown.
                var result = await _myAccountApiService.GetAccountInfoAsync();
                _accountInfo = result.Value;
                return result.Success;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Tapping the hint area opens the picker.
                CategoryPicker.Focus();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void CategoryPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The hint label is hidden after the first selection and nothing shows it again.
                TapDetailLabel.IsVisible = false;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void CategoryPicker_Unfocused(object sender, FocusEventArgs e)
        {
            // Runs on unfocus, so a picker closed without a choice gets a red border.
            ValidateForm(CategoryPicker);
        }

        private void CommentEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            ValidateForm(CommentEntry);
        }

        private void CommentEntry_Unfocused(object sender, FocusEventArgs e)
        {
            ValidateForm(CommentEntry);
        }

        /// <summary>
        /// The type of field decides which frame is recolored, so only the control just used is
        /// highlighted. Submit enablement is always recomputed. For example, typing a comment with
        /// no category recolors only the comment frame and leaves submit disabled.
        /// </summary>
        private void ValidateForm(object field)
        {
            // Only controls of these exact types match, so any other field argument recolors
            // nothing.
            if (CategoryPicker.SelectedItem == null && field is TPPicker)
            {
                CategoryFrame.BorderColor = Xamarin.Forms.Color.Red;
            }
            else if (CategoryPicker.SelectedItem != null && field is TPPicker)
            {
                CategoryFrame.BorderColor = Color.LightGray;
            }

            if (string.IsNullOrWhiteSpace(CommentEntry.Text) && field is TPEditor)
            {
                CommentFrame.BorderColor = Xamarin.Forms.Color.Red;
            }
            else if (!string.IsNullOrWhiteSpace(CommentEntry.Text) && field is TPEditor)
            {
                CommentFrame.BorderColor = Color.LightGray;
            }

            if (!AcceptSwitch.IsToggled && field is Xamarin.Forms.Switch)
            {
                TermsFrame.BorderColor = Xamarin.Forms.Color.Red;
            }
            else if (AcceptSwitch.IsToggled && field is Xamarin.Forms.Switch)
            {
                TermsFrame.BorderColor = Color.LightGray;
            }

            // Anonymous name and email are not part of this check; they are validated only when
            // submit is clicked.
            if (CategoryPicker.SelectedItem != null && !string.IsNullOrWhiteSpace(CommentEntry.Text) &&
                AcceptSwitch.IsToggled)
            {
                SubmitButton.SetIsEnabled(true);
            }
            else
            {
                SubmitButton.SetIsEnabled(false);
            }
        }
    }
}
