using JaltaRix.Common;
using JaltaRix.Common.Features;
using JaltaRix.CoreBusinessMobile.Enumerations;
using JaltaRix.CoreBusinessMobile.Helpers;
using JaltaRix.CoreBusinessMobile.Models.Calling;
using JaltaRix.CoreBusinessMobile.Repositories.Rest.Communication;
using JaltaRix.Extensions;
using JaltaRix.Extensions.DependencyInjection;
using JaltaRix.Pages.Subscriptions;
using JaltaRix.Resources;
using JaltaRix.Services.Communication.Calling;
using JaltaRix.TPControls;
using JaltaRix.UserInteraction;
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
