using JaltaRix.Localizations;
using JaltaRix.Rebrand.Extensions;
using JaltaRix.Rebrand.Interfaces;
using JaltaRix.Rebrand.ViewModels;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Ui;
using ALRITRA.Core.Enums;
using ALRITRA.Core.Enums.Calling;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Communication.Calling
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VoicemailHistoryPage : BaseSubPage<CallingHistoryPageViewModel>
    {
    }
}
