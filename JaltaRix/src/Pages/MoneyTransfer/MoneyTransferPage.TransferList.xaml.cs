/*
 * Drives the money transfer page's activity list and the navigation from it, as one part of the
 * MoneyTransferPage class. SortTransferAndRequestResults splits the transfers, requests, scheduled
 * payments and wallet transfers held by MtManager into groups and passes them in a
 * CreateListViewModelsDto to CreateListViewModels. CreateListViewModels turns each group into
 * ListViewModel rows, orders them by SortDate in the current SortDirection and assigns
 * CollectionViewModels, and keeps the upcoming payment apart in UpcomingPaymentViewModel. The
 * click and selection handlers push detail, create, funding source or contact pages, choosing the
 * page from the row type and from MtManager state. Every handler catches its own exceptions, so an
 * async void handler never lets one escape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaltaRix.Managers.MoneyTransfer;
using JaltaRix.Models.MoneyTransfer;
using JaltaRix.Pages.MoneyTransfer;
using JaltaRix.Pages.MoneyTransfer.FundingSources;
using JaltaRix.Pages.MoneyTransfer.Requests;
using JaltaRix.Pages.MoneyTransfer.Transfers;
using JaltaRix.Pages.Support;
using JaltaRix.Services.Api;
using JaltaRix.TPControls;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using ALRITRA.Core.Models.MoneyTransfer;
using Xamarin.Forms;
using CreateTransferPage = JaltaRix.Pages.MoneyTransfer.Transfers.CreateTransferPage;

namespace JaltaRix.Pages.MoneyTransfer
{
    public partial class MoneyTransferPage : BaseContentPage
    {
        /// <summary>
        /// Opens the transfer creation page without animation, handing it the shared MtManager so
        /// both pages work on the same data.
        /// </summary>
        private async void PayButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                await PushNavigationPage(new CreateTransferPage(MtManager), false);
            }
            catch (Exception ex)
            {
                // An exception from an async void handler cannot reach the caller, so it is handed
                // to SendInBackground here and not rethrown.
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void RequestButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Opens the request creation page without animation, sharing the same MtManager as
                // the pay flow.
                await PushNavigationPage(new CreateRequestPage(MtManager), false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void LandingPageCollection_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Clearing SelectedItem at the end of this handler raises ItemSelected again with
                // a null item; this guard ends that second call at once.
                if (e.SelectedItem == null)
                    return;

                var selected = e.SelectedItem as ListViewModel;

                // The row's Type picks the detail page; a Type with no case below pushes nothing,
                // but the selection is still cleared.
                switch (selected.Type)
                {
                    case MoneyTransferType.SingleTransfer:
                        // For a plain transfer the funding source shown depends on direction: the
                        // sender sees the transfer's source account and the receiver its
                        // destination account. FirstOrDefault gives null when the id is not in
                        // MtManager.FundingSources, and that null is passed to the page.
                        if (selected.IsTransferSource)
                        {
                            var selectedSource = MtManager.FundingSources.FirstOrDefault(x => x.Id == selected.Transfer.SourceFundingSourceId);
                            await PushNavigationPage(new TransferDetailsPage(selected, selectedSource), false);
                        }
                        else
                        {
                            var selectedDestination = MtManager.FundingSources.FirstOrDefault(x => x.Id == selected.Transfer.DestinationFundingSourceId);
                            await PushNavigationPage(new TransferDetailsPage(selected, selectedDestination), false);
                        }

                        break;
                    case MoneyTransferType.SingleRequest:
                        if (selected.IsRequestSource)
                        {
                            // The sender of a request, or a receiver who has already viewed it,
                            // goes straight to the details with no funding source.
                            await PushNavigationPage(new RequestAndTransferDetailsPage(selected, MtManager, null), false);
                        }
                        else
                        {
                            if (selected.Request.ViewedWhen.HasValue)
                            {
                                await PushNavigationPage(new RequestAndTransferDetailsPage(selected, MtManager, null), false);
                            }
                            else
                            {
                                // A received request that has not been viewed is first marked as
                                // viewed on the server. The "refreshMoneyTransfers" cache flag is
                                // set before the await, so it stays set even if the API call
                                // throws.
                                App.SetMemoryCache("refreshMoneyTransfers", true);
                                var results = await _moneyTransferApiService.UpdateTransferRequestViewedAsync(selected.Request.Id);
                                await HandleUpdateTransferRequestViewedResults(results, selected);
                            }
                        }
                        break;
                    case MoneyTransferType.RequestWithTransfer:
                        if (selected.IsRequestSource)
                        {
                            // When the request has been paid, the sender sees the request's
                            // destination funding source, while the receiver (the payer) sees
                            // whichever linked source is flagged as the default destination.
                            var fundingSource = MtManager.FundingSources.FirstOrDefault(x => x.Id == selected.Request.DestinationFundingSourceId);
                            await PushNavigationPage(new RequestAndTransferDetailsPage(selected, MtManager, fundingSource), false);
                        }
                        else
                        {
                            var fundingSource = MtManager.FundingSources.FirstOrDefault(x => x.DefaultDestination == true);
                            await PushNavigationPage(new RequestAndTransferDetailsPage(selected, MtManager, fundingSource), false);
                        }
                        break;
                    case MoneyTransferType.ScheduledPayment:
                    case MoneyTransferType.SingleScheduledPaymentTransfer:
                    case MoneyTransferType.RequestWithScheduledPayment:
                    case MoneyTransferType.CanceledScheduledPayment:
                        // All four scheduled payment types, including canceled ones, share one
                        // details page.
                        await PushNavigationPage(new ScheduledPaymentDetailsPage(MtManager, selected), false);
                        break;
                }

                // Resetting the selection lets the same row be tapped again and open its page a
                // second time.
                LandingPageCollection.SelectedItem = null;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void WarningLayout_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Went through the transfer process and failed. Don't have a default funding source.
                if (MtManager.DefaultFundingSourceError)
                {
                    // The checks run in priority order and the first match navigates and returns,
                    // so a missing default funding source wins over a coparent status problem. If
                    // none match, the click does nothing.
                    await PushNavigationPage(new FundingSourcesPage(MtManager), false);
                    return;
                }

                // On the initial load the Transfer/Request button is disabled because there isn't enough information
                // Clicking the warning banner to link a funding source
                if (MtManager.DefaultFundingSource == null)
                {
                    await PushNavigationPage(new FundingSourcesPage(MtManager), false);
                    return;
                }

                // Suspended/Inactive MT Coparent
                if (MtManager.Coparent.Status == MoneyTransferCustomerStatus.Inactive ||
                    MtManager.Coparent.Status == MoneyTransferCustomerStatus.Suspended)
                {
                    // An inactive or suspended coparent cannot be fixed in the app, so the banner
                    // leads to the contact page instead.
                    await PushNavigationPage(new ContactUsPage(false), false);
                    return;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public void SortTransferAndRequestResults()
        {
            // The first three queries split MtManager.Transfers by its two link ids, so that each
            // transfer falls into exactly one group. For example, a transfer with request id 5 and
            // no scheduled payment id goes to transfersWithRequests, while one with scheduled
            // payment id 9 goes to the scheduled group whether or not it also has a request id.
            try
            {
                // Single Transactions
                var transfers = MtManager.Transfers.Where(x => x.MoneyTransferRequestId == null && x.MoneyTransferScheduledPaymentId == null)
                    .ToList();

                // Transfers associated with a Request
                var transfersWithRequests = MtManager.Transfers.Where(x => x.MoneyTransferRequestId != null &&
                                                                           x.MoneyTransferScheduledPaymentId == null)
                    .ToList();

                // Transfers associated with a Scheduled Payment
                var transfersWithScheduledPayment = MtManager.Transfers.Where(x => x.MoneyTransferScheduledPaymentId != null)
                                                                       .ToList();

                var requestsWithTransfers = new List<GetMoneyTransferRequestResponse>();

                // One request is added per linked transfer, so two transfers paying request 7 add
                // request 7 twice. CreateListViewModels relies on this, since it removes one copy
                // for each transfer it pairs.
                foreach (var transfer in transfersWithRequests)
                {
                    var request = MtManager.Requests.FirstOrDefault(x => x.Id == transfer.MoneyTransferRequestId);
                    // FirstOrDefault returns null when a transfer's request is missing from
                    // MtManager.Requests; such a null is not added to the list.
                    if (request != null)
                        requestsWithTransfers.Add(request);
                }

                var requestsWithScheduledPayment = new List<GetMoneyTransferRequestResponse>();

                // Collects the requests that a scheduled payment was created for, so that they too
                // can be kept out of the single requests.
                foreach (var scheduledPayment in MtManager.ScheduledPayments)
                {
                    if (scheduledPayment.MoneyTransferRequestId != null)
                    {
                        var request = MtManager.Requests.FirstOrDefault(x => x.Id == scheduledPayment.MoneyTransferRequestId);

                        if (request != null)
                        {
                            requestsWithScheduledPayment.Add(request);
                        }
                    }

                }

                // Requests
                // Sent requests that have not been paid, or
                // Received requests that have not been denied
                var singleRequests = MtManager.Requests.Except(requestsWithTransfers).Except(requestsWithScheduledPayment)
                    .ToList();

                // Stand-alone Scheduled Payments
                // Pending or Upcoming (active) Scheduled Payments
                var standAlonescheduledPayments = new List<GetMoneyTransferScheduledPaymentResponse>();
                // A scheduled payment not tied to a request is kept only if it already produced a
                // transfer, or if it has an upcoming payment and the current customer is its
                // sender; other stand-alone schedules get no row here.
                foreach (var scheduledPayment in MtManager.ScheduledPayments)
                {
                    if (scheduledPayment.MoneyTransferRequestId == null)
                    {
                        if (transfersWithScheduledPayment.Any(x => x.MoneyTransferScheduledPaymentId == scheduledPayment.Id) ||
                            scheduledPayment.HasUpComingPayment && scheduledPayment.SourceCustomerId == MtManager.Customer.Id)
                        {
                            standAlonescheduledPayments.Add(scheduledPayment);
                        }
                    }
                }

                // Canceled Scheduled Payments
                var canceledScheduledPayments = MtManager.ScheduledPayments.Where(x =>
                                                                                      x.Status == MoneyTransferScheduledPaymentStatus.CoparentBilledScheduleCanceled ||
                                                                                      x.Status == MoneyTransferScheduledPaymentStatus.SenderBilledScheduleCanceled ||
                                                                                      x.Status == MoneyTransferScheduledPaymentStatus.IntervalCancelled ||
                                                                                      x.Status == MoneyTransferScheduledPaymentStatus.EndDateReached ||
                                                                                      x.Status == MoneyTransferScheduledPaymentStatus.SourceInactive ||
                                                                                      x.Status == MoneyTransferScheduledPaymentStatus.DestinationInactive)
                                                                                      .ToList();

                // Upcoming Scheduled Payment
                var upcomingScheduledPayment = MtManager.ScheduledPayments.Where(x => x.HasUpComingPayment && x.SourceCustomerId == MtManager.Customer.Id).ToList();
                // Only the first upcoming payment becomes the banner model, but the count lets it
                // say there are more; with three matches, the count is 3 and
                // HasMultipleUpcomingPayments becomes true.
                var upcomingScheduledPaymentCount = upcomingScheduledPayment?.Count ?? 0;

                var createListViewModelsDto = new CreateListViewModelsDto
                {
                    SingleTransfers = transfers,
                    TransfersWithRequests = transfersWithRequests,
                    SingleRequests = singleRequests,
                    RequestsWithTransfers = requestsWithTransfers,
                    ScheduledPaymentTransfers = transfersWithScheduledPayment,
                    RequestsWithScheduledPayment = requestsWithScheduledPayment,
                    StandAloneScheduledPayments = standAlonescheduledPayments,
                    CanceledScheduledPayments = canceledScheduledPayments,
                    UpcomingScheduledPayment = upcomingScheduledPayment.FirstOrDefault(),
                    UpcomingScheduledPaymentCount = upcomingScheduledPaymentCount,
                    WalletTransfers = MtManager.WalletTransfers.Where(x => x.Status == MoneyTransferStatus.Paid).ToList()
                };

                CreateListViewModels(createListViewModelsDto);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Each group in the DTO becomes rows in a fixed order, and a null group is skipped, so a
        /// caller may fill only some of them. Each model is replaced by what SetupModel returns
        /// before it is added.
        /// </summary>
        public void CreateListViewModels(CreateListViewModelsDto createListViewModelsDto)
        {
            try
            {
                var sortedListViewModels = new List<ListViewModel>();

                // Single Transactions
                if (createListViewModelsDto.SingleTransfers != null)
                {
                    foreach (var transfer in createListViewModelsDto.SingleTransfers)
                    {
                        var model = new ListViewModel(transfer);
                        model = SetupModel(model);
                        sortedListViewModels.Add(model);
                    }
                }

                // Requests
                // Sent/Received requests that have not been paid, or
                // Received requests that have not been denied
                if (createListViewModelsDto.SingleRequests != null)
                {
                    foreach (var dto in createListViewModelsDto.SingleRequests)
                    {
                        var model = new ListViewModel(dto);
                        model = SetupModel(model);
                        sortedListViewModels.Add(model);
                    }
                }

                // Transfers associated with a Request
                if (createListViewModelsDto.TransfersWithRequests != null)
                {
                    // Pairs each transfer with its request and removes that request from
                    // RequestsWithTransfers, which also changes the caller's list. With the two
                    // copies of request 7 that SortTransferAndRequestResults adds, the first
                    // transfer takes one copy and the second transfer the other. A transfer whose
                    // request is not found is left out of the list.
                    foreach (var transfer in createListViewModelsDto.TransfersWithRequests)
                    {
                        // We want to get the show the associated Request details and link it
                        var request = createListViewModelsDto.RequestsWithTransfers.FirstOrDefault(x => x.Id == transfer.MoneyTransferRequestId);

                        if (request != null)
                        {
                            createListViewModelsDto.RequestsWithTransfers.Remove(request);

                            var model = new ListViewModel(transfer, request);
                            model = SetupModel(model);
                            sortedListViewModels.Add(model);
                        }
                    }
                }

                // Scheduled Payments associated with a Transfer
                if (createListViewModelsDto.ScheduledPaymentTransfers != null)
                {
                    // The schedule for each of these transfers is looked up in
                    // MtManager.ScheduledPayments rather than in the DTO, and a transfer whose
                    // schedule is not found gets no row.
                    foreach (var transfer in createListViewModelsDto.ScheduledPaymentTransfers)
                    {
                        var scheduledPayment = MtManager.ScheduledPayments.FirstOrDefault(x => x.Id == transfer.MoneyTransferScheduledPaymentId);
                        if (scheduledPayment != null)
                        {
                            var model = new ListViewModel(transfer, scheduledPayment);
                            model = SetupModel(model);
                            sortedListViewModels.Add(model);
                        }
                    }
                }


                if (createListViewModelsDto.RequestsWithScheduledPayment != null)
                {
                    // Pairs each request with the first scheduled payment that names it in
                    // MoneyTransferRequestId.
                    foreach (var request in createListViewModelsDto.RequestsWithScheduledPayment)
                    {
                        var scheduledPayment = MtManager.ScheduledPayments.FirstOrDefault(x => x.MoneyTransferRequestId == request.Id);

                        if (scheduledPayment != null)
                        {
                            var model = new ListViewModel(request, scheduledPayment);
                            model = SetupModel(model);
                            sortedListViewModels.Add(model);
                        }
                    }
                }

                if (createListViewModelsDto.StandAloneScheduledPayments != null)
                {
                    foreach (var scheduledPayment in createListViewModelsDto.StandAloneScheduledPayments)
                    {
                        var model = new ListViewModel(scheduledPayment);
                        model = SetupModel(model);
                        sortedListViewModels.Add(model);
                    }
                }

                if (createListViewModelsDto.CanceledScheduledPayments != null)
                {
                    foreach (var scheduledPayment in createListViewModelsDto.CanceledScheduledPayments)
                    {
                        // The true flag builds the row as a canceled schedule, unlike the
                        // stand-alone rows above.
                        var model = new ListViewModel(scheduledPayment, true);
                        model = SetupModel(model);
                        sortedListViewModels.Add(model);
                    }
                }

                // The upcoming payment goes to UpcomingPaymentViewModel, not into the sorted list.
                // When there is none, the property is set to null so that a model from an earlier
                // refresh does not stay on screen.
                if (createListViewModelsDto.UpcomingScheduledPayment != null)
                {
                    var listViewModel = new ListViewModel(createListViewModelsDto.UpcomingScheduledPayment,
                                                          false,
                                                          isUpcoming: true)
                    {
                        HasMultipleUpcomingPayments = createListViewModelsDto.UpcomingScheduledPaymentCount > 1
                    };
                    listViewModel = SetupModel(listViewModel);
                    UpcomingPaymentViewModel = listViewModel;
                }
                else
                {
                    UpcomingPaymentViewModel = null;
                }

                if (createListViewModelsDto.WalletTransfers != null)
                {
                    foreach (var walletTransfer in createListViewModelsDto.WalletTransfers)
                    {
                        // A wallet transfer is listed only when IsInFundingSources accepts its
                        // source funding source id, and it is then marked as outgoing. Unlike the
                        // other rows, it is not passed through SetupModel.
                        var model = new ListViewModel(walletTransfer, true);
                        if (IsInFundingSources(walletTransfer.SourceFundingSourceId))
                        {
                            model.IsTransferSource = true;
                            sortedListViewModels.Add(model);
                        }
                    }
                }

                // Every row is ordered by SortDate alone. LINQ ordering is stable, so rows with
                // equal dates keep the group order in which they were added above.
                SetSortImage();

                CollectionViewModels = SortDirection == ActivitySortDirection.Descending ? sortedListViewModels.OrderByDescending(x => x.SortDate).ToList() : sortedListViewModels.OrderBy(x => x.SortDate).ToList();

            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void DateFilterButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The popup is built with the current local date. Its Disappearing handler is
                // attached before it is shown, so DateFilterPopup_Disappearing runs when the user
                // closes it.
                var dateFilterPopup = new DateFilterPopup(DateTime.Now);
                dateFilterPopup.Disappearing += DateFilterPopup_Disappearing;
                await ShowPopupPageAsync(dateFilterPopup);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
