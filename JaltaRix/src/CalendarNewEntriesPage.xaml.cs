/*
 * Shows the local calendar days that have new entries and opens a day's page when one is tapped.
 * Each fetch takes the UTC timestamps returned by RestHelper.GetDaysWithNewEntriesAsync, converts
 * them to local time, reduces them to distinct dates and binds the result to NewEntriesListView.
 * The list is fetched again each time the page appears and on pull-to-refresh. A 403 response
 * leads to a sign-out prompt, and other failures lead to alerts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using RestSharp;
using PrideTor.SelmeVan;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using JaltaRix.Data;

namespace JaltaRix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarNewEntriesPage : ContentPage
    {
        /// <summary>
        /// Not used here except to be handed unchanged to each CalendarDayPage pushed from this
        /// page.
        /// </summary>
        IUpdateableCollectionPage<TPCalendarEntry> _parent;
        /// <summary>
        /// Replaced with a new collection on every fetch rather than changed in place, so
        /// ItemsSource has to be set again each time.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<DateTime> _days = new System.Collections.ObjectModel.ObservableCollection<DateTime>();

        public CalendarNewEntriesPage(IUpdateableCollectionPage<TPCalendarEntry> parent)
        {
            InitializeComponent();
            this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            _parent = parent;
        }

        protected async override void OnAppearing()
        {
            // Runs on every appearance, including when returning from a pushed day page, so the
            // list is rebuilt then too.
            await FetchNewEntriesAsync();
            base.OnAppearing();
        }

        async void NewEntriesListView_OnRefreshingAsync(object sender, System.EventArgs e)
        {
            try
            {
                await FetchNewEntriesAsync();
                // Ends the pull-to-refresh spinner. FetchNewEntriesAsync catches its own
                // exceptions, so this is still reached after a failed request.
                NewEntriesListView.EndRefresh();
            }
            catch (Exception err)
            {
                RaygunHelper.SendInBackground(err);
            }
        }

        async void NewEntriesListView_ItemSelectedAsync(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;

            try
            {
                var selectedDate = (DateTime)e.SelectedItem;

                // Clearing the selection lets the same day be tapped again. It also raises this
                // handler with a null item, which the check above ignores.
                NewEntriesListView.SelectedItem = null;

                //Go and display the day that's just been clicked on.
                await Navigation.PushAsync(new CalendarDayPage(_parent, selectedDate));
            }
            catch (Exception err)
            {
                RaygunHelper.SendInBackground(err);
            }
        }

        async System.Threading.Tasks.Task FetchNewEntriesAsync(bool bShowLoadingDialog = true)
        {
            IProgressDialog dlgLoading = null;

            try
            {
                try
                {
					// No caller passes false, so the loading dialog is always shown.
					if(bShowLoadingDialog)
						dlgLoading = UserDialogs.Instance.Loading("");
					
                    var response = await RestHelper.GetDaysWithNewEntriesAsync(AppSettings.AuthToken);
                    // Forbidden is checked first and ends in the sign-out prompt. Next comes a
                    // request that did not complete, then any other non-OK status. Each branch
                    // hides the dialog before showing its prompt.
                    if (response.StatusCode == System.Net.HttpStatusCode.Forbidden)
                    {
                        dlgLoading?.Hide();
                        AppCommonHelper.SignOutPrompt();
                        return;
                    }
                    else if (response.ResponseStatus != ResponseStatus.Completed)
                    {
                        dlgLoading?.Hide();
                        await AlertHelper.DisplayConnectionErrorAlert(this);
                        return;
                    }
                    else if (response.StatusCode != System.Net.HttpStatusCode.OK)
                    {
                        dlgLoading?.Hide();
                        await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to retrieve conversations. Please try again.", "OK");
                        return;
                    }
                    
                    dlgLoading?.Hide();

                    //Convert the dates into local timezone dates, and strip off the time to only assess the days.
                    var eventDays = new List<DateTime>();
                    // Converting before taking the date groups timestamps by local day. With a
                    // UTC+2 zone, 23:30 UTC becomes 01:30 on the next day, and 01:00 UTC on that
                    // next day becomes 03:00, so both collapse into one local date.
                    foreach (var day in response.Data.ToList())
                        eventDays.Add(TimeZoneInfo.ConvertTimeFromUtc(day, TimeZoneInfo.Local));

                    //Get distinct days.
                    eventDays = eventDays.Select(e => e.Date).Distinct().ToList();

                    //Add them to our binding.
                    _days = new System.Collections.ObjectModel.ObservableCollection<DateTime>(eventDays);

                    //Display the days.
                    NewEntriesListView.ItemsSource = _days;

                    //Show a helpful message if there are no items.
                    if (_days.Count == 0)
                    {
                        // With no days, the list is hidden and the empty message takes its place.
                        // The else branch reverses this when days come back.
                        EmptyMessage.IsVisible = true;
                        NewEntriesListView.IsVisible = false;
                    }
                    else
                    {
                        EmptyMessage.IsVisible = false;
                        NewEntriesListView.IsVisible = true;
                    }
                }
                catch (Exception err)
                {
                    RaygunHelper.SendInBackground(err);
                    dlgLoading?.Hide();
                    await DisplayAlert("Unexpected Error", "An unexpected error has occurred. Our support team has been notified.", "OK");
                }
            }
            finally
            {
                // Hides the dialog on every way out, including the early returns and the catch
                // above.
                dlgLoading?.Hide();
            }
        }
    }
}
