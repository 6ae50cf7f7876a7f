/*
 * Handles the app returning to the foreground. OnResume forwards to App_OnResumed, which re-runs
 * the startup page's appearing logic while startup is still showing. Otherwise it counts the open,
 * checks the app version in the background and notifies navigation. Any exception is reported
 * rather than rethrown.
 */
using AutoMapper;
using Microsoft.Extensions.Hosting;
using System;
using System.Net.WebSockets;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Helpers;
using JaltaRix.Pages.Navigation;
using JaltaRix.Services;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs.InfoLibrary.Requests;
using ALRITRA.Core.Models.InfoLibrary;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix
{
    public partial class App : Application
    {
        protected override void OnResume()
        {
            App_OnResumed(this, EventArgs.Empty);
        }

        async Task CheckAppVersionAsync()
        {
            var result = await _appVersionApiService.VersionCheckAsync(true);
            if (result.HasValue && !result.Value) ShowOutdatedPage();
        }

        private async void App_OnResumed(object sender, EventArgs e)
        {
            try
            {
                // Exact type match, so a subclass of StartupPage takes the else branch.
                if (MainPage.GetType() == typeof(StartupPage))
                {
                    var startupPage = MainPage as StartupPage;
                    startupPage.TriggerOnAppearing();
                }
                else
                {
                    // Counter stops at 50: 49 becomes 50, then stays.
                    if (AppSettings.TimesOpened < 50)
                        AppSettings.TimesOpened++;

                    BackgroundTaskHelper.Run(async () =>
                    {
                        // A null result means unknown, so only an explicit false shows the
                        // outdated page.
                        var result = await _appVersionApiService.VersionCheckAsync(true);
                        if (result.HasValue && !result.Value) ShowOutdatedPage();
                    });

                    MainNavigationService.TriggerOnResume();
                }

                // Skipped if an earlier step throws.
                base.OnResume();
            }
            catch (Exception appResumeEx)
            {
                RaygunHelper.SendInBackground(appResumeEx);
            }
        }

    }
}
