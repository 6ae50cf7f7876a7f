using System;
using Acr.UserDialogs;
using JaltaRix.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix
{
    /// <summary>
    /// The login page's help on platforms other than Android: the same choices as the Android
    /// action sheet (app version, forgot password, contact us), shown as a modal page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppleNeedHelpPage : ContentPage
    {
        public AppleNeedHelpPage()
        {
            InitializeComponent();
        }

        async void CloseToolbarItem_OnClickedAsync(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }

        async void ForgotPasswordCell_OnTappedAsync(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ForgotPasswordPage());
        }

        async void ContactUsCell_OnTappedAsync(object sender, EventArgs e)
        {
            try
            {
                await DependencyService.Get<IAttachmentDownloader>().OpenUrl(AppSettings.ContactUsLinkApp);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        async void AppVersionCell_OnTappedAsync(object sender, EventArgs e)
        {
            var helper = DependencyService.Get<IBuildInfo>();
            await UserDialogs.Instance.AlertAsync("App Version: " + helper.Version, "Build Information", null);
        }
    }
}
