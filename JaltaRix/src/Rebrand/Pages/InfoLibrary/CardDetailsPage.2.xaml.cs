/*
 * Extends the card details page's appearing step: it starts a background check on the user's
 * co-parent name data, then refreshes the card details, and reports any exception instead of
 * letting it escape.
 */
using System;
using System.Threading;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Services;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Pages.InfoLibrary
{
    public partial class CardDetailsPage : BaseSubPage
    {
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // The default token can never be cancelled, and the call is not awaited, so the
                // refresh below may run before this check finishes.
                BackgroundTaskHelper.Run(() => _userDataManager.CoparentNameInfoEmptyCheck(), default(CancellationToken));
                RefreshCardDetails();
            }
            catch (Exception ex)
            {
                // Exceptions are caught and reported here because an async void method has no
                // caller that could observe them.
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
