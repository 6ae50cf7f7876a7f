/*
 * Code-behind for a page shown modally: each of three indicator tap handlers passes one
 * subscription level to SetIndicator (premium to P2, standard to P1, free to FREE), and the
 * header's back button removes the page from the modal stack.
 */
using System;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.Models.NavigationParameters.Account;
using JaltaRix.Rebrand.Pages.Parent.ManageChildren;
using JaltaRix.Rebrand.Services;
using JaltaRix.Rebrand.Utils;
using PanCardView.EventArgs;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Shared.Trackers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Account.PlanDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ComparePlansPage : BaseSubPage
    {        
        public ComparePlansPage()
        {
            // Builds the page from its XAML, which the XamlCompilation attribute has compiled
            // ahead of time.
            InitializeComponent();
        }

        private void PremiumIndicator_Tapped(object sender, EventArgs e)
        {
            SetIndicator(SubscriptionLevel.P2);
        }

        private void StandardIndicator_Tapped(object sender, EventArgs e)
        {
            SetIndicator(SubscriptionLevel.P1);
        }

        private void FreeIndicator_Tapped(object sender, EventArgs e)
        {
            SetIndicator(SubscriptionLevel.FREE);
        }

        #region TopNavBar Buttons

        private void PageHeader_BackButtonEvent(object sender, EventArgs e)
        {
            // The pop is handed to Animate as a lambda, and this void handler does not await it.
            Animate(() => Navigation.PopModalAsync());
        }

        #endregion
    }
}
