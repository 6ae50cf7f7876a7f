/*
 * Builds the side navigation menu: it shows the signed-in user's name, email and plan, badge
 * counts for messages, calendar and payments, the app version and build, and a branding beta
 * switch. The highlighted menu item follows the navigation service's current feature. Each tap
 * handler first restyles the item the service still reports as current back to normal, then
 * highlights the tapped item, and only then asks the service to navigate. That order matters,
 * because the unselect step reads the service's current feature before navigation changes it.
 * Faults in each step are caught and reported through RaygunHelper rather than thrown.
 */
using System;
using JaltaRix.Data;
using JaltaRix.Managers;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Resx;
using JaltaRix.Services;
using JaltaRix.Services.Api;
using System.Threading;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;
using ALRITRA.Core.DTOs;

namespace JaltaRix.Rebrand.Pages.Navigation
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NavigationMenuPage : BaseSubPage
	{        
        /// <summary>
        /// Fields
        /// </summary>
        private readonly UserDataManager _userDataManager;
        /// <summary>
        /// Resolved in the constructor from the startup service provider; used only by the beta
        /// switch handler to send the new branding choice to the server before local settings
        /// change.
        /// </summary>
        private readonly MyAccountApiService _myAccountApiService;

        /// <summary>
        /// Constructor
        /// </summary>
        public NavigationMenuPage() : base(true, false)
		{
            // Both services are resolved before InitializeComponent, so they are already set when
            // any handler wired in XAML can fire.
            _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();
            _myAccountApiService = Startup.ServiceProvider.GetService<MyAccountApiService>();
            
            // Creates the named controls; every later line in the constructor and InitPage touches
            // them, so this call must stay ahead of them.
            InitializeComponent();

            // Hooks the shared footer navigation bar into this page.
            this.AttachFooterNavigation(this.PageFooter);

            // The layout starts fully transparent and is revealed in OnAppearingAnimationBegin, so
            // the menu is not drawn with its old contents before the appearing animation starts.
            PageLayout.Opacity = 0;

            // Fills the controls from user data and settings. Because it runs after the switch's
            // Toggled subscription is set up, it detaches the handler while it sets the switch.
            this.InitPage();

            // The beta switch row is shown only when settings allow it; OnAppearing checks this
            // again on each appearance.
            BetaToggleLayout.IsVisible = AppSettings.IsBetaToggleAvailable;
        }

        /// <summary>
        /// InitPage
        /// </summary>
        protected override void InitPage()
        {
            // All fields are set inside one try block, so an exception on one line leaves every
            // later field on its previous value (for a new page, its XAML default) and only
            // reports the error.
            try
            {
                // Detaching the handler before setting IsToggled keeps the programmatic change
                // from running BetaToggle_Switched and calling the server. Removing it first also
                // stops a second InitPage call from attaching the handler twice.
                BrandSwitch.Toggled -= BetaToggle_Switched;
                BrandSwitch.IsToggled = AppSettings.UseNewBranding;
                BrandSwitch.Toggled += BetaToggle_Switched;
                UserInfoCard.FirstName = UserData.FirstName;
                UserInfoCard.LastName = UserData.LastName;
                // Joins the names with one space, so "Ann" and "Lee" give "Ann Lee"; a null part
                // is treated as empty by string.Concat, which leaves a stray space at one end.
                UserInfoCard.FullName = string.Concat(UserData.FirstName, " ", UserData.LastName);
                UserInfoCard.UserEmail = AppSettings.Username;
                // Uses the plan label built by GetSubscriptionType, which is an empty string if
                // the subscription could not be read.
                UserInfoCard.UserPlanType = this.GetSubscriptionType();
                // The three badge counts come from values stored in AppSettings, not from a fresh
                // server call; each method hides its badge when the count is zero or negative.
                this.UpdateMessagesBadgeCount(AppSettings.ConversationBadgeCount);
                this.UpdateCalendarBadgeCount(AppSettings.CalendarBadgeCount);
                this.UpdatePaymentsBadgeCount(AppSettings.PaymentsBadgeCount);
                // Highlights the item the navigation service reports as current, so a menu rebuilt
                // after navigating opens with the right item marked.
                this.SetCurrentSelectedFeature(_mainNavigationService.NavigationMenu_GetCurrentFeature());
                AppVersionLabel.Text = AppSettings.Version;
                BuildCodeLabel.Text = AppSettings.Build;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// GetSubscriptionType
        /// </summary>
        /// <returns></returns>
        public string GetSubscriptionType()
        {
            // Starts empty so that any exception below, for example a null ActiveSubscription,
            // makes the method return an empty string instead of a partial label.
            var returnType = string.Empty;

            try
            {
                // Maps the subscription tier to a label: 1 gives "Standard Plan", 2 gives "Premium
                // Plan", and any other value, including 0 or 3, gives "Unknown Plan".
                switch (UserData.ActiveSubscription.Tier)
                {
                    case 1:
                        returnType = "Standard Plan";
                        break;

                    case 2:
                        returnType = "Premium Plan";
                        break;

                    default:
                        returnType = "Unknown Plan";
                        break;
                }

                // A canceled subscription keeps its tier label with a suffix, so tier 2 canceled
                // gives "Premium Plan (Canceled)".
                if (UserData.ActiveSubscription.Canceled)
                {
                    returnType += " (Canceled)";
                }

            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }

            return returnType;
        }

        /// <summary>
        /// UpdateMessagesBadgeCount
        /// </summary>
        /// <param name="badgeCount"></param>
        public void UpdateMessagesBadgeCount(int badgeCount)
        {
            try
            {
                // Only a positive count shows the badge; 0 or a negative count hides it. For
                // example, 5 shows the text "5".
                if (badgeCount > 0)
                {
                    // Unlike the calendar and payments methods, this one never changes the
                    // messaging item's own visibility, only its badge.
                    this.MessagingNavMenuItem.BadgeCountIsVisible = true;
                    this.MessagingNavMenuItem.BadgeCount = string.Format("{0}", badgeCount);
                }
                else
                {
                    this.MessagingNavMenuItem.BadgeCountIsVisible = false;
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// UpdateCalendarBadgeCount
        /// </summary>
        /// <param name="badgeCount"></param>
        public void UpdateCalendarBadgeCount(int badgeCount)
        {
            try
            {
                // A positive count also makes the calendar item itself visible. A count of 0 hides
                // only the badge and leaves the item's visibility as it was.
                if (badgeCount > 0)
                {
                    // Forces the item visible before filling the badge, so a badge is never set on
                    // a hidden row.
                    this.CalendarNavMenuItem.IsVisible = true;
                    this.CalendarNavMenuItem.BadgeCount = string.Format("{0}", badgeCount);
                    this.CalendarNavMenuItem.BadgeCountIsVisible = true;
                }
                else
                {
                    this.CalendarNavMenuItem.BadgeCountIsVisible = false;
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// UpdatePaymentsBadgeCount
        /// </summary>
        /// <param name="badgeCount"></param>
        public void UpdatePaymentsBadgeCount(int badgeCount)
        {
            try
            {
                // Same rule as the calendar badge: a count of 3 makes the payments item visible
                // and shows "3". Zero or less hides only the badge.
                if (badgeCount > 0)
                {
                    this.PaymentsNavMenuItem.IsVisible = true;
                    this.PaymentsNavMenuItem.BadgeCount = string.Format("{0}", badgeCount);
                    this.PaymentsNavMenuItem.BadgeCountIsVisible = true;
                }
                else
                {
                    this.PaymentsNavMenuItem.BadgeCountIsVisible = false;
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// UnselectCurrentState
        /// </summary>
        private void UnselectCurrentState()
        {
            try
            {
                // Reads the feature the navigation service still holds as current. Callers must
                // run this before navigating, or it would restyle the newly chosen item instead of
                // the old one. A value with no matching case changes nothing.
                switch (this._mainNavigationService.NavigationMenu_GetCurrentFeature())
                {
                    case NavigationMenuFeatureEnum.Messaging:
                        // Each case resets one item to the unselected style: the shared title
                        // color, no bold, the regular Roboto font, and that item's own gray icon.
                        // Icon file names differ per item, so a new menu item needs a case here
                        // and in SetCurrentSelectedFeature.
                        this.MessagingNavMenuItem.ItemTitleColor = Color.FromHex("#212226");
                        this.MessagingNavMenuItem.ItemTitleAttributes = FontAttributes.None;
                        this.MessagingNavMenuItem.ItemFontFamily = "Roboto";
                        this.MessagingNavMenuItem.IconResourceId = "new-icon-messages.svg";
                        break;

                    case NavigationMenuFeatureEnum.Calendar:
                        this.CalendarNavMenuItem.ItemTitleColor = Color.FromHex("#212226");
                        this.CalendarNavMenuItem.ItemTitleAttributes = FontAttributes.None;
                        this.CalendarNavMenuItem.ItemFontFamily = "Roboto";
                        this.CalendarNavMenuItem.IconResourceId = "bc-icons-features-calendar-dark-gray.svg";
                        break;

                    case NavigationMenuFeatureEnum.Calling:
                        this.CallingNavMenuItem.ItemTitleColor = Color.FromHex("#212226");
                        this.CallingNavMenuItem.ItemTitleAttributes = FontAttributes.None;
                        this.CallingNavMenuItem.ItemFontFamily = "Roboto";
                        this.CallingNavMenuItem.IconResourceId = "bc-icons-features-accountable-calling-dark-gray.svg";
                        break;

                    case NavigationMenuFeatureEnum.Payments:
                        this.PaymentsNavMenuItem.ItemTitleColor = Color.FromHex("#212226");
                        this.PaymentsNavMenuItem.ItemTitleAttributes = FontAttributes.None;
                        this.PaymentsNavMenuItem.ItemFontFamily = "Roboto";
                        this.PaymentsNavMenuItem.IconResourceId = "bc-icons-features-accountable-payments-dark-gray.svg";
                        break;

                    case NavigationMenuFeatureEnum.Records:
                        this.RecordsNavMenuItem.ItemTitleColor = Color.FromHex("#212226");
                        this.RecordsNavMenuItem.ItemTitleAttributes = FontAttributes.None;
                        this.RecordsNavMenuItem.ItemFontFamily = "Roboto";
                        this.RecordsNavMenuItem.IconResourceId = "bc-icons-features-records-dark-gray.svg";
                        break;

                    case NavigationMenuFeatureEnum.Journal:
                        this.JournalNavMenuItem.ItemTitleColor = Color.FromHex("#212226");
                        this.JournalNavMenuItem.ItemTitleAttributes = FontAttributes.None;
                        this.JournalNavMenuItem.ItemFontFamily = "Roboto";
                        this.JournalNavMenuItem.IconResourceId = "bc-icons-features-journal-dark-gray.svg";
                        break;

                    case NavigationMenuFeatureEnum.Attachments:
                        this.AttachmentsNavMenuItem.ItemTitleColor = Color.FromHex("#212226");
                        this.AttachmentsNavMenuItem.ItemTitleAttributes = FontAttributes.None;
                        this.AttachmentsNavMenuItem.ItemFontFamily = "Roboto";
                        this.AttachmentsNavMenuItem.IconResourceId = "bc-icons-features-attachment-library-dark-gray-small.svg";
                        break;

                    case NavigationMenuFeatureEnum.InfoLibrary:
                        this.InfoLibraryNavMenuItem.ItemTitleColor = Color.FromHex("#212226");
                        this.InfoLibraryNavMenuItem.ItemTitleAttributes = FontAttributes.None;
                        this.InfoLibraryNavMenuItem.ItemFontFamily = "Roboto";
                        this.InfoLibraryNavMenuItem.IconResourceId = "bc-icons-features-info-library-dark-gray.svg";
                        break;

                    case NavigationMenuFeatureEnum.Vault:
                        this.VaultNavMenuItem.ItemTitleColor = Color.FromHex("#212226");
                        this.VaultNavMenuItem.ItemTitleAttributes = FontAttributes.None;
                        this.VaultNavMenuItem.ItemFontFamily = "Roboto";
                        this.VaultNavMenuItem.IconResourceId = "bc-icons-features-vault-dark-gray-small.svg";
                        break;

                    case NavigationMenuFeatureEnum.Settings:
                        this.SettingsNavMenuItem.ItemTitleColor = Color.FromHex("#212226");
                        this.SettingsNavMenuItem.ItemTitleAttributes = FontAttributes.None;
                        this.SettingsNavMenuItem.ItemFontFamily = "Roboto";
                        this.SettingsNavMenuItem.IconResourceId = "high-fi-global-icons-fontawesome-gray-account-settings.svg";
                        break;

                    case NavigationMenuFeatureEnum.HelpCenter:
                        this.HelpNavMenuItem.ItemTitleColor = Color.FromHex("#212226");
                        this.HelpNavMenuItem.ItemTitleAttributes = FontAttributes.None;
                        this.HelpNavMenuItem.ItemFontFamily = "Roboto";
                        this.HelpNavMenuItem.IconResourceId = "high-fi-global-icons-fontawesome-gray-help.svg";
                        break;

                    case NavigationMenuFeatureEnum.SignOut:
                        this.SignOutNavMenuItem.ItemTitleColor = Color.FromHex("#212226");
                        this.SignOutNavMenuItem.ItemTitleAttributes = FontAttributes.None;
                        this.SignOutNavMenuItem.ItemFontFamily = "Roboto";
                        this.SignOutNavMenuItem.IconResourceId = "high-fi-global-icons-fontawesome-gray-logout.svg";
                        break;
                    // Contact Us is reset in the same way, with its own envelope icon.
                    case NavigationMenuFeatureEnum.ContactUs:
                        this.ContactNavMenuItem.ItemTitleColor = Color.FromHex("#212226");
                        this.ContactNavMenuItem.ItemTitleAttributes = FontAttributes.None;
                        this.ContactNavMenuItem.ItemFontFamily = "Roboto";
                        this.ContactNavMenuItem.IconResourceId = "bc-icons-fa-envelope-gray.svg";
                        break;
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// SetCurrentSelectedFeature
        /// </summary>
        /// <param name="feature"></param>
        private void SetCurrentSelectedFeature(NavigationMenuFeatureEnum feature)
        {
            try
            {
                // Applies the selected style to the item for the given feature only. It does not
                // clear any other item, so callers pair it with UnselectCurrentState.
                switch (feature)
                {
                    case NavigationMenuFeatureEnum.Messaging:
                        // Selected style: the shared highlight color, bold, the RobotoMedium font,
                        // and that item's purple icon.
                        this.MessagingNavMenuItem.ItemTitleColor = Color.FromHex("#770c4a");
                        this.MessagingNavMenuItem.ItemTitleAttributes = FontAttributes.Bold;
                        this.MessagingNavMenuItem.ItemFontFamily = "RobotoMedium";
                        this.MessagingNavMenuItem.IconResourceId = "bc-icons-features-messages-purple-small.svg";
                        break;

                    case NavigationMenuFeatureEnum.Calendar:
                        this.CalendarNavMenuItem.ItemTitleColor = Color.FromHex("#770c4a");
                        this.CalendarNavMenuItem.ItemTitleAttributes = FontAttributes.Bold;
                        this.CalendarNavMenuItem.ItemFontFamily = "RobotoMedium";
                        this.CalendarNavMenuItem.IconResourceId = "bc-icons-features-calendar-purple-small.svg";
                        break;

                    case NavigationMenuFeatureEnum.Calling:
                        this.CallingNavMenuItem.ItemTitleColor = Color.FromHex("#770c4a");
                        this.CallingNavMenuItem.ItemTitleAttributes = FontAttributes.Bold;
                        this.CallingNavMenuItem.ItemFontFamily = "RobotoMedium";
                        this.CallingNavMenuItem.IconResourceId = "bc-icons-features-accountable-calling-purple-small.svg";
                        break;

                    case NavigationMenuFeatureEnum.Payments:
                        this.PaymentsNavMenuItem.ItemTitleColor = Color.FromHex("#770c4a");
                        this.PaymentsNavMenuItem.ItemTitleAttributes = FontAttributes.Bold;
                        this.PaymentsNavMenuItem.ItemFontFamily = "RobotoMedium";
                        this.PaymentsNavMenuItem.IconResourceId = "bc-icons-features-accountable-payments-purple-small.svg";
                        break;

                    case NavigationMenuFeatureEnum.Records:
                        this.RecordsNavMenuItem.ItemTitleColor = Color.FromHex("#770c4a");
                        this.RecordsNavMenuItem.ItemTitleAttributes = FontAttributes.Bold;
                        this.RecordsNavMenuItem.ItemFontFamily = "RobotoMedium";
                        this.RecordsNavMenuItem.IconResourceId = "bc-icons-features-records-purple-small.svg";
                        break;

                    case NavigationMenuFeatureEnum.Journal:
                        this.JournalNavMenuItem.ItemTitleColor = Color.FromHex("#770c4a");
                        this.JournalNavMenuItem.ItemTitleAttributes = FontAttributes.Bold;
                        this.JournalNavMenuItem.ItemFontFamily = "RobotoMedium";
                        this.JournalNavMenuItem.IconResourceId = "bc-icons-features-journal-purple-small.svg";
                        break;

                    case NavigationMenuFeatureEnum.Attachments:
                        this.AttachmentsNavMenuItem.ItemTitleColor = Color.FromHex("#770c4a");
                        this.AttachmentsNavMenuItem.ItemTitleAttributes = FontAttributes.Bold;
                        this.AttachmentsNavMenuItem.ItemFontFamily = "RobotoMedium";
                        this.AttachmentsNavMenuItem.IconResourceId = "bc-icons-features-attachment-library-purple-small.svg";
                        break;

                    case NavigationMenuFeatureEnum.InfoLibrary:
                        this.InfoLibraryNavMenuItem.ItemTitleColor = Color.FromHex("#770c4a");
                        this.InfoLibraryNavMenuItem.ItemTitleAttributes = FontAttributes.Bold;
                        this.InfoLibraryNavMenuItem.ItemFontFamily = "RobotoMedium";
                        this.InfoLibraryNavMenuItem.IconResourceId = "bc-icons-features-info-library-purple-small.svg";
                        break;

                    case NavigationMenuFeatureEnum.Vault:
                        this.VaultNavMenuItem.ItemTitleColor = Color.FromHex("#770c4a");
                        this.VaultNavMenuItem.ItemTitleAttributes = FontAttributes.Bold;
                        this.VaultNavMenuItem.ItemFontFamily = "RobotoMedium";
                        this.VaultNavMenuItem.IconResourceId = "bc-icons-features-vault-purple-small.svg";
                        break;

                    case NavigationMenuFeatureEnum.Settings:
                        this.SettingsNavMenuItem.ItemTitleColor = Color.FromHex("#770c4a");
                        this.SettingsNavMenuItem.ItemTitleAttributes = FontAttributes.Bold;
                        this.SettingsNavMenuItem.ItemFontFamily = "RobotoMedium";
                        this.SettingsNavMenuItem.IconResourceId = "bc-icons-features-account-settings-dark-purple-small.svg";
                        break;

                    case NavigationMenuFeatureEnum.HelpCenter:
                        this.HelpNavMenuItem.ItemTitleColor = Color.FromHex("#770c4a");
                        this.HelpNavMenuItem.ItemTitleAttributes = FontAttributes.Bold;
                        this.HelpNavMenuItem.ItemFontFamily = "RobotoMedium";
                        this.HelpNavMenuItem.IconResourceId = "bc-icons-features-help-center-purple-small.svg";
                        break;

                    case NavigationMenuFeatureEnum.SignOut:
                        this.SignOutNavMenuItem.ItemTitleColor = Color.FromHex("#770c4a");
                        this.SignOutNavMenuItem.ItemTitleAttributes = FontAttributes.Bold;
                        this.SignOutNavMenuItem.ItemFontFamily = "RobotoMedium";
                        this.SignOutNavMenuItem.IconResourceId = "bc-icons-features-logout-purple-small.svg";
                        break;

                    case NavigationMenuFeatureEnum.ContactUs:
                        this.ContactNavMenuItem.ItemTitleColor = Color.FromHex("#770c4a");
                        this.ContactNavMenuItem.ItemTitleAttributes = FontAttributes.Bold;
                        this.ContactNavMenuItem.ItemFontFamily = "RobotoMedium";
                        this.ContactNavMenuItem.IconResourceId = "bc-icons-features-contact-purple-small.svg";
                        break;

                    // Any feature without a menu item here leaves every item's style as it is.
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// MessagingNavMenuItem_ItemTappedEvent
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        async void MessagingNavMenuItem_ItemTappedEvent(object sender, EventArgs e)
        {
            // An exception that escapes an async void handler cannot be caught by whoever raised
            // the event, so each tap handler catches and reports it here.
            try
            {
                // Unselect, select, then navigate: the unselect step depends on the service not
                // yet having the new feature as current.
                this.UnselectCurrentState();
                this.SetCurrentSelectedFeature(NavigationMenuFeatureEnum.Messaging);
                // The false argument is passed the same way by every tap handler that navigates
                // through the service.
                await this._mainNavigationService.NavigationMenu_NavigateToFeatureAsync(NavigationMenuFeatureEnum.Messaging, false);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// CallingNavMenuItem_ItemTappedEvent
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        async void CallingNavMenuItem_ItemTappedEvent(object sender, EventArgs e)
        {
            try
            {
                this.UnselectCurrentState();
                this.SetCurrentSelectedFeature(NavigationMenuFeatureEnum.Calling);
                // Same three steps as the messaging handler, for the calling feature.
                await this._mainNavigationService.NavigationMenu_NavigateToFeatureAsync(NavigationMenuFeatureEnum.Calling, false);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// CalendarNavMenuItem_ItemTappedEvent
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        async void CalendarNavMenuItem_ItemTappedEvent(object sender, EventArgs e)
        {
            try
            {
                this.UnselectCurrentState();
                this.SetCurrentSelectedFeature(NavigationMenuFeatureEnum.Calendar);
                // Same three steps, for the calendar feature.
                await this._mainNavigationService.NavigationMenu_NavigateToFeatureAsync(NavigationMenuFeatureEnum.Calendar, false);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// PaymentsNavMenuItem_ItemTappedEvent
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        async void PaymentsNavMenuItem_ItemTappedEvent(object sender, EventArgs e)
        {
            try
            {
                this.UnselectCurrentState();
                this.SetCurrentSelectedFeature(NavigationMenuFeatureEnum.Payments);
                // Same three steps, for the payments feature.
                await this._mainNavigationService.NavigationMenu_NavigateToFeatureAsync(NavigationMenuFeatureEnum.Payments, false);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// AttachmentsNavMenuItem_ItemTappedEvent
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        async void AttachmentsNavMenuItem_ItemTappedEvent(object sender, EventArgs e)
        {
            try
            {
                this.UnselectCurrentState();
                this.SetCurrentSelectedFeature(NavigationMenuFeatureEnum.Attachments);
                // Same three steps, for the attachments feature.
                await this._mainNavigationService.NavigationMenu_NavigateToFeatureAsync(NavigationMenuFeatureEnum.Attachments, false);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// InfoLibraryNavMenuItem_ItemTappedEvent
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        async void InfoLibraryNavMenuItem_ItemTappedEvent(object sender, EventArgs e)
        {
            try
            {
                this.UnselectCurrentState();
                this.SetCurrentSelectedFeature(NavigationMenuFeatureEnum.InfoLibrary);
                // Same three steps, for the info library feature.
                await this._mainNavigationService.NavigationMenu_NavigateToFeatureAsync(NavigationMenuFeatureEnum.InfoLibrary, false);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// RecordsNavMenuItem_ItemTappedEvent
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        async void RecordsNavMenuItem_ItemTappedEvent(object sender, EventArgs e)
        {
            try
            {
                this.UnselectCurrentState();
                this.SetCurrentSelectedFeature(NavigationMenuFeatureEnum.Records);
                // Same three steps, for the records feature.
                await this._mainNavigationService.NavigationMenu_NavigateToFeatureAsync(NavigationMenuFeatureEnum.Records, false);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// JournalNavMenuItem_ItemTappedEvent
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        async void JournalNavMenuItem_ItemTappedEvent(object sender, EventArgs e)
        {
            try
            {
                this.UnselectCurrentState();
                this.SetCurrentSelectedFeature(NavigationMenuFeatureEnum.Journal);
                // Same three steps, for the journal feature.
                await this._mainNavigationService.NavigationMenu_NavigateToFeatureAsync(NavigationMenuFeatureEnum.Journal, false);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// VaultNavMenuItem_ItemTappedEvent
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        async void VaultNavMenuItem_ItemTappedEvent(object sender, EventArgs e)
        {
            try
            {
                this.UnselectCurrentState();
                this.SetCurrentSelectedFeature(NavigationMenuFeatureEnum.Vault);
                // Same three steps, for the vault feature.
                await this._mainNavigationService.NavigationMenu_NavigateToFeatureAsync(NavigationMenuFeatureEnum.Vault, false);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// SettingsNavMenuItem_ItemTappedEvent
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        async void SettingsNavMenuItem_ItemTappedEvent(object sender, EventArgs e)
        {
            try
            {
                this.UnselectCurrentState();
                this.SetCurrentSelectedFeature(NavigationMenuFeatureEnum.Settings);
                // Same three steps, for the settings feature.
                await this._mainNavigationService.NavigationMenu_NavigateToFeatureAsync(NavigationMenuFeatureEnum.Settings, false);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// HelpCenterNavMenuItem_ItemTappedEvent
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        async void HelpCenterNavMenuItem_ItemTappedEvent(object sender, EventArgs e)
        {
            try
            {
                // The Help item is highlighted locally, but this handler never calls the
                // navigation service, so the service's current feature is not set to HelpCenter
                // here.
                this.UnselectCurrentState();
                this.SetCurrentSelectedFeature(NavigationMenuFeatureEnum.HelpCenter);
                // Opens the support site in the device's external browser through
                // Xamarin.Essentials instead of opening an in-app page.
                await Browser.OpenAsync("https://support.example/", BrowserLaunchMode.External);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// ContactNavMenuItem_ItemTappedEvent
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        async void ContactNavMenuItem_ItemTappedEvent(object sender, EventArgs e)
        {
            try
            {
                this.UnselectCurrentState();
                this.SetCurrentSelectedFeature(NavigationMenuFeatureEnum.ContactUs);
                // Contact Us goes through the navigation service like the feature items.
                await this._mainNavigationService.NavigationMenu_NavigateToFeatureAsync(NavigationMenuFeatureEnum.ContactUs, false);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// SignOutNavMenuItem_ItemTappedEvent
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        async void SignOutNavMenuItem_ItemTappedEvent(object sender, EventArgs e)
        {
            try
            {
                this.UnselectCurrentState();
                this.SetCurrentSelectedFeature(NavigationMenuFeatureEnum.SignOut);
                // Sign-out is also handed to the navigation service as a feature. This page itself
                // clears no user data.
                await this._mainNavigationService.NavigationMenu_NavigateToFeatureAsync(NavigationMenuFeatureEnum.SignOut, false);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// Runs when the user flips the branding beta switch, and not when InitPage sets the
        /// switch, because InitPage detaches this handler first.
        /// </summary>
        private async void BetaToggle_Switched(object sender, ToggledEventArgs e)
        {
            try
            {
                // The new switch value is sent to the server. Local flags change only if the
                // server reports success, so a failed call leaves UserData and AppSettings on
                // their old values.
                if (e.Value)
                {
                    var result = await _myAccountApiService.ToggleBetaAsync(true);
                    if (result.Success)
                    {
                        // UserData and AppSettings are both updated, so the in-memory user state
                        // and the stored setting agree.
                        UserData.BrandConsistencyEnabled = true;
                        AppSettings.UseNewBranding = true;
                    }
                }
                else
                {
                    var result = await _myAccountApiService.ToggleBetaAsync(false);
                    if (result.Success)
                    {
                        UserData.BrandConsistencyEnabled = false;
                        AppSettings.UseNewBranding = false;
                    }
                }

                // Runs whether the server call succeeded or not: the sub-pages are popped, then
                // the navigation service re-applies the beta toggle.
                await _mainNavigationService.PopSubPagesAsync();

                // InitBetaToggle is queued on the main thread because it runs after an awaited
                // call and may touch UI.
                Device.BeginInvokeOnMainThread(() => { _mainNavigationService.InitBetaToggle(); });
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// OnAppearing
        /// </summary>
        protected override void OnAppearing()
        {
            // Starts a fetch of missing user data in the background without awaiting it, so the
            // menu appears at once. The default token means the fetch is never cancelled from
            // here. The meaning of the three flags is defined by FetchMissingDataAsync.
            BackgroundTaskHelper.TryRun(async () =>
            {
                await _userDataManager.FetchMissingDataAsync(true, false, false);
            }, default(CancellationToken));

            // Checks the beta switch row's visibility again on each appearance, so a change to the
            // setting after the page was built is reflected. The change is queued on the main
            // thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                this.BetaToggleLayout.IsVisible = AppSettings.IsBetaToggleAvailable;
            });
            
            // The base class is called after both tasks have been started, not awaited.
            base.OnAppearing();
        }

        /// <summary>
        /// TapGestureRecognizer_Tapped
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Only records a feedback-button event through the tracking service; no navigation
            // happens here.
            this._eventTrackingService.TrackFeedbackButton();
        }

        /// <summary>
        /// OnAppearingAnimationBegin
        /// </summary>
        protected override void OnAppearingAnimationBegin()
        {
            // Reveals the layout hidden in the constructor just as the appearing animation begins.
            PageLayout.Opacity = 1;

            base.OnAppearingAnimationBegin();
        }
        
        /// <summary>
        /// OnBackButtonPressed
        /// </summary>
        /// <returns></returns>
        protected override bool OnBackButtonPressed()
        {
            // Help Center, Contact Us and Sign Out are actions rather than places to stay, so on
            // back press the highlight returns to the feature the service recorded as previous.
            // The current feature is read once for each comparison.
            if (_mainNavigationService.NavigationMenu_GetCurrentFeature() == NavigationMenuFeatureEnum.HelpCenter ||
                _mainNavigationService.NavigationMenu_GetCurrentFeature() == NavigationMenuFeatureEnum.ContactUs ||
                _mainNavigationService.NavigationMenu_GetCurrentFeature() == NavigationMenuFeatureEnum.SignOut)
            {
                // Only the previous item is highlighted here; UnselectCurrentState is not called,
                // so the current item's style is not reset in this method.
                this.SetCurrentSelectedFeature(_mainNavigationService.NavigationMenu_GetPreviousFeature());
            }

            // The base class still decides whether the back press is handled, and its result is
            // returned unchanged.
            return base.OnBackButtonPressed();
        }
    }
}
