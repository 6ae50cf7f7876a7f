/*
 * Xamarin.Forms application class that loads its XAML, starts the Exponea service at Info log
 * level and forces the SVG image assembly to load when constructed. On start it reads a persistent
 * app identifier from keychain storage, creating and saving a new GUID if none exists, stores it
 * in AppConstants.AppId and then records an app-open event.
 */
using System;
using System.Runtime.CompilerServices;

using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

using FFImageLoading.Svg.Forms;
using FFImageLoading.Forms;

using JaltaRix.Pages;
using JaltaRix.Core.Models;
using JaltaRix.Core.Utils.Logger;
using JaltaRix.Shared.Utilities;
using JaltaRix.Services;
using JaltaRix.Shared.Utils;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Utils;

using JaltaRix.Core;
using JaltaRix.Core.Services.TPApiClient;
using JaltaRix.Core.Services.TPLanguage;
using JaltaRix.Core.Services.TPLogger;
using JaltaRix.HostConfiguration.Configuration;
using JaltaRix.Shared.Services.Badges;

namespace JaltaRix
{
    public partial class App : Application
    {
        public App ()
        {
#pragma warning disable CS1587 // XML comment is not placed on a valid language element
            /// NOTE YOU MUST ADD ENVIROMENT VARIABLES IN CI/CD PIPELINE
            /// ######################################

            /// MOBILE_STAGING_KEY = <staging-key>
            /// MOBILE_PROD_KEY = <prod-key>
            /// HOST_ENV = [PROD,STAGING]
            ///######################################
#pragma warning restore CS1587 // XML comment is not placed on a valid language element

            InitializeComponent();

            // The constructor runs before OnStart, so Exponea is initialized before the app-open
            // event is tracked.
            ExponeaService.Instance.Initialize(Rebrand.Services.ExponeaLogLevelConverter.GetExponeaLogLevel(LogLevel.Info));
            ForceLoadingAssemblyContainingSvgRenderer();
        }


        /// <summary>
        /// the way that we need to force loading Svg.Forms assembly
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ForceLoadingAssemblyContainingSvgRenderer()
        {
            // Touching the type makes the runtime load its assembly; the null assignment only
            // discards the reference.
            var ignoreMe = typeof(SvgCachedImage);
            ignoreMe = null;
        }

        /// <summary>
        /// Being async void, this override is not awaited by its caller, so AppId is set only once
        /// the keychain calls finish.
        /// </summary>
        protected override async void OnStart()
        {
            var appId = await ClientApplicationService.GetKeyChainDataAsync("APP_ID_4", default);

            // Null means no ID is stored yet, so a fresh GUID is generated and saved.
            if (appId == null)
            {
                // Handle when platform service returns null

                Guid myuuid = Guid.NewGuid();
                bool successful = await ClientApplicationService.SetKeyChainDataAsync("APP_ID_4", myuuid.ToString(), default);

                // If saving fails, AppId is left unchanged for this session and the next start
                // tries again.
                if (successful)
                {
                    string myuuidAsText = await ClientApplicationService.GetKeyChainDataAsync("APP_ID_4", default);

                    AppConstants.AppId = myuuidAsText;
                }
               
            }
            else
            {
                AppConstants.AppId = appId;
            }

            // Tracking runs whichever branch was taken, even when no ID could be set.
            await AppOpenEventTrackingManager.TrackAppOpenEvent();            
        }

        /// <summary>
        /// Sleep and resume do not touch AppId; it is resolved only in OnStart.
        /// </summary>
        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
