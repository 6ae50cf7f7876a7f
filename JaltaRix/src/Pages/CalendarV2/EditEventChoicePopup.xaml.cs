/*
 * Offers two edit choices: each choice button sends a parameterless MessagingCenter message
 * ("EditSeries" or "EditOccurrence") from Application.Current and then closes all open popups,
 * while the close button only closes them.
 */
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.CalendarV2
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditEventChoicePopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public EditEventChoicePopup()
        {
            InitializeComponent();
        }

        void CloseButton_Clicked(System.Object sender, System.EventArgs e)
        {
            // Pops the whole popup stack without awaiting, so the handler returns before the
            // popups finish closing.
            PopupNavigation.Instance.PopAllAsync();
        }

        void EditEventButton_Clicked(System.Object sender, System.EventArgs e)
        {
            // Subscribers receive this only if they register for an Application sender and this
            // exact message string.
            MessagingCenter.Send(Application.Current, "EditSeries");
            PopupNavigation.Instance.PopAllAsync();
        }

        void EditOccurrenceButton_Clicked(System.Object sender, System.EventArgs e)
        {
            MessagingCenter.Send(Application.Current, "EditOccurrence");
            PopupNavigation.Instance.PopAllAsync();
        }
    }
}
