/*
 * Drives the app's side menu. It sets the menu icons, keeps track of which entry is highlighted,
 * shows badge counts and an account warning, and swaps the root page when an entry is tapped. Most
 * navigation methods follow the same order: they clear the highlights in the other groups,
 * highlight their own entry, replace the root page through SetRootNavigationPage and then record
 * the feature with _eventTrackingService. The MyCommunications, Records and MyAccount groups
 * behave as an accordion, so expanding one collapses the others. Most visual changes are queued
 * with Device.BeginInvokeOnMainThread, and almost every method catches its own exceptions and
 * passes them to RaygunHelper.SendInBackground.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Managers;
using JaltaRix.Pages.Communication.Calling;
using JaltaRix.Pages.Communication.Messaging;
using JaltaRix.Pages.InfoLibrary;
using JaltaRix.Pages.Journal;
using JaltaRix.Pages.Vault;
using JaltaRix.Services.Api;
using JaltaRix.TPControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Navigation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SidebarPage : BaseContentPage
    {
        /// <summary>
        /// Resolved once in the constructor from Startup.ServiceProvider and readonly afterwards,
        /// so the instances stay fixed for the page's lifetime.
        /// </summary>
        private readonly UserDataManager _userDataManager;
        private readonly MyAccountApiService _myAccountApiService;

        /// <summary>
        /// Services are resolved before InitializeComponent, and LoadSidebarIcons is called after
        /// it, because the icon work reads and writes controls that only exist once the XAML has
        /// been built. The icon work is queued to the main thread rather than run inline.
        /// </summary>
        public SidebarPage() : base()
        {
            //Get Services
            _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();
            _myAccountApiService = Startup.ServiceProvider.GetService<MyAccountApiService>();

            //Page Initialization
            InitializeComponent();

            LoadSidebarIcons();
        }

        /// <summary>
        /// The billing check only runs while FirstLoadComplete is false, so later appearances keep
        /// whatever icon was last set. The try covers only that check, so base.OnAppearing still
        /// runs if the check throws.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                if (FirstLoadComplete == false) SetDoubleBillingError();
            }
            catch (Exception ex)
            { RaygunHelper.SendInBackground(ex); }

            base.OnAppearing();
        }

        /// <summary>
        /// Chooses between the warning icon and the normal account icon. Both the subscription flag
        /// and the duplicate-subscription error are read on the calling thread, and the queued
        /// lambda only applies the result. A true flag shows the warning, and a false flag changes
        /// nothing. A null flag falls back to the error: None restores the normal icon and hides
        /// WarningIcon, and any other value shows the warning.
        /// </summary>
        private void SetDoubleBillingError()
        {
            try
            {
                // Checks if you have a duplicate subscription
                var error = App.GetDuplicateSubscriptionError();
                // The null-conditional gives null when there is no active subscription, instead of
                // throwing. The resulting bool? decides which branch runs below.
                var hasBillingIssue = UserData.ActiveSubscription?.HasBillingIssue;

                Device.BeginInvokeOnMainThread(() =>
                {
                    // We can only set the warning icon to back if they have have a billing issue (duplicate), otherwise
                    // the warning icon is reserved for other notifications
                    if (hasBillingIssue != null)
                    {
                        // A false flag leaves both controls untouched, so whatever icon and
                        // warning state were already set stay as they are.
                        if ((bool)hasBillingIssue)
                        {
                            MyAccountIcon.Source = "my_account_warning_icon.png";
                            WarningIcon.IsVisible = true;
                            return;
                        }
                    }
                    else
                    {
                        // Reached only when the flag is null. For example, a null flag with any
                        // error other than None skips this block and reaches the two warning
                        // assignments below.
                        if (error == ALRITRA.Core.Models.Subscription.DuplicateSubscriptionError.None)
                        {
                            MyAccountIcon.Source = "user_circle_solid.png";
                            WarningIcon.IsVisible = false;
                            return;
                        }

                        MyAccountIcon.Source = "my_account_warning_icon.png";
                        WarningIcon.IsVisible = true;
                    }
                });
            }
            catch (Exception ex)
            { RaygunHelper.SendInBackground(ex); }
        }


        /// <summary>
        /// Any positive count shows the badge with that number, so 3 shows "3". Zero or a negative
        /// count hides the badge and clears its text. The controls are set directly on the calling
        /// thread, without the main-thread dispatch used by the selection setters.
        /// </summary>
        public void UpdateMessagesBadgeCount(int badgeCount)
        {
            try
            {
                if (badgeCount > 0)
                {
                    MessagesBadge.IsVisible = true;
                    MessagesBadgeLabel.Text = $"{badgeCount}";
                }
                else
                {
                    MessagesBadge.IsVisible = false;
                    MessagesBadgeLabel.Text = string.Empty;
                }
            }
            catch (Exception ex)
            { RaygunHelper.SendInBackground(ex); }
        }

        /// <summary>
        /// Same rule as UpdateMessagesBadgeCount, applied to the calendar badge controls.
        /// </summary>
        public void UpdateCalendarBadgeCount(int badgeCount)
        {
            try
            {
                if (badgeCount > 0)
                {
                    CalendarBadge.IsVisible = true;
                    CalendarBadgeLabel.Text = $"{badgeCount}";
                }
                else
                {
                    CalendarBadge.IsVisible = false;
                    CalendarBadgeLabel.Text = string.Empty;
                }
            }
            catch (Exception ex)
            { RaygunHelper.SendInBackground(ex); }
        }

        /// <summary>
        /// Same rule again, applied to the payments badge controls.
        /// </summary>
        public void UpdatePaymentsBadgeCount(int badgeCount)
        {
            try
            {
                if (badgeCount > 0)
                {
                    PaymentsBadge.IsVisible = true;
                    PaymentsBadgeLabel.Text = $"{badgeCount}";
                }
                else
                {
                    PaymentsBadge.IsVisible = false;
                    PaymentsBadgeLabel.Text = string.Empty;
                }
            }
            catch (Exception ex)
            { RaygunHelper.SendInBackground(ex); }
        }

        /// <summary>
        /// This only ever shows BetaToggleLayout; nothing in this class hides it again once it is
        /// visible.
        /// </summary>
        public void UpdateBetaToggleVisibility()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                BetaToggleLayout.IsVisible = true;
            });
        }


        /// <summary>
        /// The ?? operator assigns a default image only where Source is still null. A source
        /// already set in XAML or by an earlier call, such as the warning icon from
        /// SetDoubleBillingError, is kept, and repeated calls leave set icons unchanged.
        /// </summary>
        public void LoadSidebarIcons()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                DraneVelLogo.Source = DraneVelLogo.Source ?? "logo_dark.png";
                JournalIcon.Source = JournalIcon.Source ?? "pencil_solid.png";
                VaultIcon.Source = VaultIcon.Source ?? "vault_icon_solid.png";
                AboutIcon.Source = AboutIcon.Source ?? "v_info.png";

                CommunicationsIcon.Source = CommunicationsIcon.Source ?? "communications_icon.png";
                MessagesIcon.Source = MessagesIcon.Source ?? "comments_solid_white.png";
                CallsIcon.Source = CallsIcon.Source ?? "accountable_calling_gray.png";
                AttachmentsLibraryIcon.Source = AttachmentsLibraryIcon.Source ?? "paperclip_regular_gray.png";
                CalendarIcon.Source = CalendarIcon.Source ?? "calendar_day_regular_gray.png";
                PaymentsIcon.Source = PaymentsIcon.Source ?? "moneytransfer_gray.png";

                RecordsIcon.Source = RecordsIcon.Source ?? "records_lock_icon.png";

                // Keeps the warning icon if SetDoubleBillingError has already replaced the account
                // icon.
                MyAccountIcon.Source = MyAccountIcon.Source ?? "user_circle_solid.png";
            });
        }


        #region MyCommunications & MyAccount Methods
        /// <summary>
        /// When MyCommunications expands, Records and MyAccount are collapsed. The check for true
        /// matters because collapsing another group raises that group's own PropertyChanged with
        /// IsExpanded false. That event does not pass its own check, so the collapsing does not
        /// cascade.
        /// </summary>
        private void MyCommunications_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "IsExpanded" && MyCommunications.IsExpanded == true)
                { Device.BeginInvokeOnMainThread(() => { Records.IsExpanded = false; MyAccount.IsExpanded = false; }); }
            }
            catch (Exception ex)
            { RaygunHelper.SendInBackground(ex); }
        }

        /// <summary>
        /// Every Set*Selected method follows one pattern. Selected gives the layout the highlight
        /// colour, white text and the white icon; unselected gives a white background, the muted
        /// text colour and the grey or dark icon. The changes are queued to the main thread.
        /// </summary>
        public void SetMessagesSelected(bool selected)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (selected)
                {
                    MessagesLayout.BackgroundColor = Color.FromHex("#096767");
                    MessagesLabel.TextColor = Color.White;
                    MessagesIcon.Source = "comments_solid_white.png";
                }
                else
                {
                    MessagesLayout.BackgroundColor = Color.White;
                    MessagesLabel.TextColor = Color.FromHex("#6f6f6f");
                    MessagesIcon.Source = "comments_solid_dark_gray.png";
                }
            });
        }

        /// <summary>
        /// Same highlight pattern as SetMessagesSelected, applied to the calls entry and its
        /// calling icon pair.
        /// </summary>
        public void SetCallsSelected(bool selected)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (selected)
                {
                    CallsLayout.BackgroundColor = Color.FromHex("#096767");
                    CallsLabel.TextColor = Color.White;
                    CallsIcon.Source = "accountable_calling_white.png";
                }
                else
                {
                    CallsLayout.BackgroundColor = Color.White;
                    CallsLabel.TextColor = Color.FromHex("#6f6f6f");
                    CallsIcon.Source = "accountable_calling_gray.png";
                }
            });
        }

        /// <summary>
        /// Same highlight pattern, applied to the attachments entry and its paperclip icon pair.
        /// </summary>
        public void SetAttachmentsLibrarySelected(bool selected)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (selected)
                {
                    AttachmentsLibraryLayout.BackgroundColor = Color.FromHex("#096767");
                    AttachmentsLibraryLabel.TextColor = Color.White;
                    AttachmentsLibraryIcon.Source = "paperclip_regular_white.png";
                }
                else
                {
                    AttachmentsLibraryLayout.BackgroundColor = Color.White;
                    AttachmentsLibraryLabel.TextColor = Color.FromHex("#6f6f6f");
                    AttachmentsLibraryIcon.Source = "paperclip_regular_gray.png";
                }
            });
        }

        /// <summary>
        /// Same highlight pattern, applied to the calendar entry and its calendar icon pair.
        /// </summary>
        public void SetCalendarSelected(bool selected)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (selected)
                {
                    CalendarLayout.BackgroundColor = Color.FromHex("#096767");
                    CalendarLabel.TextColor = Color.White;
                    CalendarIcon.Source = "calendar_day_regular_white.png";
                }
                else
                {
                    CalendarLayout.BackgroundColor = Color.White;
                    CalendarLabel.TextColor = Color.FromHex("#6f6f6f");
                    CalendarIcon.Source = "calendar_day_regular_gray.png";
                }
            });
        }

        /// <summary>
        /// Same highlight pattern, applied to the payments entry and its money transfer icon pair.
        /// </summary>
        public void SetAccountablePaymentsSelected(bool selected)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (selected)
                {
                    PaymentsLayout.BackgroundColor = Color.FromHex("#096767");
                    PaymentsLabel.TextColor = Color.White;
                    PaymentsIcon.Source = "moneytransfer_white.png";
                }
                else
                {
                    PaymentsLayout.BackgroundColor = Color.White;
                    PaymentsLabel.TextColor = Color.FromHex("#6f6f6f");
                    PaymentsIcon.Source = "moneytransfer_gray.png";
                }
            });
        }


        /// <summary>
        /// Resets all five communications entries to their unselected look. The record and account
        /// groups have their own DeselectAll methods, which the navigation methods call alongside
        /// this one.
        /// </summary>
        public void DeselectAllCommunications()
        {
            SetMessagesSelected(false);
            SetCallsSelected(false);
            SetAttachmentsLibrarySelected(false);
            SetCalendarSelected(false);
            SetAccountablePaymentsSelected(false);
        }


        //Communication taps
        private async void MessagesTapped(object sender, EventArgs e)
        {
            // This event handler is async void. NavigateToMessages_Async catches its own
            // exceptions, so nothing escapes from this await into the handler.
            await NavigateToMessages_Async();
        }

        /// <summary>
        /// Picks the MessagesPage parameters by priority. With neither argument, the page opens
        /// normally. A thread ID wins over a thread object, so passing ID 42 together with a thread
        /// opens with NavigateToThreadItemID 42 and ignores the object. The selection is updated
        /// first, so the highlight changes even if building the page throws; tracking is then
        /// skipped because the exception goes straight to the catch.
        /// </summary>
        public void NavigateToMessages(int? newThreadID = null, ALRITRA.Core.Models.Messaging.MessagingThread newThread = null)
        {
            try
            {
                SetMessagesSelected(true);
                SetCallsSelected(false);
                SetAttachmentsLibrarySelected(false);
                SetCalendarSelected(false);
                SetAccountablePaymentsSelected(false);

                DeselectAllRecords();
                DeselectAllMyAccount();

                if (newThread == null && newThreadID == null)
                    SetRootNavigationPage(new MessagesPage(new MessagesPageParams()));
                else if (newThreadID != null)
                    SetRootNavigationPage(new MessagesPage(new MessagesPageParams() { NavigateToThreadItemID = newThreadID.Value }));
                else
                    SetRootNavigationPage(new MessagesPage(new MessagesPageParams() { NavigateToThread = newThread }));

                _eventTrackingService.TrackAppNavigation(ALRITRA.Core.Models.EventTracking.AppAction.AppActionEventFeatures.Messaging);
            }
            catch (Exception ex)
            { RaygunHelper.SendInBackground(ex); }
        }

        /// <summary>
        /// Uses the same selection and parameter logic as NavigateToMessages, but awaits
        /// SetRootNavigationPage_Async. A caller can therefore wait until the root page has been
        /// replaced before it continues.
        /// </summary>
        public async Task NavigateToMessages_Async(int? newThreadID = null, ALRITRA.Core.Models.Messaging.MessagingThread newThread = null)
        {
            try
            {
                SetMessagesSelected(true);
                SetCallsSelected(false);
                SetAttachmentsLibrarySelected(false);
                SetCalendarSelected(false);
                SetAccountablePaymentsSelected(false);

                DeselectAllRecords();
                DeselectAllMyAccount();

                if (newThread == null && newThreadID == null)
                    await SetRootNavigationPage_Async(new MessagesPage(new MessagesPageParams()));
                else if (newThreadID != null)
                    await SetRootNavigationPage_Async(new MessagesPage(new MessagesPageParams() { NavigateToThreadItemID = newThreadID.Value }));
                else
                    await SetRootNavigationPage_Async(new MessagesPage(new MessagesPageParams() { NavigateToThread = newThread }));

                _eventTrackingService.TrackAppNavigation(ALRITRA.Core.Models.EventTracking.AppAction.AppActionEventFeatures.Messaging);
            }
            catch (Exception ex)
            { RaygunHelper.SendInBackground(ex); }
        }

        /// <summary>
        /// This handler is public and has no try of its own; it relies on NavigateToCalls to catch
        /// exceptions.
        /// </summary>
        public void CallsTapped(object sender, EventArgs e)
        {
            NavigateToCalls();
        }

        /// <summary>
        /// Tracking comes after SetRootNavigationPage, so if building or setting CallingPage
        /// throws, no Calling event is recorded.
        /// </summary>
        public void NavigateToCalls()
        {
            try
            {
                SetMessagesSelected(false);
                SetCallsSelected(true);
                SetAttachmentsLibrarySelected(false);
                SetCalendarSelected(false);
                SetAccountablePaymentsSelected(false);

                //Deselect all other records and myaccount
                DeselectAllRecords();
                DeselectAllMyAccount();

                SetRootNavigationPage(new CallingPage());
                _eventTrackingService.TrackAppNavigation(ALRITRA.Core.Models.EventTracking.AppAction.AppActionEventFeatures.Calling);
            }
            catch (Exception ex)
            { RaygunHelper.SendInBackground(ex); }
        }

        private void AttachmentsLibraryTapped(object sender, EventArgs e)
        {
            try
            {
                NavigateToAttachmentsLibrary();
            }
            catch (Exception ex)
            { RaygunHelper.SendInBackground(ex); }
        }

        /// <summary>
        /// Follows the same highlight-then-navigate order as the other communications entries,
        /// opening AttachmentsLibraryPage with only its own entry highlighted.
        /// </summary>
        private void NavigateToAttachmentsLibrary()
        {
            try
            {
                SetMessagesSelected(false);
                SetCallsSelected(false);
                SetAttachmentsLibrarySelected(true);
                SetCalendarSelected(false);
                SetAccountablePaymentsSelected(false);

                DeselectAllRecords();
                DeselectAllMyAccount();

                SetRootNavigationPage(new JaltaRix.Pages.AttachmentsLibraryPage());
            }
            catch (Exception ex)
            { RaygunHelper.SendInBackground(ex); }
        }

        private void CalendarTapped(object sender, EventArgs e)
        {
            NavigateToCalendar();
        }

        /// <summary>
        /// Opens the CalendarV2 AgendaPage with only the calendar entry highlighted. The Calendar
        /// event is recorded only after the root page has been set.
        /// </summary>
        private void NavigateToCalendar()
        {
            try
            {
                SetMessagesSelected(false);
                SetCallsSelected(false);
                SetAttachmentsLibrarySelected(false);
                SetCalendarSelected(true);
                SetAccountablePaymentsSelected(false);

                //Deselect all other records and myaccount
                DeselectAllRecords();
                DeselectAllMyAccount();

                SetRootNavigationPage(new CalendarV2.AgendaPage());
                _eventTrackingService.TrackAppNavigation(ALRITRA.Core.Models.EventTracking.AppAction.AppActionEventFeatures.Calendar);
            }
            catch (Exception ex)
            { RaygunHelper.SendInBackground(ex); }
        }


        private void AccountablePaymentsTapped(object sender, EventArgs e)
        {
            NavigateToPayments();
        }

        /// <summary>
        /// Opens MoneyTransfer.LandingPage with the payments entry highlighted, using the
        /// SetAccountablePaymentsSelected setter. The Payments event is recorded once navigation
        /// has succeeded.
        /// </summary>
        private void NavigateToPayments()
        {
            try
            {
                SetMessagesSelected(false);
                SetCallsSelected(false);
                SetAttachmentsLibrarySelected(false);
                SetCalendarSelected(false);
                SetAccountablePaymentsSelected(true);

                DeselectAllRecords();
                DeselectAllMyAccount();

                SetRootNavigationPage(new MoneyTransfer.LandingPage());
                _eventTrackingService.TrackAppNavigation(ALRITRA.Core.Models.EventTracking.AppAction.AppActionEventFeatures.Payments);
            }
            catch (Exception ex)
            { RaygunHelper.SendInBackground(ex); }
        }
        #endregion


        #region Record Taps
        /// <summary>
        /// Record entries are not highlighted by this tap. It clears the communications and record
        /// highlights before it replaces the root page with InfoLibraryPage.
        /// </summary>
        private void InfoLibraryTapped(object sender, EventArgs e)
        {
            try
            {
                DeselectAllCommunications();
                DeselectAllRecords();

                SetRootNavigationPage(new InfoLibraryPage());
                _eventTrackingService.TrackAppNavigation(ALRITRA.Core.Models.EventTracking.AppAction.AppActionEventFeatures.Infolibrary);
            }
            catch (Exception ex)
            { RaygunHelper.SendInBackground(ex); }
        }

        /// <summary>
        /// Clears highlights in all three groups before opening JournalPage, so no sidebar entry
        /// stays highlighted while the journal is shown.
        /// </summary>
        private void JournalTapped(object sender, EventArgs e)
        {
            try
            {
                DeselectAllCommunications();
                DeselectAllRecords();
                DeselectAllMyAccount();

                SetRootNavigationPage(new JaltaRix.Pages.Journal.JournalPage());
                _eventTrackingService.TrackAppNavigation(ALRITRA.Core.Models.EventTracking.AppAction.AppActionEventFeatures.Journal);
            }
            catch (Exception ex)
            { RaygunHelper.SendInBackground(ex); }
        }

        /// <summary>
        /// Works the same way as JournalTapped, but opens VaultNavigationPage and records the Vault
        /// feature.
        /// </summary>
        private void VaultTapped(object sender, EventArgs e)
        {
            try
            {
                DeselectAllCommunications();
                DeselectAllRecords();
                DeselectAllMyAccount();

                SetRootNavigationPage(new VaultNavigationPage());
                _eventTrackingService.TrackAppNavigation(ALRITRA.Core.Models.EventTracking.AppAction.AppActionEventFeatures.Vault);
            }
            catch (Exception ex)
            { RaygunHelper.SendInBackground(ex); }
        }

        /// <summary>
        /// Same accordion rule as MyCommunications_PropertyChanged, applied when Records expands.
        /// Here the other groups are collapsed directly on the calling thread instead of being
        /// queued to the main thread.
        /// </summary>
        private void Records_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "IsExpanded" && Records.IsExpanded == true)
                {
                    MyCommunications.IsExpanded = false;
                    MyAccount.IsExpanded = false;
                }
            }
            catch (Exception ex)
            { RaygunHelper.SendInBackground(ex); }
        }

        /// <summary>
        /// Record entries change only their background and label colour; unlike the communications
        /// entries, they have no icon to swap.
        /// </summary>
        private void SetCommunicationsRecordSelected(bool selected)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (selected)
                {
                    CommunicationsRecordLayout.BackgroundColor = Color.FromHex("#096767");
                    CommunicationsRecordLabel.TextColor = Color.White;
                }
                else
                {
                    CommunicationsRecordLayout.BackgroundColor = Color.White;
                    CommunicationsRecordLabel.TextColor = Color.FromHex("#6f6f6f");
                }
            });
        }

        /// <summary>
        /// Same pattern as SetCommunicationsRecordSelected, applied to the calling record layout
        /// and label.
        /// </summary>
        private void SetCallingRecordSelected(bool selected)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (selected)
                {
                    CallingRecordLayout.BackgroundColor = Color.FromHex("#096767");
                    CallingRecordLabel.TextColor = Color.White;
                }
                else
                {
                    CallingRecordLayout.BackgroundColor = Color.White;
                    CallingRecordLabel.TextColor = Color.FromHex("#6f6f6f");
                }
            });
        }
        #endregion
    }
}
