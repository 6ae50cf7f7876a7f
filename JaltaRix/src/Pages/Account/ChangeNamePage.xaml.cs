/*
 * Lets the user edit their first and last name, with both fields filled in from the constructor
 * arguments. On submit it checks that both fields have text, then sends them to the account API
 * while a loading dialog shows. On success it updates the cached user data, shows a toast and
 * returns to the previous page. Exceptions are reported in the background and never shown to the
 * user.
 */
using System;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Extensions;
using JaltaRix.Data;
using JaltaRix.Services.Api;
using ALRITRA.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangeNamePage : ContentPage
    {
        private readonly MyAccountApiService _myAccountApiService;

        public ChangeNamePage(string firstName,string lastName)
        {
            // Resolved from the app-wide service provider.
            _myAccountApiService = Startup.ServiceProvider.GetService<MyAccountApiService>();
            
            InitializeComponent();
            
            On<iOS>().SetUseSafeArea(true);
            FirstNameEntry.Text = firstName;
            LastNameEntry.Text = lastName;
        }
        
        private async void SubmitButton_OnClickedAsync(object sender, EventArgs e)
        {
            IProgressDialog progress = null;
            try
            {
                // Only null or empty text is rejected, so whitespace-only names get past this
                // check.
                if (string.IsNullOrEmpty(FirstNameEntry.Text) || string.IsNullOrEmpty(LastNameEntry.Text))
                {
                    await AlertHelper.DisplayAlertAsync(this, "All Fields Required", "Please fill out your first name and last name.", "OK");                    
                    return;
                }

                progress = UserDialogs.Instance.Loading("");

                // The API receives the entry text untrimmed, while the cached copy below is
                // trimmed.
                var result = await _myAccountApiService.SetRealNameAsync(
                    FirstNameEntry.Text,
                    LastNameEntry.Text
                ); 
                // Hidden before the toast and navigation. The finally block hides it again, which
                // also covers the exception path.
                progress.Hide();

                if (result.Success)
                {
                    UserData.FirstName = FirstNameEntry.Text.Trim();
                    UserData.LastName = LastNameEntry.Text.Trim();
                    // For example, "Ann" and "Lee" give the Name "Ann Lee".
                    UserData.Name = $"{UserData.FirstName} {UserData.LastName}";
                    UserData.Initials = CommonHelper.GetInitials(UserData.Name);

                    var toast = new ToastConfig("Name changed successfully.")
                    {
                        Position = ToastPosition.Bottom,
                        Duration = TimeSpan.FromSeconds(3),
                        BackgroundColor = Color.FromHex("#d1ede3"),
                        MessageTextColor = Color.FromHex("#1e1e1e"),
                        Icon = "check.png",
                    };
                    
                    UserDialogs.Instance.Toast(toast);

                    // Reached only on success. An unsuccessful result leaves the page open with
                    // the fields as typed.
                    await Navigation.PopAsync();
                }
                
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
            finally
            {
                // The dialog is still null when validation returned early.
                progress?.Hide();
            }
        }
    }
}
