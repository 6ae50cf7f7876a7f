/*
 * Shows a popup where the user picks a call-history filter with two radio buttons, and keeps the
 * choice in NewFilter for the caller to read after the popup closes. The constructor pre-checks
 * the radio that matches the view model's current filter. Checking a radio records its filter. The
 * apply and close buttons only close the popup, while reset switches the filter to All before
 * closing.
 */
using System;
using Rg.Plugins.Popup;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using JaltaRix.Rebrand.ViewModels;
using JaltaRix.Rebrand.Xaml.Controls;
using ALRITRA.Core.Models.Calling;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Communication.Calling
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterCallHistoryPopup : BaseBCPopupPage
    {
        /// <summary>
        /// Stays null until a radio is checked or Reset runs, so null means no change was chosen.
        /// </summary>
        public FilterCallsBy? NewFilter { get; set; }
        public FilterCallHistoryPopup(CallingHistoryPageViewModel viewModel)
        {
            this.InitializeComponent();
            // Any other filter value, such as All, leaves both radios unchecked.
            switch (viewModel.Filter)
            {
                case FilterCallsBy.PhoneCalls:
                    this.radioPhoneCalls.IsChecked = true;
                    break;
                case FilterCallsBy.VideoCalls:
                    this.radioVideoCalls.IsChecked = true;
                    break;
            }
        }

        private void PhoneCallsRadioButton_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // Unchecking also raises this event with a false value, and that event is ignored, so
            // only the newly selected button sets the filter.
            if (e.Value)
                this.SetFilter(FilterCallsBy.PhoneCalls);
        }

        private void VideoCallsRadioButton_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (e.Value)
                this.SetFilter(FilterCallsBy.VideoCalls);
        }

        private void SetFilter(FilterCallsBy filter)
        {
            this.NewFilter = filter;
        }

        private void ApplyFilter(object sender, EventArgs e)
        {
            this.Close();
        }

        private async void Close()
        {
            await this.ClosePopup();
        }

        private void Reset()
        {
            this.radioPhoneCalls.IsChecked = false;
            this.radioVideoCalls.IsChecked = false;
            // Unchecking sets no filter, so All has to be assigned explicitly here.
            this.NewFilter = FilterCallsBy.All;
        }

        void ResetButton_Clicked(System.Object sender, System.EventArgs e)
        {
            this.Reset();
            this.Close();
        }

        void Close_clicked(System.Object sender, System.EventArgs e)
        {
            this.Close();
        }

    }
}
