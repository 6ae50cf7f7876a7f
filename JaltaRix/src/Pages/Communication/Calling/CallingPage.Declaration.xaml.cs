using Rg.Plugins.Popup.Extensions;
using ALRITRA.Core.Models.Calling;
using JaltaRix.TPControls;
using JaltaRix.ViewModels.VideoCalling;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Communication.Calling
{
    public partial class CallingPage : ViewModelContentPage<CallingPageViewModel>
    {
    }
}
