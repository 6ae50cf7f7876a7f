/*
 * Offers a plan upgrade as a popup. The upgrade button records a tracking event, closes the popup
 * and then opens the plan comparison page with the user's current subscription info. The close
 * handler only dismisses the popup.
 */
using Rg.Plugins.Popup.Pages;
using System;
using System.Runtime.CompilerServices;
using JaltaRix.Data;
using JaltaRix.Rebrand.Pages.Account.PlanDetails;
using JaltaRix.Rebrand.Xaml.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Communication.Calling
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpgradePlanPopup : BaseBCPopupPage
    {
        public UpgradePlanPopup()
        {
            InitializeComponent();
        }
        
        async void btnUpgradePlan_Clicked(System.Object sender, System.EventArgs e)
        {
            _eventTrackingService.TrackCallingCtaUpgrade();
            // The popup is awaited closed before the plan page is pushed, so the two steps run in
            // sequence.
            await ClosePopup();
            await PushSubPageAsync(new ComparePlansPage(UserData.UserSubscriptionInfo, true));
        }

        async void Close_clicked()
        {
            await ClosePopup();
        }
    }
}
