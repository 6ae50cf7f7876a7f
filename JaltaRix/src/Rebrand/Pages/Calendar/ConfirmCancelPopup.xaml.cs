/*
 * Shows a popup asking whether to cancel an event and runs a caller-supplied async action if the
 * user agrees. The constructor stores the action and fills the message, name and date labels. The
 * back and close handlers only close the popup, while the apply handler runs the action and then
 * closes.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Services;
using JaltaRix.Rebrand.Xaml.Controls;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Calendar
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmCancelPopup : BaseBCPopupPage
    {
        private Func<Task> _callback;

        public ConfirmCancelPopup(string eventName, string eventDate, Func<Task> callback)
		{
            _callback = callback;
			// Must run before the label assignments below, since it creates the named XAML
			// elements they write to.
			InitializeComponent();
            ConfirmDeleteMessage.Text = "Are you sure you want to cancel ";
            // A null name or date is shown as an empty label rather than failing.
            EventName.Text = eventName ?? "";
            EventDate.Text = eventDate ?? "";
		}

        private async void PageHeader_BackButtonEvent(object sender, EventArgs e)
        {
            await ClosePopup();
        }
        
        private async void PopupHeader_OnCloseTapped()
        {
            await ClosePopup();
        }

        private async void ApplyButton_Clicked(object sender, EventArgs e)
        {
            // The null-conditional call skips a null callback, so the popup still closes.
            _callback?.Invoke();
            await ClosePopup();
        }
    }
}
