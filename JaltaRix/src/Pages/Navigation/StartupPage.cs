using System;
using Xamarin.Forms;

namespace JaltaRix.Pages.Navigation
{
    /// <summary>
    /// The first page: shows a spinner while MainNavigationService.OnAppStartup decides where the
    /// app starts (onboarding, login, account matching or messages) and swaps MainPage.
    /// With skipInit the page does not start on its own; TriggerOnAppearing starts it (App on resume).
    /// </summary>
    public class StartupPage : ContentPage
    {
        private readonly bool _skipInit;

        public StartupPage(bool skipInit)
        {
            _skipInit = skipInit;

            Content = new ActivityIndicator
            {
                IsRunning = true,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (!_skipInit)
                TriggerOnAppearing();
        }

        public async void TriggerOnAppearing()
        {
            try
            {
                await App.MainNavigationService.OnAppStartup();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
