/*
 * Binds three labels' text and one view's visibility to properties of a calling log item, so a
 * calling history entry shows the caller name, call status, date and whether a message thread
 * exists.
 */
using JaltaRix.Rebrand.Helpers;
using JaltaRix.Rebrand.Helpers.Extensions;
using JaltaRix.Rebrand.Models.AuthenticationStore;
using JaltaRix.Rebrand.Pages.Communication.Chat;
using JaltaRix.Rebrand.ViewModels;

using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ALRITRA.Core.Mobile.Helpers;
using ALRITRA.Core.Mobile.Models;
using ALRITRA.Core.Mobile.WebServices.Responses.Accounts;

using JaltaRix.Rebrand.ContentViews.Common;
using JaltaRix.Rebrand.Models.NavigationData.Chat;
using static JaltaRix.Rebrand.Xaml.Controls.Avatar;

namespace JaltaRix.Rebrand.Pages.Communication.Calling
{
    public partial class CallingHistoryPage
    {
        /// <summary>
        /// The bindings resolve against each view's BindingContext, which this method does not set.
        /// The views show these values only once a calling log item becomes their context.
        /// </summary>
        static void BindCallingLogItem(Label callerNameLabel, Label callStatusLabel, View messageThreadView, Label displayDateLabel)
        {
            // nameof ties each binding path to the property name, so renaming the property also
            // changes the path.
            callerNameLabel.SetBinding(Label.TextProperty, nameof(JaltaRix.Models.Calling.CallingLogItem.CallerName));
            callStatusLabel.SetBinding(Label.TextProperty, nameof(JaltaRix.Models.Calling.CallingLogItem.CallStatus));
            // A false HasMessageThread hides the whole view, and the hidden view takes no layout
            // space.
            messageThreadView.SetBinding(VisualElement.IsVisibleProperty, nameof(JaltaRix.Models.Calling.CallingLogItem.HasMessageThread));
            displayDateLabel.SetBinding(Label.TextProperty, nameof(JaltaRix.Models.Calling.CallingLogItem.DisplayDate));
        }
    }
}
