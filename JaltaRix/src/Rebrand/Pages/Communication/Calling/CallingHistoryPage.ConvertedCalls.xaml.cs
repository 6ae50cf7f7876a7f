/*
 * Takes one converted call-log entry, sets its missed flags and item values for the signed-in
 * user, and adds it to the view model's voicemail list or its general call list depending on call
 * type.
 */
using System;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Models;
using JaltaRix.Models.Calling;
using JaltaRix.Rebrand.ViewModels;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Services;
using ALRITRA.Core.Models.Calling;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static JaltaRix.Rebrand.Xaml.Components.FilterPill;

namespace JaltaRix.Rebrand.Pages.Communication.Calling
{
    public partial class CallingHistoryPage : BasePage<CallingHistoryPageViewModel>
    {
        private async Task AddConvertedCallAsync(CallingLogItem convertedCall)
        {
            try
            {
                convertedCall.SetMissedFlags(AppSettings.UserID);
                convertedCall.FillItemValues();

                // Voicemails go to their own list and are marked unseen for the current user
                // first; every other call type goes to the general list.
                if (convertedCall.CallType == CallType.Voicemail)
                {
                    convertedCall.SetVoicemailIsUnseen(AppSettings.UserID);
                    ViewModel.VoicemailListViewSource.Add(convertedCall);
                }
                else
                {
                    ViewModel.ListViewSource.Add(convertedCall);
                }
            }
            catch (Exception e)
            {
                // The exception is reported in the background and not rethrown, so the awaiting
                // caller never sees the failure.
                RaygunHelper.SendInBackground(e);
            }
        }
    }
}
