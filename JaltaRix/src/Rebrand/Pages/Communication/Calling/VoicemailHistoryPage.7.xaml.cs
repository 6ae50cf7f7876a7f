/*
 * Voicemail history page that shows a selected calling-history item's overlay on the main thread,
 * and resets the selection source when the page disappears.
 */
using System;

using PanCardView.Extensions;

using Rg.Plugins.Popup.Extensions;

using JaltaRix.Rebrand.Controls;
using JaltaRix.Rebrand.Screens;
using JaltaRix.Rebrand.Xaml.Controls;

using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;

using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Communication.Calling
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VoicemailHistoryPage : BaseSubPage<ViewModels.CallingHistoryPageViewModel>
    {
        public VoicemailHistoryPage()
        {
            this.CustomNavigation = new CustomNavigationController("Voicemail History");
            // Marshalling to the main thread keeps the overlay's UI work on the UI thread,
            // whichever thread raises the selection.
            this.ViewModel.ItemSelected.Subscribe(x => Device.InvokeOnMainThreadAsync(x.ShowOverlay));
            InitializeComponent();
        }

        protected override void OnDisappearing()
        {
            // Selection state is reset before the base disappearing logic runs.
            this.ViewModel.ItemSelected.Reset();
            base.OnDisappearing();
        }
    }
}
