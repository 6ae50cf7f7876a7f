using Acr.UserDialogs;
using AutoMapper;
using Microsoft.Extensions.Options;
using JaltaRix.Communication;
using JaltaRix.Controls;
using JaltaRix.TPControls;
using JaltaRix.ViewModels.Communication.Messaging;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Communication.Messaging
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessagesPage : ViewModelContentPage<MessagesPageParams, MessagesPageViewModel>
    {
    }
}
