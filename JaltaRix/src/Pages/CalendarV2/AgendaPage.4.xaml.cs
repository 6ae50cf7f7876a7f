/*
 * Code-behind for the agenda page. It binds its controls to view model properties and rebinds the
 * agenda list each time the page appears. It also reacts to calendar notifications about new or
 * deleted appointments. `ViewModel.Agenda` is a collection of groups. Each group enumerates items
 * with an `ItemID` and carries a `TimeSpan` `Title`. New-item notifications trigger a fetch or a
 * refresh through the view model's commands. Delete notifications remove the matching items from
 * their groups in place.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using JaltaRix.Core.Extensions;
using JaltaRix.Models.Calendar;
using ALRITRA.Core.Models.Calendar;
using JaltaRix.TPControls;
using JaltaRix.ViewModels.Calendar;
using ALRITRA.Core.Enums;
using ALRITRA.Core.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.CalendarV2
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgendaPage : ViewModelContentPage<AgendaPageViewModel>
    {
        #region Private Properties

        private bool _isEventsDisplayed;
        #endregion

        #region Constructor

        public AgendaPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Clearing `ItemsSource` before rebinding makes the CollectionView read the Agenda
            // collection afresh each time the page appears, instead of keeping what it rendered on
            // an earlier visit.
            this.AgendaCollection.ItemsSource = null;
            this.AgendaCollection.SetBinding(CollectionView.ItemsSourceProperty, nameof(ViewModel.Agenda), BindingMode.OneWay);
        }

        #endregion

        #region Private Methods

        private bool IsEventInGroup(AgendaAppointment appointment, TimeSpan groupName)
        {
            // Builds an "HH:MM:00" key from the start time, ignoring seconds. For example, a start
            // of 9:05:30 gives "09:05:00", which equals `new TimeSpan(9, 5, 0).ToString()`, so it
            // matches the 09:05 group.
            string appGroupName = $"{appointment.StartTime.Hours:00}:{appointment.StartTime.Minutes:00}:00";

            return appGroupName == groupName.ToString();
        }

        /// <summary>
        /// Get the index of an existing group to check if it is already existing
        /// </summary>
        /// <param name="groupName"></param> this value come from e. your group title
        /// <returns></returns>
        private int GetGroup(TimeSpan groupName)
        {
            // Finds the first group whose `Title` equals the requested time.
            var group = ViewModel.Agenda.Where(x => x.Title == groupName).FirstOrDefault();

            // When no group matches, it returns `Agenda.Count`, the position a newly appended
            // group would take. With three groups and no match, the result is 3.
            return group != null ? ViewModel.Agenda.IndexOf(group) : ViewModel.Agenda.Count;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Wires every control to its view model property. Most bindings are one-way, so the view
        /// only reflects view model state.
        /// </summary>
        protected override void BindData()
        {
            AgendaCollection.SetBinding(CollectionView.ItemsSourceProperty, nameof(ViewModel.Agenda), BindingMode.OneWay);
            ViewRefresher.SetBinding(RefreshView.IsRefreshingProperty, nameof(ViewModel.IsRefreshingAgenda), BindingMode.OneWay);
            AgendaMonthLabel.SetBinding(Label.TextProperty, nameof(ViewModel.CurrentMonthDisplay), BindingMode.OneWay);
            AgendaMonthLabel.SetBinding(Label.FontFamilyProperty, nameof(ViewModel.CurrentMonthDisplayFont), BindingMode.OneWay);
            LoadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(ViewModel.IsPageLoading), BindingMode.OneWay);
            ViewRefresher.SetBinding(RefreshView.IsRefreshingProperty, nameof(ViewModel.IsRefreshingAgenda), BindingMode.OneWay);
            AgendaCollection.SetBinding(CollectionView.IsVisibleProperty, nameof(ViewModel.HasAgenda), BindingMode.OneWay);
            EmptyView.SetBinding(StackLayout.IsVisibleProperty, nameof(ViewModel.HasNoAgenda), BindingMode.OneWay);
            AgendaCollection.SetBinding(CollectionView.IsGroupingEnabledProperty, nameof(ViewModel.IsGroupingEnabled), BindingMode.OneWay);
            NotificationButton.SetBinding(Image.SourceProperty, nameof(ViewModel.NotificationButtonIcon), BindingMode.OneWay);
            EmptyMessage.SetBinding(StackLayout.IsVisibleProperty, nameof(ViewModel.IsAgendaEmpty), BindingMode.OneWay);
            EmptyMessageTitleLabel.SetBinding(Label.TextProperty, nameof(ViewModel.EmptyMessageTitle), BindingMode.OneWay);
            EmptyMessageDescriptionLabel.SetBinding(Label.TextProperty, nameof(ViewModel.EmptyMessageDescription), BindingMode.OneWay);

            // Two-way, so the converter translates between the boolean flag and the
            // CollectionView's `SelectionMode` in both directions.
            AgendaCollection.SetBinding(CollectionView.SelectionModeProperty, nameof(ViewModel.IsEventSelectionEnabled)
                                        , converter: new BoolToSelectionModeConverter(), mode: BindingMode.TwoWay);

            AgendaCollection.SetBinding(CollectionView.SelectedItemsProperty, nameof(ViewModel.SelectedEvents), BindingMode.OneWay);
        }

        #endregion

        public async Task OnAgendaAppointmentReceived(AgendaAppointment agendaAppointment)
        {
        }

       
        public async Task OnNewAgendaAppointmentReceived(NewCalendarNotificationParam param)
        {
            // Looks through every group for an item with the notified `ItemID`. `pair` is the
            // containing group, or null if no group holds it.
            var pair = ViewModel.Agenda.FirstOrDefault(x => x.Any(p => p.ItemID == param.ItemID));
            if (pair == default)
            {
                // A missing item causes a fetch only when its date equals the month currently
                // shown. Notifications dated for another month return without any change.
                if (param.ItemDate == ViewModel.CurrentCalendarMonth)
                {
                    Debug.WriteLine($"Item #{param.ItemID} for {param.ItemDate} NOT found in {ViewModel.Agenda.SelectMany(x => x).Count()} agenda items.");
                    await ViewModel.FetchAgendaCommand.ExecuteAsync(null);
                }
                return;
            }

            Debug.WriteLine($"Itemm #{param.ItemID} already exists in agenda!");
            // An item that is already present triggers a full agenda refresh rather than an
            // in-place update of that one item.
            await ViewModel.RefreshAgendaCommand.ExecuteAsync();
        }

        public async Task OnAgendaAppointmentDeleteReceived(NewCalendarNotificationParam param)
        {
            // Materialising the matching groups with `ToList` before the loop means removing items
            // from groups does not change the sequence being enumerated.
            var pairs = ViewModel.Agenda
                .Where(x => x.Any(p => p.ItemID == param.ItemID))
                .ToList();

            Debug.WriteLine($"{pairs.Count} items to delete in agenda and calendar");

            if (pairs.Count == 0)
                return;

            Debug.WriteLine($"Total items in calendar: {ViewModel.Agenda.Count}");

            bool result = false;

            foreach (var pair in pairs)
                result = pair.Remove(pair.FirstOrDefault(v => v.ItemID == param.ItemID));

            Debug.WriteLine($"Is removed: {result}");
        }
    }
}
