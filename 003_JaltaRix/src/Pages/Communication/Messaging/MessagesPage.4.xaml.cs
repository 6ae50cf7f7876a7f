using System.Runtime.CompilerServices;
using System.Timers;

using FFImageLoading.Forms;
using FFImageLoading.Transformations;

using Newtonsoft.Json;

using SkiaSharp;
using SkiaSharp.Extended.Svg;
using JaltaRix.Extensions;
using JaltaRix.Helpers;
using JaltaRix.Interactors;
using JaltaRix.Pages.Teacher;
using JaltaRix.TPControls;
using JaltaRix.TPNavPages;
using JaltaRix.ViewModels.Communication.Messaging;
using JaltaRix.ViewModels.StickerStore;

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
