using System.Runtime.CompilerServices;
using System.Timers;

using FFImageLoading.Forms;
using FFImageLoading.Transformations;

using Newtonsoft.Json;

using SkiaSharp;
using JaltaRix.Helpers;
using JaltaRix.TPControls;
using JaltaRix.ViewModels.Communication.Messaging;

using TimeZoneConverter;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Communication.Messaging
{
    public partial class MessagesPage : ViewModelContentPage<MessagesPageParams, MessagesPageViewModel>
    {
    }
}
