/*
 * Sets the app up at launch. Init first copies each endpoint and key from the device's stored
 * preferences into the static AppSettings, then registers the clients, API services, managers, app
 * services and App itself, and wraps the built container in AppServiceProvider, kept in
 * ServiceProvider. Init must run before anything reads ServiceProvider, which stays null until
 * then. Registered types are only created when first requested, which is after AppSettings has
 * been filled.
 */
using System;
using JaltaRix.ApiHelpers;
using JaltaRix.Biometrics;
using JaltaRix.Clients;
using JaltaRix.Data;
using JaltaRix.Managers;
using JaltaRix.Managers.Communication;
using JaltaRix.Services;
using JaltaRix.Services.Api;
using JaltaRix.Services.Interfaces;
using Xamarin.Essentials;

namespace JaltaRix
{
    /// <summary>
    /// Run first by the platform head: fills AppSettings from the stored settings and builds the
    /// container that App and every page take their services from.
    /// </summary>
    public static class Startup
    {
        /// <summary>
        /// Null until Init has run; the private setter means only Init replaces it, and calling
        /// Init again builds a fresh container with new singletons.
        /// </summary>
        public static AppServiceProvider ServiceProvider { get; private set; }

        public static void Init()
        {
            // The endpoints come from the stored settings; a device or host points them at its server.
            AppSettings.EnvironmentName = Preferences.Get(PreferenceKeys.Environment, "Production");
            // A missing preference leaves the setting null rather than falling back to a default
            // value, unlike the environment name above, so code reading these settings sees null
            // on a device that never stored them.
            AppSettings.ApiBaseUrl = Preferences.Get(PreferenceKeys.ApiBaseUrl, null);
            AppSettings.SignalRHubBaseUrl = Preferences.Get(PreferenceKeys.SignalRHubBaseUrl, null);
            AppSettings.BlobEndpoint = Preferences.Get(PreferenceKeys.BlobEndpoint, null);
            AppSettings.NotificationHubConnectionString = Preferences.Get(PreferenceKeys.NotificationHubConnectionString, null);
            AppSettings.NotificationHubName = Preferences.Get(PreferenceKeys.NotificationHubName, null);
            AppSettings.VoipNotificationHubConnectionString = Preferences.Get(PreferenceKeys.VoipNotificationHubConnectionString, null);
            AppSettings.VoipNotificationHubName = Preferences.Get(PreferenceKeys.VoipNotificationHubName, null);
            AppSettings.RaygunApiKey = Preferences.Get(PreferenceKeys.RaygunApiKey, null);
            AppSettings.AppleRCKey = Preferences.Get(PreferenceKeys.AppleRCKey, null);
            AppSettings.GoogleRCKey = Preferences.Get(PreferenceKeys.GoogleRCKey, null);
            AppSettings.FMAppID = Preferences.Get(PreferenceKeys.FMAppID, null);
            AppSettings.FMGatewayUrl = Preferences.Get(PreferenceKeys.FMGatewayUrl, null);
            AppSettings.AdjustEnvironment = Preferences.Get(PreferenceKeys.AdjustEnvironment, null);
            AppSettings.WebsiteAccountSettingsUrl = Preferences.Get(PreferenceKeys.WebsiteAccountSettingsUrl, null);
            AppSettings.WebsiteAccountSettingsPaymentMethodUrl = Preferences.Get(PreferenceKeys.WebsiteAccountSettingsPaymentMethodUrl, null);
            AppSettings.BloomreachToken = Preferences.Get(PreferenceKeys.BloomreachToken, null);
            AppSettings.BloomreachApiKey = Preferences.Get(PreferenceKeys.BloomreachApiKey, null);

            // Registrations only record types; no service is constructed until it is first
            // resolved from the provider.
            var services = new ServiceCollection();

            // Clients: each gets its own HttpClient (both set BaseAddress from AppSettings.ApiBaseUrl).
            services.AddHttpClient<RefreshTokenClient>();
            // A typed client is registered as transient and receives an HttpClient from the shared
            // factory on each resolution; a singleton that takes it in its constructor keeps the
            // one instance it was given.
            services.AddHttpClient<ApiRequestClient>();
            services.AddSingleton<BaseApiService>();

            // API services
            services.AddSingleton<AppVersionApiService>();
            // Each AddSingleton yields one shared instance per container, created on first
            // request, with its constructor dependencies resolved from the same container.
            services.AddSingleton<AzureAppConfigurationApiService>();
            services.AddSingleton<BraintreeApiService>();
            services.AddSingleton<BuyMinutesApiService>();
            services.AddSingleton<CalendarApiService>();
            services.AddSingleton<CallingApiService>();
            services.AddSingleton<ForgotPasswordApiService>();
            services.AddSingleton<InfoLibraryApiService>();
            services.AddSingleton<JournalApiService>();
            services.AddSingleton<MessagingApiService>();
            services.AddSingleton<MoneyTransferApiService>();
            services.AddSingleton<MyAccountApiService>();
            services.AddSingleton<MyAttachmentApiService>();
            services.AddSingleton<PurchasesApiService>();
            services.AddSingleton<ReportApiService>();
            services.AddSingleton<SignUpApiService>();
            services.AddSingleton<StorageUploadTokenApiService>();
            services.AddSingleton<StoreReceiptApiService>();
            services.AddSingleton<SubscriptionApiService>();
            services.AddSingleton<SupportApiService>();
            services.AddSingleton<TermsOfServiceApiService>();
            services.AddSingleton<TokenApiService>();
            services.AddSingleton<VaultApiService>();
            services.AddSingleton<VideoCallingApiService>();
            services.AddSingleton<iTunesApiService>();

            // Managers
            services.AddSingleton<UserDataManager>();
            // Registration order does not matter for resolution, so a manager may depend on API
            // services or on another manager registered after it.
            services.AddSingleton<LoginManager>();
            services.AddSingleton<BadgeCountManager>();
            services.AddSingleton<CallingDataManager>();
            services.AddSingleton<StorageManager>();
            services.AddSingleton<AzureAppConfigManager>();

            // App services
            services.AddSingleton<IVideoCallingService, VideoCallingService>();
            services.AddSingleton<IMenuNavigationService, MenuNavigationService>();
            services.AddSingleton<IBackgroundTaskService, BackgroundTaskService>();
            services.AddSingleton<IEventTrackingService, EventTrackingService>();
            services.AddSingleton<IMainNavigationService, MainNavigationService>();
            services.AddSingleton<IBiometricService, BiometricService>();
            services.AddSingleton<IAttachmentService, AttachmentService>();
            services.AddSingleton<IStoreReceiptService, StoreReceiptService>();

            // App is resolved from the container too, so its constructor dependencies are filled
            // from the services above.
            services.AddSingleton<App>();

            // The built provider is wrapped rather than exposed, so callers go through the
            // wrapper's two GetService methods.
            ServiceProvider = new AppServiceProvider(services.BuildServiceProvider());
        }
    }

    /// <summary>
    /// The container as the app's files call it: GetService&lt;T&gt;() as an instance method, so it is
    /// not ambiguous between the DI and Xamarin.Forms.Xaml extension methods of the same name.
    /// </summary>
    public sealed class AppServiceProvider : IServiceProvider
    {
        private readonly IServiceProvider _services;

        public AppServiceProvider(IServiceProvider services)
        {
            _services = services;
        }

        /// <summary>
        /// Returns null for an unregistered type instead of throwing, as the library's provider
        /// does.
        /// </summary>
        public object GetService(Type serviceType) => _services.GetService(serviceType);

        /// <summary>
        /// Casting a null result gives null for reference types, so an unregistered service comes
        /// back as null; for a value type the cast of null would throw.
        /// </summary>
        public T GetService<T>() => (T)_services.GetService(typeof(T));
    }
}
