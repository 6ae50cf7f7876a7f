using System;
using JaltaRix.Data;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.Pages.IntroPopups;
using JaltaRix.Rebrand.ViewModels.Features.Calendar;
using JaltaRix.Rebrand.Xaml.Controls;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Calendar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarNavigationPage : BasePage<CalendarNavigationPageViewModel>
    {
        private async void PageHeader_InfoIconEvent(object sender, EventArgs e)
        {
            try
            {
                await ShowPopupPageAsync(new CalendarInfoPopup());
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        // New event (the header's add icon and the empty view's button); the list reloads after a create.
        private async void PageHeader_ActionIcon1Event(object sender, EventArgs e)
        {
            try
            {
                await PushSubPageAsync(new CreateOrEditEventPage(ResetViewModelData));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        // The header's bell icon.
        private async void PageHeader_ActionIcon2Event(object sender, EventArgs e)
        {
            try
            {
                await ShowPopupPageAsync(new NotificationsPopup());
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void CalendarNavigationBar_OnNavigateBackwards(object sender, EventArgs e)
        {
            ViewModel.NavigateBackwards();
            ResetViewModelData();
        }

        private void CalendarNavigationBar_OnNavigateForwards(object sender, EventArgs e)
        {
            ViewModel.NavigateForwards();
            ResetViewModelData();
        }

        private async void NavigationBar_OnChangeViewTapped(object sender, EventArgs e)
        {
            try
            {
                var modes = Enum.GetNames(typeof(CalendarNavigationMode));
                var choice = await DisplayActionSheet(null, "Cancel", null, modes);

                if (Enum.TryParse(choice, out CalendarNavigationMode mode))
                {
                    ViewModel.NavigationMode = mode;
                    ViewModel.UpdateNavigation();
                    ResetViewModelData();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        // The popup sends "NavigateToDateTime" with the date picked there.
        private async void NavigationBar_OnOpenNavigationTapped(object sender, EventArgs e)
        {
            try
            {
                await ShowPopupPageAsync(new NavigationPopup(ViewModel.NavigationCurrentDateTime));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void RefreshView_Refreshing(object sender, EventArgs e)
        {
            ResetViewModelData();
        }

        private async void EventCollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (e.CurrentSelection.Count == 0)
                    return;

                var calendarEvent = e.CurrentSelection[0] as CalendarEventViewModel;

                // Clearing the selection lets the same event be tapped again.
                EventCollectionView.SelectedItem = null;

                await PushSubPageAsync(new EventDetailsPage(calendarEvent, ResetViewModelData));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void JumpToToday_Async(object sender, EventArgs e)
        {
            ViewModel.NavigationCurrentDateTime = DateTime.Now;
            ViewModel.UpdateNavigation();
            ResetViewModelData();
        }

        private void FeatureWelcomeView_OnGetStartedClicked()
        {
            AppSettings.HasViewedCalendarWelcome = true;
            PageHeader.InfoIconIsVisible = true;
            SetPageState(PageState.Loading, true);
            GetDataFromAPI();
        }
    }
}
