using System;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JaltaRix.Bases;
using JaltaRix.Configs;
using JaltaRix.Models;
using JaltaRix.Pages.Dashboard;
using JaltaRix.Pages.Items;
using JaltaRix.PopUpPages;
using JaltaRix.Services;
using ALRITRA.Core;
using ALRITRA.Core.Models.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Messages;
using TD.Helpers;
using TD.SearchService.Interface;
using TD.TDTagService.Interface;
using Request = ALRITRA.Core.Models.Shared.Request;

namespace JaltaRix.Pages.Navigation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SidebarPage : TPControls.BaseContentPage
    {
        #region Constructors

        public SidebarPage()
        {
            InitializeComponent();

#if DioServer
			VaultIcon.IsVisible = false;
#endif
        }

        #endregion Constructors

        #region Commands

        [UsedImplicitly]
        private async Task SelectSection(Section? section)
        {
            AppPreferences.SetLastSelectedHome(section.ToString());

            switch (section)
            {
                case Section.Messages:
                    await SwitchMessagesSelection(true);
                    await SwitchCallsSelection(false);
                    await SwitchAttachmentsSelection(false);
                    await SwitchCalendarSelection(false);
                    await SwitchPaymentsSelection(false);
                    await SwitchCommunicationsRecordSelection(false);
                    await SwitchCallingRecordSelection(false);
                    await SwitchCalendarRecordSelection(false);
                    await SwitchJournalRecordSelection(false);
                    await SwitchInfoLibraryRecordSelection(false);
                    await SwitchPaymentsRecordSelection(false);
                    await SwitchPasswordSelection(false);
                    await SwitchAccountSettingsSelection(false);
                    await SwitchSignOutSelection(false);
                    break;
                case Section.Calls:
                    await SwitchMessagesSelection(false);
                    await SwitchCallsSelection(true);
                    await SwitchAttachmentsSelection(false);
                    await SwitchCalendarSelection(false);
                    await SwitchPaymentsSelection(false);
                    await SwitchCommunicationsRecordSelection(false);
                    await SwitchCallingRecordSelection(false);
                    await SwitchCalendarRecordSelection(false);
                    await SwitchJournalRecordSelection(false);
                    await SwitchInfoLibraryRecordSelection(false);
                    await SwitchPaymentsRecordSelection(false);
                    await SwitchPasswordSelection(false);
                    await SwitchAccountSettingsSelection(false);
                    await SwitchSignOutSelection(false);
                    break;
                case Section.AttachmentsLibrary:
                    await SwitchMessagesSelection(false);
                    await SwitchCallsSelection(false);
                    await SwitchAttachmentsSelection(true);
                    await SwitchCalendarSelection(false);
                    await SwitchPaymentsSelection(false);
                    await SwitchCommunicationsRecordSelection(false);
                    await SwitchCallingRecordSelection(false);
                    await SwitchCalendarRecordSelection(false);
                    await SwitchJournalRecordSelection(false);
                    await SwitchInfoLibraryRecordSelection(false);
                    await SwitchPaymentsRecordSelection(false);
                    await SwitchPasswordSelection(false);
                    await SwitchAccountSettingsSelection(false);
                    await SwitchSignOutSelection(false);
                    break;
                case Section.Calendar:
                    await SwitchMessagesSelection(false);
                    await SwitchCallsSelection(false);
                    await SwitchAttachmentsSelection(false);
                    await SwitchCalendarSelection(true);
                    await SwitchPaymentsSelection(false);
                    await SwitchCommunicationsRecordSelection(false);
                    await SwitchCallingRecordSelection(false);
                    await SwitchCalendarRecordSelection(false);
                    await SwitchJournalRecordSelection(false);
                    await SwitchInfoLibraryRecordSelection(false);
                    await SwitchPaymentsRecordSelection(false);
                    await SwitchPasswordSelection(false);
                    await SwitchAccountSettingsSelection(false);
                    await SwitchSignOutSelection(false);
                    break;
                case Section.Payments:
                    await SwitchMessagesSelection(false);
                    await SwitchCallsSelection(false);
                    await SwitchAttachmentsSelection(false);
                    await SwitchCalendarSelection(false);
                    await SwitchPaymentsSelection(true);
                    await SwitchCommunicationsRecordSelection(false);
                    await SwitchCallingRecordSelection(false);
                    await SwitchCalendarRecordSelection(false);
                    await SwitchJournalRecordSelection(false);
                    await SwitchInfoLibraryRecordSelection(false);
                    await SwitchPaymentsRecordSelection(false);
                    await SwitchPasswordSelection(false);
                    await SwitchAccountSettingsSelection(false);
                    await SwitchSignOutSelection(false);
                    break;
                case Section.CommunicationsRecords:
                    await SwitchMessagesSelection(false);
                    await SwitchCallsSelection(false);
                    await SwitchAttachmentsSelection(false);
                    await SwitchCalendarSelection(false);
                    await SwitchPaymentsSelection(false);
                    await SwitchCommunicationsRecordSelection(true);
                    await SwitchCallingRecordSelection(false);
                    await SwitchCalendarRecordSelection(false);
                    await SwitchJournalRecordSelection(false);
                    await SwitchInfoLibraryRecordSelection(false);
                    await SwitchPaymentsRecordSelection(false);
                    await SwitchPasswordSelection(false);
                    await SwitchAccountSettingsSelection(false);
                    await SwitchSignOutSelection(false);
                    break;
                case Section.CallingRecords:
                    await SwitchMessagesSelection(false);
                    await SwitchCallsSelection(false);
                    await SwitchAttachmentsSelection(false);
                    await SwitchCalendarSelection(false);
                    await SwitchPaymentsSelection(false);
                    await SwitchCommunicationsRecordSelection(false);
                    await SwitchCallingRecordSelection(true);
                    await SwitchCalendarRecordSelection(false);
                    await SwitchJournalRecordSelection(false);
                    await SwitchInfoLibraryRecordSelection(false);
                    await SwitchPaymentsRecordSelection(false);
                    await SwitchPasswordSelection(false);
                    await SwitchAccountSettingsSelection(false);
                    await SwitchSignOutSelection(false);
                    break;
                case Section.CalendarRecords:
                    await SwitchMessagesSelection(false);
                    await SwitchCallsSelection(false);
                    await SwitchAttachmentsSelection(false);
                    await SwitchCalendarSelection(false);
                    await SwitchPaymentsSelection(false);
                    await SwitchCommunicationsRecordSelection(false);
                    await SwitchCallingRecordSelection(false);
                    await SwitchCalendarRecordSelection(true);
                    await SwitchJournalRecordSelection(false);
                    await SwitchInfoLibraryRecordSelection(false);
                    await SwitchPaymentsRecordSelection(false);
                    await SwitchPasswordSelection(false);
                    await SwitchAccountSettingsSelection(false);
                    await SwitchSignOutSelection(false);
                    break;
                case Section.JournalRecords:
                    await SwitchMessagesSelection(false);
                    await SwitchCallsSelection(false);
                    await SwitchAttachmentsSelection(false);
                    await SwitchCalendarSelection(false);
                    await SwitchPaymentsSelection(false);
                    await SwitchCommunicationsRecordSelection(false);
                    await SwitchCallingRecordSelection(false);
                    await SwitchCalendarRecordSelection(false);
                    await SwitchJournalRecordSelection(true);
                    await SwitchInfoLibraryRecordSelection(false);
                    await SwitchPaymentsRecordSelection(false);
                    await SwitchPasswordSelection(false);
                    await SwitchAccountSettingsSelection(false);
                    await SwitchSignOutSelection(false);
                    break;
                case Section.InfoLibraryRecords:
                    await SwitchMessagesSelection(false);
                    await SwitchCallsSelection(false);
                    await SwitchAttachmentsSelection(false);
                    await SwitchCalendarSelection(false);
                    await SwitchPaymentsSelection(false);
                    await SwitchCommunicationsRecordSelection(false);
                    await SwitchCallingRecordSelection(false);
                    await SwitchCalendarRecordSelection(false);
                    await SwitchJournalRecordSelection(false);
                    await SwitchInfoLibraryRecordSelection(true);
                    await SwitchPaymentsRecordSelection(false);
                    await SwitchPasswordSelection(false);
                    await SwitchAccountSettingsSelection(false);
                    await SwitchSignOutSelection(false);
                    break;
                case Section.PaymentsRecords:
                    await SwitchMessagesSelection(false);
                    await SwitchCallsSelection(false);
                    await SwitchAttachmentsSelection(false);
                    await SwitchCalendarSelection(false);
                    await SwitchPaymentsSelection(false);
                    await SwitchCommunicationsRecordSelection(false);
                    await SwitchCallingRecordSelection(false);
                    await SwitchCalendarRecordSelection(false);
                    await SwitchJournalRecordSelection(false);
                    await SwitchInfoLibraryRecordSelection(false);
                    await SwitchPaymentsRecordSelection(true);
                    await SwitchPasswordSelection(false);
                    await SwitchAccountSettingsSelection(false);
                    await SwitchSignOutSelection(false);
                    break;
                case Section.Password:
                    await SwitchMessagesSelection(false);
                    await SwitchCallsSelection(false);
                    await SwitchAttachmentsSelection(false);
                    await SwitchCalendarSelection(false);
                    await SwitchPaymentsSelection(false);
                    await SwitchCommunicationsRecordSelection(false);
                    await SwitchCallingRecordSelection(false);
                    await SwitchCalendarRecordSelection(false);
                    await SwitchJournalRecordSelection(false);
                    await SwitchInfoLibraryRecordSelection(false);
                    await SwitchPaymentsRecordSelection(false);
                    await SwitchPasswordSelection(true);
                    await SwitchAccountSettingsSelection(false);
                    await SwitchSignOutSelection(false);
                    break;
                case Section.AccountSettings:
                    await SwitchMessagesSelection(false);
                    await SwitchCallsSelection(false);
                    await SwitchAttachmentsSelection(false);
                    await SwitchCalendarSelection(false);
                    await SwitchPaymentsSelection(false);
                    await SwitchCommunicationsRecordSelection(false);
                    await SwitchCallingRecordSelection(false);
                    await SwitchCalendarRecordSelection(false);
                    await SwitchJournalRecordSelection(false);
                    await SwitchInfoLibraryRecordSelection(false);
                    await SwitchPaymentsRecordSelection(false);
                    await SwitchPasswordSelection(false);
                    await SwitchAccountSettingsSelection(true);
                    await SwitchSignOutSelection(false);
                    break;
                case Section.SignOut:
                    await SwitchMessagesSelection(false);
                    await SwitchCallsSelection(false);
                    await SwitchAttachmentsSelection(false);
                    await SwitchCalendarSelection(false);
                    await SwitchPaymentsSelection(false);
                    await SwitchCommunicationsRecordSelection(false);
                    await SwitchCallingRecordSelection(false);
                    await SwitchCalendarRecordSelection(false);
                    await SwitchJournalRecordSelection(false);
                    await SwitchInfoLibraryRecordSelection(false);
                    await SwitchPaymentsRecordSelection(false);
                    await SwitchPasswordSelection(false);
                    await SwitchAccountSettingsSelection(false);
                    await SwitchSignOutSelection(true);
                    UserRemark.RemovePasswordLocal();
                    ConnectionManager.InvalidateActiveConnection();
                    await RemoveTDData();
                    break;
            }
        }

        #endregion Commands

        #region Methods

        private async Task SwitchMessagesSelection(bool selected)
        {
            await Device.InvokeOnMainThreadAsync(() =>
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

        private async Task SwitchCallsSelection(bool selected)
        {
            await Device.InvokeOnMainThreadAsync(() =>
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

        private async Task SwitchAttachmentsSelection(bool selected)
        {
            await Device.InvokeOnMainThreadAsync(() =>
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

        private async Task SwitchCalendarSelection(bool selected)
        {
            await Device.InvokeOnMainThreadAsync(() =>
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

        private async Task SwitchPaymentsSelection(bool selected)
        {
            await Device.InvokeOnMainThreadAsync(() =>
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

        private async Task SwitchCommunicationsRecordSelection(bool selected)
        {
            await Device.InvokeOnMainThreadAsync(() =>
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

        private async Task SwitchCallingRecordSelection(bool selected)
        {
            await Device.InvokeOnMainThreadAsync(() =>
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

        private async Task SwitchCalendarRecordSelection(bool selected)
        {
            await Device.InvokeOnMainThreadAsync(() =>
            {
                if (selected)
                {
                    CalendarRecordLayout.BackgroundColor = Color.FromHex("#096767");
                    CalendarRecordLabel.TextColor = Color.White;
                }
                else
                {
                    CalendarRecordLayout.BackgroundColor = Color.White;
                    CalendarRecordLabel.TextColor = Color.FromHex("#6f6f6f");
                }
            });
        }

        private async Task SwitchJournalRecordSelection(bool selected)
        {
            await Device.InvokeOnMainThreadAsync(() =>
            {
                if (selected)
                {
                    JournalRecordLayout.BackgroundColor = Color.FromHex("#096767");
                    JournalRecordLabel.TextColor = Color.White;
                }
                else
                {
                    JournalRecordLayout.BackgroundColor = Color.White;
                    JournalRecordLabel.TextColor = Color.FromHex("#6f6f6f");
                }
            });
        }

        private async Task SwitchInfoLibraryRecordSelection(bool selected)
        {
            await Device.InvokeOnMainThreadAsync(() =>
            {
                if (selected)
                {
                    InfoLibraryRecordLayout.BackgroundColor = Color.FromHex("#096767");
                    InfoLibraryRecordLabel.TextColor = Color.White;
                }
                else
                {
                    InfoLibraryRecordLayout.BackgroundColor = Color.White;
                    InfoLibraryRecordLabel.TextColor = Color.FromHex("#6f6f6f");
                }
            });
        }

        private async Task SwitchPaymentsRecordSelection(bool selected)
        {
            await Device.InvokeOnMainThreadAsync(() =>
            {
                if (selected)
                {
                    PaymentsRecordLayout.BackgroundColor = Color.FromHex("#096767");
                    PaymentsRecordLabel.TextColor = Color.White;
                }
                else
                {
                    PaymentsRecordLayout.BackgroundColor = Color.White;
                    PaymentsRecordLabel.TextColor = Color.FromHex("#6f6f6f");
                }
            });
        }

        private async Task SwitchPasswordSelection(bool selected)
        {
            await Device.InvokeOnMainThreadAsync(() =>
            {
                if (selected)
                {
                    PasswordLayout.BackgroundColor = Color.FromHex("#096767");
                    PasswordLabel.TextColor = Color.White;
                    PasswordIcon.Source = "key_solid_white.png";
                }
                else
                {
                    PasswordLayout.BackgroundColor = Color.White;
                    PasswordLabel.TextColor = Color.FromHex("#6f6f6f");
                    PasswordIcon.Source = "key_solid_gray.png";
                }
            });
        }

        private async Task SwitchAccountSettingsSelection(bool selected)
        {
            await Device.InvokeOnMainThreadAsync(() =>
            {
                if (selected)
                {
                    AccountSettingsLayout.BackgroundColor = Color.FromHex("#096767");
                    AccountSettingsLabel.TextColor = Color.White;
                    AccountSettingsIcon.Source = "user_cog_solid_white.png";
                }
                else
                {
                    AccountSettingsLayout.BackgroundColor = Color.White;
                    AccountSettingsLabel.TextColor = Color.FromHex("#6f6f6f");
                    AccountSettingsIcon.Source = "user_cog_solid_gray_lg.png";
                }
            });
        }

        private async Task SwitchSignOutSelection(bool selected)
        {
            await Device.InvokeOnMainThreadAsync(() =>
            {
                if (selected)
                {
                    SignOutLayout.BackgroundColor = Color.FromHex("#096767");
                    SignOutLabel.TextColor = Color.White;
                    SignOutIcon.Source = "lock_alt_solid_white.png";
                }
                else
                {
                    SignOutLayout.BackgroundColor = Color.White;
                    SignOutLabel.TextColor = Color.FromHex("#6f6f6f");
                    SignOutIcon.Source = "lock_alt_solid_gray.png";
                }
            });
        }

        #endregion Methods
    }

}
