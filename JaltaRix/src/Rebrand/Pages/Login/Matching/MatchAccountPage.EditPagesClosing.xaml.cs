/*
 * Handlers for when the name, co-parent and child edit pages disappear: if the closing page
 * reports a change, the match page calls OnAppearing again to refresh itself.
 */
using JaltaRix.Rebrand.Pages.Account.GeneralInfo;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Interfaces;
using System;

namespace JaltaRix.Rebrand.Pages.Login.Matching
{
    public partial class MatchAccountPage : BasePage, IMatchInterruptPage
    {
        async void OnUserInfoStateDisappearing(object sender, EventArgs e)
        {
            // The sender must be an EditNamePage, because the as-cast gives null for any other
            // type and reading NameUpdated would then throw.
            if ((sender as EditNamePage).NameUpdated)
            {
                OnAppearing();
            }
        }

        async void OnCoparentInfoDisappearing(object sender, EventArgs e)
        {
            if ((sender as CoparentInfoPage).InfoUpdated)
            {
                OnAppearing();
            }
        }

        async void OnChildInfoDisappearing(object sender, EventArgs e)
        {
            if ((sender as ChildInfoPage).InfoUpdated)
            {
                OnAppearing();
            }
        }
    }
}
