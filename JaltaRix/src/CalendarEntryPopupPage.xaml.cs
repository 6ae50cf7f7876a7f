/*
 * Shows one calendar entry in a popup, with its subject, notes and times, and gives the entry's
 * owner edit and delete actions. The constructor stores the parent page, the entry and the viewer
 * name before building the controls. PageSetup must run after InitializeComponent because it
 * writes to the named controls. Edit opens an editing page and then closes all popups. Delete asks
 * for confirmation, deletes on the server, records the entry in the parent's DeletedItems and
 * closes all popups. Exceptions from either action are sent to Raygun rather than shown.
 */
using System;
using System.Globalization;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using PrideTor.SelmeVan;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using JaltaRix.Data;

namespace JaltaRix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarEntryPopupPage : PopupPage
    {
        private IUpdateableCollectionPage<TPCalendarEntry> _parent;
        private TPCalendarEntry _entry;
        private string _viewerName;

        public CalendarEntryPopupPage(IUpdateableCollectionPage<TPCalendarEntry> parent, TPCalendarEntry entry, string viewerName)
        {
            _parent = parent;
            _entry = entry;
            _viewerName = viewerName;

            InitializeComponent();

            PageSetup();
        }

        private void PageSetup()
        {
            // Joins the culture's short date pattern with a 12-hour time, so en-US gives
            // "M/d/yyyy, h:mm tt".
            string longFormat = $"{System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern}, h:mm tt";
            lblSubject.Text = _entry.Subject;
            lblNotes.Text = _entry.Notes;
            lblStartTime.Text = _entry.DisplayStartTime.ToString(longFormat);
            lblEndTime.Text = _entry.DisplayEndTime.ToString(longFormat);

            // Gray is the default, and only the owner's entries switch to teal below.
            boxLeft.Color = Color.LightGray;
            boxDivider.Color = Color.LightGray;

            // Only the owner gets visible, enabled edit and delete buttons; for anyone else this
            // code leaves them as the XAML set them.
            if (_entry.OwnerID == AppSettings.UserID)
            {
                btnDelete.IsVisible = true;
                btnDelete.IsEnabled = true;
                btnEdit.IsVisible = true;
                btnEdit.IsEnabled = true;

                boxLeft.Color = Color.FromHex("#00b3b3");
                boxDivider.Color = Color.FromHex("#00b3b3");

                // The viewed line needs a saved entry with a LastViewed value, and its fixed
                // "M/d/y" format ignores the culture.
                if (!_entry.IsNew && _entry.LastViewed != null)
                {
                    string viewed = _entry.LastViewed.Value.ToString("M/d/y, h:mm tt");
                    lblLastViewed.IsVisible = true;
                    lblLastViewed.Text = "Viewed by " + _viewerName + " on " + viewed;
                }
            }

            // Unlike the viewed line, this shows for every viewer.
            if (_entry.LastEdited != null)
            {
                string edited = _entry.LastEdited.Value.ToString("M/d/y, h:mm tt");
                lblLastEdited.IsVisible = true;
                lblLastEdited.Text = "Last edited on " + edited;
            }
        }

        private async void btnEdit_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                await Navigation.PushModalAsync(NavigationPageHelper.Create(new EditCalendarEntryPage(_parent, _entry)));
                // Popups close only after the push succeeds, so a failed push leaves this popup
                // open.
                await PopupNavigation.Instance.PopAllAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void btnDelete_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                string confirm = "Are you sure you want to delete this event?";
                var result = await Acr.UserDialogs.UserDialogs.Instance.ConfirmAsync(confirm, okText: "Delete");
                if (!result)
                {
                    // Cancelling changes nothing.
                    return;
                }

                await RestHelper.DeleteCalendarEventAsync(AppSettings.AuthToken, _entry.ItemID);
                // The entry is recorded as deleted only after the server call returns, so a failed
                // call records nothing.
                _parent.DeletedItems.Add(_entry);
                await PopupNavigation.Instance.PopAllAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
