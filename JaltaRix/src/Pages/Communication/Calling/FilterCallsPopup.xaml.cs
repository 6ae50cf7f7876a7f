/*
 * Shows a popup that highlights the call filter currently set on the calling view model and, when
 * one of three filter options is tapped, stores that choice in NewFilter and closes itself.
 */
using System;
using JaltaRix.Controls.Pages;
using JaltaRix.ViewModels.VideoCalling;
using ALRITRA.Core.Models.Calling;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Communication.Calling
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterCallsPopup : BasePopupPage
    {
        /// <summary>
        /// Stays null until one of the tap handlers runs.
        /// </summary>
        public FilterCallsBy? NewFilter { get; set; }

        public FilterCallsPopup(CallingPageViewModel clvm)
        {
            InitializeComponent();
            // Only the button matching the current filter gets the highlight color; any other
            // value leaves all three buttons as the XAML defines them.
            switch (clvm.Filter)
            {
                case FilterCallsBy.Phone:
                    PhoneFilterButton.BackgroundColor = Color.FromHex("#68c4a4");
                    break;
                case FilterCallsBy.Video:
                    VideoFilterButton.BackgroundColor = Color.FromHex("#68c4a4");
                    break;
                case FilterCallsBy.Voicemails:
                    VoicemailsFilterButton.BackgroundColor = Color.FromHex("#68c4a4");
                    break;
            }
        }

        void PhoneCalls_Tapped(object sender, EventArgs e)
        {
            SetFilter(FilterCallsBy.Phone);
        }

        void VideoCalls_Tapped(object sender, EventArgs e)
        {
            SetFilter(FilterCallsBy.Video);
        }

        void Voicemails_Tapped(object sender, EventArgs e)
        {
            SetFilter(FilterCallsBy.Voicemails);
        }

        void SetFilter(FilterCallsBy filter)
        {
            NewFilter = filter;
            // PopAsync is not awaited, so this handler returns before the popup is gone.
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
        }
    }
}
