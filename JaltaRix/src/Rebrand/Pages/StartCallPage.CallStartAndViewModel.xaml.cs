/*
 * Turns a caller's call type, permission flags and minutes balance into warning flags, a minutes
 * label and a place-call flag, all computed together by ProcessApiData. The caller sets the view
 * model's properties first and then calls ProcessApiData. The page's SubscribeForCallStart reports
 * true on success, or reports the exception and gives false.
 */
using System;
using System.Threading.Tasks;
using JaltaRix.Rebrand.ViewModels;
using ALRITRA.Core.Models.Calling;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Pages
{
    public partial class StartCallPage
    {
        private async Task<bool> SubscribeForCallStart()
        {
            try
            {
                return true;
            }
            catch (Exception ex)
            {
                // The exception is sent for reporting and converted into a false result, so the
                // caller gets a bool instead of a thrown error.
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }
    }

    public class StartCallPageViewModel : BasePageViewModel
    {
        public CallType CallType { get; set; }

        public int? ThreadID { get; set; }

        public UserMobilePhoneInfo UserMobilePhoneInfo { get; set; }

        public int UserMinutesBalance { get; set; }

        public string CoparentName { get; set; }

        public bool CoparentAllowsPhoneCalls { get; set; }

        public bool CoparentAllowsVideoCalls { get; set; }

        public bool ShowNoMinutesWarning { get; set; }

        public bool ShowUserDisabledWarning { get; set; }

        public bool ShowCoparentDisabledWarning { get; set; }

        public bool CanPlaceCall { get; set; }

        public string DisplayMinutesDescription { get; set; }

        public StartCallPageViewModel() { }

        /// <summary>
        /// UserMobilePhoneInfo must be non-null for phone and video calls. For any other CallType,
        /// both disabled-warning flags keep their earlier values.
        /// </summary>
        public void ProcessApiData()
        {
            if (CallType == CallType.PhoneCall)
            {
                ShowCoparentDisabledWarning = !CoparentAllowsPhoneCalls;

                // A missing setting (null) counts as disabled, so the warning shows.
                ShowUserDisabledWarning = UserMobilePhoneInfo.AllowCallsFromMatchedUser.HasValue ?
                    !UserMobilePhoneInfo.AllowCallsFromMatchedUser.Value : true;
            }
            else if (CallType == CallType.VideoCall)
            {
                ShowCoparentDisabledWarning = !CoparentAllowsVideoCalls;

                ShowUserDisabledWarning = UserMobilePhoneInfo.AllowsVideoCalls.HasValue ?
                    !UserMobilePhoneInfo.AllowsVideoCalls.Value : true;
            }

            ShowNoMinutesWarning = UserMinutesBalance <= 0;

            // For example, a balance of 1 gives "1 minute", while 0 gives "0 minutes".
            if (UserMinutesBalance == 1)
            {
                DisplayMinutesDescription = $"{UserMinutesBalance} minute";
            }
            else
            {
                DisplayMinutesDescription = $"{UserMinutesBalance} minutes";
            }

            // For example, a balance of 5 with both sides allowing the call type gives true; a
            // balance of 0 gives false.
            CanPlaceCall = UserMinutesBalance > 0 &&
                !ShowCoparentDisabledWarning &&
                !ShowUserDisabledWarning;
        }
    }
}
