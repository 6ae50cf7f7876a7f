/*
 * Code-behind for a compiled XAML page that runs its binding context's reset command each time the
 * page appears, before the base page's appearing logic.
 */
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.ViewModels;
using FFImageLoading;
using JaltaRix.Models.Calling;
using ALRITRA.Core.Mobile;
using JaltaRix.Rebrand.Enum;
using JaltaRix.Rebrand.Services;
using Rg.Plugins.Popup.Extensions;
using JaltaRix.Rebrand.Views.Messaging.CreateMessage;
using JaltaRix.Rebrand.Views.Popups;
using Essentials = Xamarin.Essentials;
using JaltaRix.Services.Popup;
using JaltaRix.Models.Messaging.CreateMessage;
using Acr.UserDialogs;

namespace JaltaRix.Rebrand.Pages.Communication.Calling
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CallingHistoryPage : BasePage<CallingHistoryPageViewModel>
    {
        public CallingHistoryPage()
        {
            // Builds the page's elements from its compiled XAML markup.
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // Runs ahead of base.OnAppearing, so the reset finishes before the base page's
            // appearing code.
            BindingContext.ResetObjectsCommand.Execute(null);
            base.OnAppearing();
        }
    }
}
