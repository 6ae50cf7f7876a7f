/*
 * Error popover whose contact-support handler awaits closing the popover and then pushes a new
 * ContactUsPage as a sub-page.
 */
using System;

using JaltaRix.Rebrand.Pages.Navigation;
using JaltaRix.Rebrand.Xaml.Controls;

namespace JaltaRix.Rebrand.Xaml.Components.GenericErrorPopover
{
    public partial class GenericErrorPopover : BaseBCPopupPage
    {
        public GenericErrorPopover()
        {
            InitializeComponent();
        }

        private async void Close()
        {
            await ClosePopup();
        }

        private async void ContactSupportButton_Clicked(object sender, EventArgs e)
        {
            await ClosePopup();
            // Runs only after the awaited ClosePopup task completes, so the page push never starts
            // before the close call finishes.
            await PushSubPageAsync(new ContactUsPage(), false);
        }
    }
}
