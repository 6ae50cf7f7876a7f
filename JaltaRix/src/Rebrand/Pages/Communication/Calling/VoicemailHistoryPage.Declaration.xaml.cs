using JaltaRix.Rebrand.ViewModels;
using JaltaRix.Rebrand.Xaml.Controls;
using ALRITRA.Core.Enums;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Communication.Calling
{
    public partial class VoicemailHistoryPage : BaseSubPage<CallingHistoryPageViewModel>
    {
    }
}
