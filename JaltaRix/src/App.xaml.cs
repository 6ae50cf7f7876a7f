/*
 * Wires the injected navigation, video-calling and version services into the app, builds a
 * process-wide in-memory cache and an AutoMapper configuration, then shows a startup page. On
 * start it records an install identifier, the running version and build, and a first-launch date
 * in AppSettings, and clears some stored preferences when the saved version or build differs from
 * the running one. Static helpers let the rest of the app check connectivity, read the device time
 * zone through the cache, show one alert at a time on the main thread, swap to an outdated-version
 * page and track a RevenueCat login result. The constructor must run before any cache helper or
 * GetTimeZoneInfo is called, because MemoryCache is only created there.
 */
using Acr.UserDialogs;
using AutoMapper;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using JaltaRix.Pages.Navigation;
using JaltaRix.Data;
using JaltaRix.Models.Vault.Helpers;
using JaltaRix.Rebrand.ViewModels.Features.Communication.Messaging;
using JaltaRix.Rebrand.ViewModels.Features.Payments;
using JaltaRix.Services.Interfaces;
using JaltaRix.Services.Api;
using Microsoft.Extensions.Caching.Memory;
using Application = Xamarin.Forms.Application;

namespace JaltaRix
{
    public partial class App : Application
    {
        /// <summary>
        /// Shared by AlertAsync so that an alert requested while another is open is dropped rather
        /// than queued; it is only read and written inside the main-thread callback.
        /// </summary>
        private static bool _showingAcrAlert = false;
        /// <summary>
        /// Changed only by RCLoginComplete: set to the login result when the customer matches, or
        /// to false when that check throws.
        /// </summary>
        private static bool _rcLoginComplete = false;
        /// <summary>
        /// Created in the constructor; every cache helper dereferences it, so calling them before
        /// an App instance exists throws NullReferenceException.
        /// </summary>
        private static IMemoryCache MemoryCache;
        public static IMainNavigationService MainNavigationService { get; set; }
        public static IVideoCallingService VideoCallingService { get; set; }
        private readonly AppVersionApiService _appVersionApiService;
        public static IMapper Mapper;
        /// <summary>
        /// Stays null until InitVaultManager is first called.
        /// </summary>
        public static Models.Vault.Helpers.TPVaultUploadManager VaultUploadManager;

