/*
 * Asks the user to confirm deleting a named, dated event; only the apply button runs the supplied
 * callback, while back and close just dismiss the popup.
 */
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Calendar {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmDeletePopup : Xaml.Controls.BaseBCPopupPage {

        /// <summary>
        /// May be null; confirming then only closes the popup.
        /// </summary>
        private Func<Task> _callback;

        public ConfirmDeletePopup(string eventName, string eventDate, Func<Task> callback) {
            _callback = callback;

            InitializeComponent();

            ConfirmDeleteMessage.Text = "Are you sure you want to delete ";
            // Null values display as empty text.
            EventName.Text = eventName ?? "";
            EventDate.Text = eventDate ?? "";
        }

        async void PageHeader_BackButtonEvent(object sender, EventArgs e) {
            await ClosePopup();
        }

        async void PopupHeader_OnCloseTapped() {
            await ClosePopup();
        }

        async void ApplyButton_Clicked(object sender, System.EventArgs e) {
            // The returned task is not awaited, so closing begins while the callback may still
            // run.
            _callback?.Invoke();
            await ClosePopup();
        }
    }
}
