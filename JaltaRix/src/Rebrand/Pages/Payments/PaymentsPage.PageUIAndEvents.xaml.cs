/*
 * Drives the payments page from its view model. ProcessApiDataToCollectionViewModelData merges the
 * manager's transfers, requests and scheduled payments into one list of row view models, and
 * SetOrUpdatePage_UI then sets the empty-state, no-results, filter and sort labels from that list
 * and the filter flags. Search, date, type, sort, clear-all and pull-to-refresh handlers write
 * their settings into the view model and then call ResetViewModelData,
 * ProcessViewModelAndUpdateUI_Async or RefreshPayments_Async. The four state overrides keep
 * exactly one of the loading, error, disconnected and feature views visible. Button and row taps
 * push sub pages that get the same MoneyTransferManager.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JaltaRix.Data;
using JaltaRix.Rebrand.ViewModels.Features.Payments;
using JaltaRix.Rebrand.Xaml.Controls;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using Xamarin.Forms;
using JaltaRix.Rebrand.Xaml.Components;

namespace JaltaRix.Rebrand.Pages.Payments
{
    public partial class PaymentsPage : BasePage<PaymentsPageViewModel>
    {
        /// <summary>
        /// Does nothing unless PageState is Loaded, so calls made while loading, disconnected or in
        /// error leave every label as it was.
        /// </summary>
        public override void SetOrUpdatePage_UI(bool isUpdate)
        {
            if (PageState is PageState.Loaded)
            {
                BindingContext = ViewModel;
                // Ends the pull-to-refresh spinner that RefreshView_Refreshing started, once data
                // is loaded.
                PaymentsCollectionView.IsRefreshing = false;

                // The empty-activity layout replaces the main layout only when all three manager
                // collections are empty. One scheduled payment with no transfers or requests is
                // enough to keep the main layout.
                if (ViewModel.MoneyTransferManager.Transfers.Any() == false && ViewModel.MoneyTransferManager.Requests.Any() == false && ViewModel.MoneyTransferManager.ScheduledPayments.Any() == false)
                {
                    MainLayout.IsVisible = false;
                    NoPaymentActivityLayout.IsVisible = true;
                }
                else
                {
                    MainLayout.IsVisible = true;
                    NoPaymentActivityLayout.IsVisible = false;
                }

                // The label shows only when search is on and there are no results.
                if (ViewModel.SearchFilterEnabled && ViewModel.CollectionViewSource.Count <= 0)
                {
                    SearchBarNoResultsLabel.IsVisible = true;
                }
                else
                {
                    SearchBarNoResultsLabel.IsVisible = false;
                }

                UpdateTypeFilterString();

                // This label covers type and date filters only. It shows when either filter is on
                // and CollectionViewSource has no rows, and is hidden whenever both filters are
                // off, whatever the row count.
                if(ViewModel.TypeFilterEnabled || ViewModel.DateFilterEnabled)
                {
                    if(ViewModel.CollectionViewSource.Count <= 0)
                    {
                    FilterNoResultsLabel.IsVisible = true;
                    }
                    else
                    {
                    FilterNoResultsLabel.IsVisible = false;
                    }
                }else{
                  FilterNoResultsLabel.IsVisible = false;
                }

                UpdateSortFilterString();

                UpdateScheduledPaymentNotification();
                // The Clear All button follows the type and date filters only. A non-default sort
                // direction alone does not show it.
                ClearAllButton.IsVisible = ViewModel.TypeFilterEnabled || ViewModel.DateFilterEnabled;
            }
        }

        void UpdateScheduledPaymentNotification()
        {
            // Both positive branches give the same result, so the notification shows for any count
            // of one or more and hides at zero. The count is the one set in
            // ProcessApiDataToCollectionViewModelData.
            if(ViewModel.UpcomingScheduledPaymentsCount > 1)
            {
                ScheduledPaymentNotification.IsVisible = true;
            }
            else if(ViewModel.UpcomingScheduledPaymentsCount == 1)
            {
                ScheduledPaymentNotification.IsVisible = true;
            }
            else
            {
                ScheduledPaymentNotification.IsVisible = false;
            }
        }

        /// <summary>
        /// Builds the filter caption. The label starts hidden and is shown only when a type or date
        /// filter is on. With a type filter of AllRequests and a date filter with both bounds, the
        /// text becomes "Requests, &lt;start&gt; - &lt;end&gt;", with dates in the current
        /// culture's short date pattern.
        /// </summary>
        void UpdateTypeFilterString()
        {
            FilterByTypeLabel.IsVisible = false;

            if (ViewModel.TypeFilterEnabled)
            {
                FilterByTypeLabel.IsVisible = true;
                FilterTypeLabel.Text = FilterTypeToString(ViewModel.FilterType);

                // The date range is appended only when both bounds have values. A date filter with
                // a missing bound adds nothing here.
                if (ViewModel.DateFilterEnabled)
                {
                    if(ViewModel.DateFilterStart.HasValue && ViewModel.DateFilterEnd.HasValue)
                    {
                        FilterTypeLabel.Text += ", " + ViewModel.DateFilterStart.Value.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern) + " - " + ViewModel.DateFilterEnd.Value.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                    }
                }
            }
            else
            {
              // Date filter alone: a start with no end shows just the start date, and both bounds
              // show "start - end". If neither bound has a value, FilterTypeLabel keeps its
              // previous text.
              if (!ViewModel.TypeFilterEnabled && ViewModel.DateFilterEnabled)
                {
                    FilterByTypeLabel.IsVisible = true;

                    if (ViewModel.DateFilterStart.HasValue && !ViewModel.DateFilterEnd.HasValue)
                    {
                        FilterTypeLabel.Text = ViewModel.DateFilterStart.Value.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern) ?? "";
                    }

                    if(ViewModel.DateFilterStart.HasValue && ViewModel.DateFilterEnd.HasValue)
                    {
                        FilterTypeLabel.Text = ViewModel.DateFilterStart.Value.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern) + " - " + ViewModel.DateFilterEnd.Value.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                    }
                }
            }
        }

        void UpdateSortFilterString()
        {
            SortTypeLabel.Text = SortTypeToString(ViewModel.SortDirection);
        }

        /// <summary>
        /// Maps each filter to its caption word. TransfersSentByCoparent reads "Received" and
        /// TransfersSentByUser reads "Sent". None and any unlisted value give an empty caption.
        /// </summary>
        string FilterTypeToString(PaymentFilterType filterType)
        {
            switch (filterType)
            {
                case PaymentFilterType.AllRequests:
                    return "Requests";

                case PaymentFilterType.AllPendingTransfers:
                    return "Pending";

                case PaymentFilterType.TransfersSentByUser:
                    return "Sent";

                case PaymentFilterType.TransfersSentByCoparent:
                    return "Received";

                case PaymentFilterType.FailedTransfers:
                    return "Failed";

                case PaymentFilterType.ScheduledPayments:
                    return "Scheduled";

                case PaymentFilterType.None:
                    return String.Empty;

                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Only the two known directions have captions. Any other value leaves SortTypeLabel empty.
        /// </summary>
        string SortTypeToString(PaymentSortDirection sortType)
        {
            switch (sortType)
            {
                case PaymentSortDirection.Descending:
                    return "Newest to oldest";

                case PaymentSortDirection.Ascending:
                    return "Oldest to newest";

                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Sorts every transfer, request and scheduled payment into one row kind, so that a linked
        /// pair gives a single row and not two. For example, transfers T1 (no links), T2 (request
        /// R1) and T3 (one-time schedule S1), with requests R1 and R2 and schedules S1 and S2, give
        /// five rows: T1, T2, T3, R2 and S2. R1 and S1 appear only through their transfers.
        /// </summary>
        void ProcessApiDataToCollectionViewModelData()
        {
           try{
            List<PaymentsCollectionViewModel> collectionViewSource = new List<PaymentsCollectionViewModel>();
            List<GetMoneyTransferResponse> singleTransfers = new List<GetMoneyTransferResponse>();
            List<GetMoneyTransferResponse> transfersWithRequests = new List<GetMoneyTransferResponse>();

            // single transfers
            singleTransfers
                = ViewModel.MoneyTransferManager.Transfers.Where(x => x.MoneyTransferRequestId == null && x.MoneyTransferScheduledPaymentId == null).ToList();

            // transfers with requests
            transfersWithRequests
                = ViewModel.MoneyTransferManager.Transfers.Where(x => x.MoneyTransferRequestId != null && x.MoneyTransferScheduledPaymentId == null
                    && ViewModel.MoneyTransferManager.Requests.Any(r => r.Id == x.MoneyTransferRequestId)).ToList();

            // scheduled payments with requests
            List<GetMoneyTransferScheduledPaymentResponse> scheduledPaymentsWithRequests
                = ViewModel.MoneyTransferManager.ScheduledPayments.Where(x => x.MoneyTransferRequestId != null).ToList();

            List<GetMoneyTransferResponse> oneTimeScheduledPayments = new List<GetMoneyTransferResponse>();
            List<GetMoneyTransferResponse> recurringScheduledPayments = new List<GetMoneyTransferResponse>();
            List<GetMoneyTransferScheduledPaymentResponse> scheduledPaymentsWithTransfers = new List<GetMoneyTransferScheduledPaymentResponse>();
            // scheduled payments with transfers
            foreach (GetMoneyTransferResponse transfer
                in ViewModel.MoneyTransferManager.Transfers.Where(x => x.MoneyTransferScheduledPaymentId != null).ToList())
            {
                // FirstOrDefault returns null when no scheduled payment has this id, and the null
                // check below skips it.
                var scheduledPayment = ViewModel.MoneyTransferManager.ScheduledPayments
                    .FirstOrDefault(x => x.Id == transfer.MoneyTransferScheduledPaymentId.Value);

                if (scheduledPayment != null)
                {
                    if (scheduledPayment.Repeat == false) {
                       oneTimeScheduledPayments.Add(transfer);
                    }else{
                       recurringScheduledPayments.Add(transfer);
                    }
                    scheduledPaymentsWithTransfers.Add(scheduledPayment);
                }
            }

            // scheduled payments without transfers
            List<GetMoneyTransferScheduledPaymentResponse> scheduledPaymentsModified
                = ViewModel.MoneyTransferManager.ScheduledPayments.Except(scheduledPaymentsWithTransfers).ToList();
            List<GetMoneyTransferRequestResponse> requestsWithTransfers = new List<GetMoneyTransferRequestResponse>();

            // requests associated with transfers
            foreach (GetMoneyTransferResponse transfer
                in transfersWithRequests)
            {
                // As with scheduled payments, FirstOrDefault returns null when the request id has
                // no match, and the null check skips it.
                GetMoneyTransferRequestResponse request
                    = ViewModel.MoneyTransferManager.Requests.FirstOrDefault(x => x.Id == transfer.MoneyTransferRequestId.Value);

                if (request != null)
                {
                    requestsWithTransfers.Add(request);
                }
            }

            // add requests associated with scheduled payments to requestsWithTransfers list
            foreach (GetMoneyTransferScheduledPaymentResponse scheduledPayment in scheduledPaymentsWithRequests)
            {
                GetMoneyTransferRequestResponse request
                    = ViewModel.MoneyTransferManager.Requests.FirstOrDefault(x => x.Id == scheduledPayment.MoneyTransferRequestId.Value);

                if (request != null)
                {
                    requestsWithTransfers.Add(request);
                }
            }

            // requests modified
            List<GetMoneyTransferRequestResponse> requestsModified
                = ViewModel.MoneyTransferManager.Requests.Except(requestsWithTransfers).ToList();

            // process single transfers
            foreach (GetMoneyTransferResponse transfer in singleTransfers)
            {
                PaymentsCollectionViewModel newViewModel
                    = PaymentsCollectionViewModel.BuildSingleTransferViewModel(transfer, ViewModel.MoneyTransferManager);
                collectionViewSource.Add(newViewModel);
            }

            // process transfers with requests
            foreach (GetMoneyTransferResponse transfer in transfersWithRequests)
            {
                PaymentsCollectionViewModel newViewModel
                    = PaymentsCollectionViewModel.BuildTransferWithRequestViewModel(transfer, ViewModel.MoneyTransferManager);
                collectionViewSource.Add(newViewModel);
            }

            // process transfers with one time scheduled payments
            foreach (GetMoneyTransferResponse transfer in oneTimeScheduledPayments)
            {
                     PaymentsCollectionViewModel newViewModel
                   = PaymentsCollectionViewModel.BuildTransferWithScheduledPaymentViewModel(transfer, ViewModel.MoneyTransferManager);
             collectionViewSource.Add(newViewModel);
            }

            // process transfers with recurring scheduled payments
            foreach (GetMoneyTransferResponse transfer in recurringScheduledPayments)
            {
                     PaymentsCollectionViewModel newViewModel
                   = PaymentsCollectionViewModel.BuildTransferWithRecurringPaymentViewModel(transfer, ViewModel.MoneyTransferManager);
             collectionViewSource.Add(newViewModel);
            }

            // process single requests
            foreach (GetMoneyTransferRequestResponse request in requestsModified)
            {
                PaymentsCollectionViewModel newViewModel
                    = PaymentsCollectionViewModel.BuildSingleRequestViewModel(request, ViewModel.MoneyTransferManager);
                collectionViewSource.Add(newViewModel);
            }

            // process single scheduled payments
            foreach (GetMoneyTransferScheduledPaymentResponse scheduledPayment in scheduledPaymentsModified)
            {
                PaymentsCollectionViewModel newViewModel
                    = PaymentsCollectionViewModel.BuildSingleScheduledPaymentViewModel(scheduledPayment, ViewModel.MoneyTransferManager);
                collectionViewSource.Add(newViewModel);
            }

            // update the scheduled payment notification
            List<GetMoneyTransferScheduledPaymentResponse> scheduledPayments
                = ViewModel.MoneyTransferManager.ScheduledPayments.Where(x => x.HasUpComingPayment == true && x.SourceCustomerId == ViewModel.MoneyTransferManager.Customer.Id).ToList();
            ViewModel.UpcomingScheduledPaymentsCount = scheduledPayments != null ? scheduledPayments.Count : 0;

            // The assignment comes last, so if any step above throws, CollectionViewSource keeps
            // its previous rows and the exception is sent to Raygun.
            ViewModel.CollectionViewSource = ViewModel.CreateSearchedSortedFilteredList(collectionViewSource);

            }catch(Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
         }
        
        #region PageState Events
        /// <summary>
        /// Each state override shows one of the four views and hides the other three. Any new state
        /// view must be hidden in every override.
        /// </summary>
        protected override void SetLoadingState()
        {
            LoadingView.IsVisible = true;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = false;
        }

        protected override void SetLoadedState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = true;
        }

        protected override void SetDisconnectedState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = true;
            FeatureView.IsVisible = false;
        }

        protected override void SetErrorState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = true;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = false;
        }
        #endregion
        #region PullToRefresh Event
        async void RefreshView_Refreshing(object sender, EventArgs e)
        {
            await RefreshPayments_Async();
        }
        #endregion
        #region Search Events
        void SearchEntry_Completed(String searchText)
        {
            // The enabled flag follows the action bar's SearchActive and not the text. Completing
            // a search with the bar inactive turns the filter off even when the term is not empty.
            ViewModel.SearchFilterEnabled = PaymentsActionBar.SearchActive;
            ViewModel.SearchFilterTerm = searchText;
            ResetViewModelData();
        }

        /// <summary>
        /// SearchFilterTerm is left as it was. Only the enabled flag is updated from the action bar
        /// before the data is reset.
        /// </summary>
        void ClearSearchEntry_Clicked()
        {
            ViewModel.SearchFilterEnabled = PaymentsActionBar.SearchActive;
            ResetViewModelData();
        }
        #endregion
        #region Date Filter Events
        /// <summary>
        /// Runs when a date popup closes, because DateRangeFilter_Clicked attaches it to each popup
        /// it opens. The calendar icon turns purple when a range is applied and returns to dark
        /// gray otherwise.
        /// </summary>
        void DateFilterPopup_Disappearing(object sender, EventArgs e)
        {
            try
            {
                DateFilterPopup popup = sender as DateFilterPopup;
                PaymentsActionBar.ActionItem2ResourceId = popup.ApplyFilter ? "bc-icons-features-calendar-purple-small.svg" : "bc-icons-features-calendar-dark-gray.svg";
                
                if (popup.ApplyFilter)
                {
                    ViewModel.DateFilterEnabled = true;

                    ViewModel.DateFilterStart = popup.StartDateTime;

                    // The end bound moves to the last second of its day, so payments made later on
                    // the end date still pass. An end picked at 09:15 becomes 23:59:59 on that
                    // same day.
                    ViewModel.DateFilterEnd = popup.EndDateTime.Value.Date.AddHours(23).AddMinutes(59).AddSeconds(59);
                }
                else
                {
                    // Closing without applying clears both bounds, so the next open of the date
                    // popup starts from today.
                    ViewModel.DateFilterEnabled = false;

                    ViewModel.DateFilterStart = null;
                    ViewModel.DateFilterEnd = null;
                }

                ResetViewModelData();
            }catch(Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public void SetFilterStartEndDates() { }
        #endregion
        #region FeatureWelcomeView Event
        /// <summary>
        /// Records that the welcome was seen and shows the info icon. It then moves the page to
        /// Loading before calling GetDataFromAPI, so the loading view shows while the data arrives.
        /// </summary>
        void FeatureWelcomeView_OnGetStartedClicked()
        {
            AppSettings.HasViewedPaymentsWelcome = true;
            PageHeader.InfoIconIsVisible = true;
            SetPageState(PageState.Loading, true);
            GetDataFromAPI();
        }
        #endregion
        #region Notification Events
        void ScheduledPaymentNotification_OnTapped(object sender, EventArgs e)
        {

        }
        #endregion
        #region Action Events
        async void FilterAction_Clicked(object sender, EventArgs e)
        {
            await ShowPopupPageAsync(new TypeFilterPopup(ViewModel.FilterType));
        }

        /// <summary>
        /// An existing complete range reopens the popup with its bounds and true as the third
        /// argument. Otherwise the popup starts at the current time for both bounds, with false.
        /// </summary>
        async void DateRangeFilter_Clicked(object sender, EventArgs e)
        {
            if(ViewModel.DateFilterStart.HasValue && ViewModel.DateFilterEnd.HasValue)
            {
                DateFilterPopup popup = new DateFilterPopup(ViewModel.DateFilterStart.Value, ViewModel.DateFilterEnd.Value, true);
                popup.Disappearing += DateFilterPopup_Disappearing;
                await ShowPopupPageAsync(popup);
            }else{
                DateFilterPopup popup = new DateFilterPopup(DateTime.Now, DateTime.Now, false);
                popup.Disappearing += DateFilterPopup_Disappearing;
                await ShowPopupPageAsync(popup);
            }
        }

        async void SortingAction_Clicked(object sender, EventArgs e)
        {
            await ShowPopupPageAsync(new PaymentsSortingPopup(ViewModel.SortDirection));
        }

        /// <summary>
        /// Resets both action icons, turns off the type and date filters and restores newest-first
        /// sorting. DateFilterStart, DateFilterEnd and the search settings are left in place. With
        /// DateFilterEnabled false, UpdateTypeFilterString ignores the dates, but
        /// DateRangeFilter_Clicked will offer them again.
        /// </summary>
        async void OnClearAllTapped_Async(object sender, EventArgs e)
        {
            PaymentsActionBar.ActionItem1ResourceId = "icons-fa-filter-slider.svg";
            PaymentsActionBar.ActionItem2ResourceId = "bc-icons-features-calendar-dark-gray.svg";

            ViewModel.TypeFilterEnabled = false;
            ViewModel.DateFilterEnabled = false;
            ViewModel.SortDirection = PaymentSortDirection.Descending;
            await ProcessViewModelAndUpdateUI_Async(true, false);
        }
        #endregion
        #region Button Events
        async void RequestPaymentButton_Clicked(object sender, EventArgs e)
        {
            await PushSubPageAsync(new PaymentRequests.CreateRequestPage(ViewModel.MoneyTransferManager, false));
        }

        async void PayButton_Clicked(object sender, EventArgs e)
        {
            await PushSubPageAsync(new CreateTransferPage(ViewModel.MoneyTransferManager));
        }
        #endregion
        #region Collection View Event
        /// <summary>
        /// The null check also returns early when the selection is cleared below. Clearing the
        /// selection after the details page is pushed lets the same row be tapped again.
        /// </summary>
        async void PaymentsCollectionView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (PaymentsCollectionView.SelectedItem is null)
            {
                return;
            }

            PaymentsCollectionViewModel selectedPayment = PaymentsCollectionView.SelectedItem as PaymentsCollectionViewModel;

            await PushSubPageAsync(new PaymentDetailsPage(ViewModel.MoneyTransferManager, selectedPayment));
            PaymentsCollectionView.SelectedItem = null;
        }
        #endregion
    }
}