        public App(IMainNavigationService mainNavigationService, IVideoCallingService videoCallingService, AppVersionApiService appVersionApiService)
        {
            // Failures are reported to Raygun in the background and swallowed, so any static that
            // a later step sets, such as MemoryCache or Mapper, stays null if an earlier step
            // threw.
            try
            {
                InitializeComponent();
                _appVersionApiService = appVersionApiService;
                VideoCallingService = videoCallingService;
                MainNavigationService = mainNavigationService;
                // On Android the window resizes when the soft keyboard opens instead of panning,
                // so the page layout shrinks to fit above the keyboard.
                On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);

                MemoryCache = new MemoryCache(new MemoryCacheOptions());

                Mapper = InitMapper();

                MainPage = new StartupPage(false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }


        protected override void OnStart()
        {
            try
            {
                // Generated once and persisted, so the identifier stays the same across launches
                // for as long as AppSettings keeps it.
                if (!AppSettings.HasGuid)
                {
                    AppSettings.Guid = Guid.NewGuid().ToString();
                }

                // If either value is missing, it is treated as a first run: both are stored and no
                // update handling runs.
                if (!AppSettings.HasVersion || !AppSettings.HasBuild)
                {
                    AppSettings.Version = GetAppVersion();
                    AppSettings.Build = AppInfo.BuildString;
                }
                else if (AppSettings.HasVersion && AppSettings.HasBuild)
                {
                    // Both comparisons are ordinal, so any difference counts as an update,
                    // including a downgrade; for example, a stored "1.2"/"45" against a running
                    // "1.3"/"45" calls OnAppUpdated.
                    if (!string.Equals(AppSettings.Version, GetAppVersion()) || !string.Equals(AppSettings.Build, AppInfo.BuildString))
                    {
                        OnAppUpdated();
                    }
                }

                if (!AppSettings.HasFirstLaunchDate)
                {
                    // Local time, written only when no first-launch date has been stored yet.
                    AppSettings.FirstLaunch = DateTime.Now;
                }

                base.OnStart();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Overwrites the stored version and build so the same update is detected only once, then
        /// deletes two preference keys so their values start fresh after an update.
        /// </summary>
        protected void OnAppUpdated()
        {
            AppSettings.Version = GetAppVersion();
            AppSettings.Build = AppInfo.BuildString;
            Preferences.Remove("FirstLaunchTicks");
            Preferences.Remove("StripeMigrateAlertSkipped");
        }

        protected override void OnSleep()
        {
            base.OnSleep();
        }

        #region Methods

        /// <summary>
        /// Each ReverseMap also registers the opposite direction, so those pairs map both ways;
        /// maps without it, such as request DTOs to models, are one-way. Unconfigured members are
        /// matched by name.
        /// </summary>
        public static IMapper InitMapper()
        {
            var config = new MapperConfiguration(cfg =>
            {
                #region Messaging
                cfg.CreateMap<ALRITRA.Core.Models.Messaging.MessagingThread, ViewModels.Communication.Messaging.MessagesPageListViewModel>().ReverseMap();
                cfg.CreateMap<ALRITRA.Core.Models.Messaging.MessagingThreadItem, ViewModels.Communication.Messaging.ViewMessagePageListViewModel>().ReverseMap();
                #endregion

                #region Info Library
                cfg.CreateMap<ALRITRA.Core.DTOs.InfoLibrary.Requests.CreateTabRequest, ALRITRA.Core.Models.InfoLibrary.InfoLibraryTab>();
                // Fields are never copied from the request. Description is skipped only when it
                // equals the empty string, so an empty request leaves the destination value
                // untouched, while a null Description is still copied.
                cfg.CreateMap<ALRITRA.Core.DTOs.InfoLibrary.Requests.CreateCardRequest, ALRITRA.Core.Models.InfoLibrary.InfoLibraryCard>()
                    .ForMember(e => e.Fields, o => o.Ignore())
                    .ForMember(e => e.Description, o =>
                    {
                        o.Condition((s, d) => s.Description != string.Empty);
                    });
                cfg.CreateMap<ALRITRA.Core.DTOs.InfoLibrary.Requests.CreateFieldRequest, ALRITRA.Core.Models.InfoLibrary.InfoLibraryField>();
                cfg.CreateMap<ALRITRA.Core.DTOs.InfoLibrary.Requests.EditTabRequest, ALRITRA.Core.Models.InfoLibrary.InfoLibraryTab>();
                // Unlike the create map, Description has no condition here, so an empty
                // description in an edit request overwrites the existing one.
                cfg.CreateMap<ALRITRA.Core.DTOs.InfoLibrary.Requests.EditCardRequest, ALRITRA.Core.Models.InfoLibrary.InfoLibraryCard>()
                    .ForMember(e => e.Fields, o => o.Ignore());
                cfg.CreateMap<ALRITRA.Core.DTOs.InfoLibrary.Requests.EditFieldRequest, ALRITRA.Core.Models.InfoLibrary.InfoLibraryField>();
                #endregion

                #region Info Library Card
                //Info Library Card
                cfg.CreateMap<ALRITRA.Core.Models.InfoLibrary.InfoLibraryCard, ALRITRA.Core.DTOs.InfoLibrary.InfoLibraryCardDto>().ReverseMap();
                cfg.CreateMap<ALRITRA.Core.Models.InfoLibrary.InfoLibraryCard, JaltaRix.Pages.InfoLibrary.ViewModel.InfoLibraryCardViewModel>().ReverseMap();
                cfg.CreateMap<ALRITRA.Core.DTOs.InfoLibrary.InfoLibraryCardDto, JaltaRix.Pages.InfoLibrary.ViewModel.InfoLibraryCardViewModel>().ReverseMap();
                cfg.CreateMap<ALRITRA.Core.Models.InfoLibrary.InfoLibraryCard, JaltaRix.Rebrand.ViewModels.Features.InfoLibrary.InfoLibraryCardViewModel>().ReverseMap();
                cfg.CreateMap<ALRITRA.Core.DTOs.InfoLibrary.InfoLibraryCardDto, JaltaRix.Rebrand.ViewModels.Features.InfoLibrary.InfoLibraryCardViewModel>().ReverseMap();
                cfg.CreateMap<ALRITRA.Core.Models.InfoLibrary.InfoLibraryCard, ALRITRA.Core.DTOs.InfoLibrary.InfoLibraryUnviewedCardDto>();

                //Info Library Field

                cfg.CreateMap<ALRITRA.Core.Models.InfoLibrary.InfoLibraryField, ALRITRA.Core.DTOs.InfoLibrary.InfoLibraryFieldDto>().ReverseMap();

                #endregion

                #region Calling

                cfg.CreateMap<ALRITRA.Core.Models.Calling.GenericCall, JaltaRix.Rebrand.ViewModels.Features.Communication.VideoCalling.CallingPageCollectionViewModel>().ReverseMap();
                cfg.CreateMap<ALRITRA.Core.Models.Calling.GenericCall, JaltaRix.Models.Calling.CallingLogItem>().ReverseMap();

                #endregion

                #region Rebrand Messaging

                cfg.CreateMap<ALRITRA.Core.Models.Messaging.MessagingThread, MessagingHistoryCollectionViewModel>().ReverseMap();
                cfg.CreateMap<ALRITRA.Core.Models.Messaging.ConversationSearchResult, MessagingSearchCollectionViewModel>().ReverseMap();
                cfg.CreateMap<ALRITRA.Core.Models.Journal.JournalEntry, Rebrand.ViewModels.Features.Journal.JournalCollectionViewModel>().ReverseMap();
                cfg.CreateMap<ALRITRA.Core.Models.Messaging.MessagingThreadItem, ChatPageCollectionViewModel>().ReverseMap();
                cfg.CreateMap<ALRITRA.Core.Models.Case.CaseAttachment, AttachmentLibraryCollectionViewModel>().ReverseMap();

                #endregion

                #region Calendar
                cfg.CreateMap<ALRITRA.Core.Models.Calendar.CalendarEntryDTO, Rebrand.ViewModels.Features.Calendar.CalendarEventViewModel>()
                    .ReverseMap();
                #endregion

                #region Payment
                // Three different response types feed the same view model; because each map is
                // reversed, mapping back from the view model needs the destination type given
                // explicitly.
                cfg.CreateMap<ALRITRA.Core.DTOs.MoneyTransfer.Response.GetMoneyTransferResponse, PaymentsCollectionViewModel>().ReverseMap();
                cfg.CreateMap<ALRITRA.Core.DTOs.MoneyTransfer.Response.GetMoneyTransferRequestResponse, PaymentsCollectionViewModel>().ReverseMap();
                cfg.CreateMap<ALRITRA.Core.DTOs.MoneyTransfer.Response.GetMoneyTransferScheduledPaymentResponse, PaymentsCollectionViewModel>().ReverseMap();
                #endregion

            });

            // The constructor stores this mapper in the static Mapper field for use across the
            // app.
            return config.CreateMapper();
        }
        #region Vault
        /// <summary>
        /// Lazy creation: the first call builds the manager, and later calls keep the existing
        /// instance.
        /// </summary>
        public static void InitVaultManager()
        {
            if (VaultUploadManager == null)
            {
                VaultUploadManager = new Models.Vault.Helpers.TPVaultUploadManager();
            }
        }
        #endregion
        #region Connection
        public static bool HasConnectivity()
        {
            try
            {
                // The platform implementation is resolved through DependencyService; any
                // exception, including a missing registration, is reported and treated as offline.
                return DependencyService.Get<Interfaces.IConnectivity>().HasInternetAccess();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }

        }
        #endregion

        #region Time Zone
        /// <summary>
        /// The local zone id is cached for seven days. On a miss the local zone is returned
        /// directly; on a hit the zone is looked up by the cached id, so a device zone change
        /// within those seven days is not picked up until the entry expires or is removed.
        /// </summary>
        public static TimeZoneInfo GetTimeZoneInfo()
        {
            var systemTimezoneId = GetMemoryCache<string>("_timeZoneId");
            if (string.IsNullOrEmpty(systemTimezoneId))
            {
                App.SetMemoryCache<string>("_timeZoneId", TimeZoneInfo.Local.Id, DateTimeOffset.Now.AddDays(7));
                return TimeZoneInfo.Local;
            }
            var timeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById(systemTimezoneId);
            if (timeZoneInfo == null)
            {
                return TimeZoneInfo.Local;
            }

            return timeZoneInfo;
        }
        #endregion

        #region Subscription
        /// <summary>
        /// Gets duplicate subscription error if any.
        /// </summary>
        /// <returns></returns>
        public static ALRITRA.Core.Models.Subscription.DuplicateSubscriptionError GetDuplicateSubscriptionError()
        {
            try
            {
                // No subscription info means no duplicate error; any exception while reading
                // UserData also yields None.
                var anyPremiumError = UserData.UserSubscriptionInfo != null;
                return anyPremiumError ? UserData.UserSubscriptionInfo.DuplicateSubscriptionError : ALRITRA.Core.Models.Subscription.DuplicateSubscriptionError.None;
            }
            catch (Exception)
            {
                return ALRITRA.Core.Models.Subscription.DuplicateSubscriptionError.None;
            }
        }
        #endregion
        #region App Version
        public static string GetAppVersion()
        {
            return AppInfo.VersionString;
        }
        #endregion

        #region UI Dialogs

        /// <summary>
        /// Runs on the main thread, and a request made while the flag is set is silently dropped.
        /// With OnAction, the non-blocking Alert is used and the flag clears at once, so another
        /// alert can open while this one is visible. Without OnAction, the flag clears only after
        /// the user dismisses the dialog.
        /// </summary>
        public static async Task AlertAsync(AlertConfig alertConfig)
        {
            try
            {
                await Device.InvokeOnMainThreadAsync(async () =>
                {
                    if (!_showingAcrAlert)
                    {
                        _showingAcrAlert = true;
                        if (alertConfig.OnAction != null)
                        {
                            UserDialogs.Instance.Alert(alertConfig);
                            _showingAcrAlert = false;
                        }
                        else
                        {
                            await UserDialogs.Instance.AlertAsync(alertConfig);
                            _showingAcrAlert = false;
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }

        }

        public static void ShowConnectionErrorAlert()
        {
            try
            {
                var config = new AlertConfig
                {
                    Message = "Please connect to the internet and try again.",
                    Title = "No Internet Connection"
                };

                // Fire-and-forget: the method returns before the alert appears, and errors inside
                // are handled by AlertAsync.
                Task.Run(async () =>
                {
                    await AlertAsync(config);
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        public static void ShowOutdatedPage()
        {
            // Replaces the whole MainPage, discarding the current navigation stack, and does so on
            // the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                var page = NavigationPageHelper.Create(page: new AppVersionOutdatedPage());
                Application.Current.MainPage = page;
            });
        }
        #endregion
        #region Revenuecat
        public static void RCLogin()
        {
            // RCLoginComplete is passed as the callback, so the platform service reports the
            // result back here.
            DependencyService.Get<Interfaces.IRevenueCatService>().Login(RCLoginComplete);
        }

        public static void RCLoginComplete(bool success, string purchaserId)
        {
            try
            {
                // A result for another customer, say purchaserId "A" while the current ID is "B",
                // is ignored and leaves the flag unchanged.
                if (string.Equals(purchaserId, PurchaseHelper.GetPurchaseCustomerID()))
                {
                    _rcLoginComplete = success;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                _rcLoginComplete = false;
            }

        }
        #endregion

        #region IMemoryCache
        /// <summary>
        /// The entry is evicted at the given absolute time.
        /// </summary>
        public static void SetMemoryCache<T>(string key, T value, DateTimeOffset absoluteExpiry)
        {
            MemoryCache.Set(key, value, absoluteExpiry);
        }
        /// <summary>
        /// No expiry is set, so the entry stays until it is removed or the cache compacts it.
        /// </summary>
        public static void SetMemoryCache<T>(string key, T value)
        {
            MemoryCache.Set(key, value);
        }
        /// <summary>
        /// A miss, or a stored value that is not a T, returns default(T), so for value types a miss
        /// looks the same as a stored 0 or false.
        /// </summary>
        public static T GetMemoryCache<T>(string key)
        {
            T returnValue;
            if (MemoryCache.TryGetValue(key, out returnValue))
            {
                return returnValue;
            }
            else
            {
                return default(T);
            }
        }
        public static void RemoveMemoryCache(string key)
        {
            MemoryCache.Remove(key);
        }
        #endregion

        #endregion
    }
}
