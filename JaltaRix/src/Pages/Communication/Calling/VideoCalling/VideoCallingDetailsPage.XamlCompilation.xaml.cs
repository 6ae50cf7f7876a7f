using JaltaRix.TPControls;
using JaltaRix.ViewModels.Communication.VideoCalling;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Communication.Calling.VideoCalling
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoCallingDetailsPage : ViewModelContentPage<VideoCallingDetailsPageViewModel>
    {

    }
}
