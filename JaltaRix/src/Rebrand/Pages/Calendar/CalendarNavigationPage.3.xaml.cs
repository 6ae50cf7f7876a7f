/*
 * Code-behind for a calendar page that sets up a month carousel, connects scroll and selection
 * callbacks to the view model, and rebuilds its per-date event data each time the page appears.
 * OnAppearing clears the cached panel and event dictionaries, gives the view model a WhenAppears
 * callback that reloads events and scrolls to today, and installs a template selector that styles
 * the month cells. Handlers are attached once, guarded by isInitialized, and detached through the
 * view model's WhenDisappears callback, which resets that flag so the next appearance attaches
 * them again. Dispose releases the cancellation token source and the carousel, while the finalizer
 * only marks the page disposed.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Rg.Plugins.Popup.Contracts;
using JaltaRix.Rebrand.ViewModels.Features.Calendar;
using JaltaRix.Rebrand.Xaml.Controls;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using static JaltaRix.Rebrand.ApplicationStyleConstants;

#nullable enable
namespace JaltaRix.Rebrand.Pages.Calendar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarNavigationPage : BasePage<CalendarNavigationPageViewModel>
    {
        // For performance and reusability, we only have one set of UI controls
        // (`AbsoluteLayout` panels) for each day and event, shared across the
        // entire calendar.
        //
        // `allDayEventLayoutsByDate` and `otherEventLayoutsByEvent` keep track
        // of which data items are being displayed by which panels.
        readonly Dictionary<DateTime, AbsoluteLayout?> allDayEventLayoutsByDate =
            new Dictionary<DateTime, AbsoluteLayout?>();

        // Data to display in the calendar today widget
        readonly Dictionary<DateTime, List<CalendarEventViewModel>> eventsByDate =
            new Dictionary<DateTime, List<CalendarEventViewModel>>();

        /// <summary>
        /// Cleared along with the date-keyed maps on every appearance.
        /// </summary>
        readonly Dictionary<CalendarEventViewModel, AbsoluteLayout?> otherEventLayoutsByEvent =
            new Dictionary<CalendarEventViewModel, AbsoluteLayout?>();

        /// <summary>
        /// Created in the constructor. Dispose(true) disposes it and sets it to null, so any later
        /// use must check for null.
        /// </summary>
        CancellationTokenSource? navigationCancellationTokenSource;
        /// <summary>
        /// Set to true when the WhenAppears callback starts reloading events.
        /// </summary>
        bool isBusy;
        /// <summary>
        /// Guards the one-time handler wiring in OnAppearing. The WhenDisappears callback sets it
        /// back to false.
        /// </summary>
        bool isInitialized;
        /// <summary>
        /// Makes Dispose(bool) run its body at most once.
        /// </summary>
        bool isDisposed;

        public CalendarNavigationPage()
        {
            navigationCancellationTokenSource = new CancellationTokenSource();

            // Must run before the ScrollTo call below, because it creates the named carousel view.
            InitializeComponent();

            // Set the initially-visible panel (current month)
            CalendarMonthCarouselView.ScrollTo(1, animate: false);
        }

        #nullable disable warnings
        /// <summary>
        /// Passes false, so the finalizer path leaves managed members untouched.
        /// </summary>
        ~CalendarNavigationPage() => Dispose(false);

        public void Dispose()
        {
            // Keeps the finalizer from calling Dispose(false) again after this explicit cleanup.
            GC.SuppressFinalize(this);

            Dispose(true);
        }

        void Dispose(bool isDisposing)
        {
            if (isDisposed)
            {
                return;
            }

            if (isDisposing)
            {
                // Managed members are released only on the explicit path, because during
                // finalization they may already have been finalized.
                navigationCancellationTokenSource?.Dispose();
                navigationCancellationTokenSource = null;

                CalendarMonthCarouselView?.Dispose();
            }

            isDisposed = true;
        }
        #nullable restore warnings

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (!isInitialized)
            {
                isInitialized = true;

                // Add event handlers and callbacks
                CalendarMonthCarouselView.CurrentItemChanged +=
                    OnCalendarPanelViewCurrentItemChanged;

                // Both carousels route to the same handler, so either a current-item change or a
                // position change triggers it.
                etvCalendarMonthCarouselView.PositionChanged +=
                    OnCalendarPanelViewCurrentItemChanged;

                // Unsubscribes both handlers and resets isInitialized, so the next OnAppearing
                // re-subscribes without stacking duplicate subscriptions.
                ViewModel.WhenDisappears = () =>
                {
                    CalendarMonthCarouselView.CurrentItemChanged -=
                        OnCalendarPanelViewCurrentItemChanged;

                    etvCalendarMonthCarouselView.PositionChanged -=
                        OnCalendarPanelViewCurrentItemChanged;

                    isInitialized = false;
                };

                ViewModel.OnScrollToTodayCompleted =
                    OnScrollToTodayCompleted;

                ViewModel.OnScrollToNextMonthCompleted =
                    OnScrollToInitiatedMonthCompleted;

                // Next-month and previous-month scrolls share one completion handler.
                ViewModel.OnScrollToPreviousMonthCompleted =
                    OnScrollToInitiatedMonthCompleted;
            }

            // (Re)build the calendar widget
            Task initTask = null;

            if (allDayEventLayoutsByDate.Count > 0)
            {
                allDayEventLayoutsByDate.Clear();
            }

            if (otherEventLayoutsByEvent.Count > 0)
            {
                otherEventLayoutsByEvent.Clear();
            }

            if (eventsByDate.Count > 0)
            {
                // Empties each inner list before dropping the dictionary entries, so any other
                // holder of a list reference also sees it empty.
                foreach (List<CalendarEventViewModel> oldEventItemsToRemove in eventsByDate.Values)
                {
                    oldEventItemsToRemove.Clear();
                }

                eventsByDate.Clear();
            }

            // initTask is assigned only inside this callback, not when the callback is set up
            // here.
            ViewModel.WhenAppears = async () =>
            {
                isBusy = true;
                initTask = ReloadEventsAsync();
                await initTask.ConfigureAwait(true);
                ViewModel.AppropriateSegmentedValueIndex = 6;

                // Runs only after the reload has finished, so the scroll targets freshly loaded
                // data.
                ScrollToTodayWidgetDate();
            };

            // Set up the calendar widget
            etvCalendarMonthCarouselView.ItemTemplate = new CalendarNavigationMonthPanelTemplateSelector
            {
                CalendarPageInstance = this,
                CommandName = nameof(CalendarNavigationPageViewModel.DidSelectDateAsync),
                CellTextColor = DarkLabelWithTranslucency,
                CellBackgroundColor = Color.Transparent,
                SelectedCellTextColor = WhiteWithAlpha,
                SelectedCellBackgroundColor = DarkLabelWithTranslucency,
                UnselectableCellTextColor = Color.Transparent,
                UnselectableCellBackgroundColor = Color.Transparent,
                TodayCellTextColor = MidnightBlue,
                TodayCellBackgroundColor = CloudyBlue,
                InvalidCellTextColor = DarkLabelWithTranslucency,
                InvalidCellBackgroundColor = Color.Transparent
            };

            // This await happens only if the view model has already invoked WhenAppears. Otherwise
            // OnAppearing returns without waiting for the reload.
            if (initTask is not null)
            {
                await initTask.ConfigureAwait(true);
            }
        }

        /// <summary>
        /// Handler removal happens through the view model's WhenDisappears callback, not here.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

#nullable enable warnings
        /// <summary>
        /// Hides the content, refreshes calendar access tokens only after the first full reload,
        /// and awaits the view model's initialization. If no events are cached, it seeds an empty
        /// list for today, then shows the content again. It always returns true.
        /// </summary>
        async Task<bool> ReloadEventsAsync()
        {
            ViewModel.IsContentVisible = false;

            if (ViewModel.IsInitialDataFirstReloadCompleted)
            {
                ViewModel
                    .Calendars
                    .ForEach(calendar => calendar.ReloadAccessToken());
            }

            // Passes the default token, so this load cannot be cancelled through
            // navigationCancellationTokenSource.
            await ViewModel.InitializeAsync(default);

            if (eventsByDate.Count == 0)
            {
                // The key is built from year, month and day, so the time of day is dropped and the
                // key matches date-only lookups.
                var key = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                var value = new List<CalendarEventViewModel>();
                eventsByDate[key] = value;
            }

            NotifyCalendarEventTargets();

            return true;
        }

        void NotifyCalendarEventTargets()
        {
            // Reverses the hiding done at the start of ReloadEventsAsync.
            ViewModel.IsContentVisible = true;
        }

        /// <summary>
        /// Assigned to the view model's OnScrollToTodayCompleted. Its body is empty, so the
        /// callback has no effect.
        /// </summary>
        void OnScrollToTodayCompleted()
        {
        }

        /// <summary>
        /// Assigned to both the next-month and previous-month completion callbacks. Its body is
        /// empty.
        /// </summary>
        void OnScrollToInitiatedMonthCompleted()
        {
        }
#nullable restore warnings
    }
}
