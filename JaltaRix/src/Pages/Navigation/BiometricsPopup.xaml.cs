/*
 * Runs biometric authentication when the popup appears, then dismisses it; on failure it first
 * asks the main navigation service to exit the application.
 */
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Navigation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BiometricsPopup : Controls.Pages.BasePopupPage
    {
        public BiometricsPopup()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Authentication starts in OnAppearing, so it runs each time the popup is shown.
            var authenticate = await DependencyService.Get<Interfaces.IBiometricsService>().Authenticate();
            if (authenticate)
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            }
            else
            {
                // Exit is requested before the pop, so the popup is removed on both outcomes.
                await _mainNavigationService.ExitApplicationAsync(false);
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            }
        }
    }
}
