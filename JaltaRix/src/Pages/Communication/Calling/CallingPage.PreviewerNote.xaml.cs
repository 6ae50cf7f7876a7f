using JaltaRix.TPControls;
using JaltaRix.ViewModels.VideoCalling;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Communication.Calling
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    public partial class CallingPage : ViewModelContentPage<CallingPageViewModel>
    {
    }
}
