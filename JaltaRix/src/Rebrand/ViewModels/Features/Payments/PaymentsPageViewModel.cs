/*
 * Holds the payments page's state and turns a list of payment rows into what the page shows.
 * CreateSearchedSortedFilteredList runs the enabled filters in a fixed order (date range, then
 * type, then search text), and each one narrows the result of the one before. It then sorts by
 * SortByDate and returns a new ObservableCollection. The filter switches, dates, type, term and
 * sort direction are all properties on this view model, so they must be set before the call. The
 * method reads them but does not store its result in CollectionViewSource.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JaltaRix.Data;
using JaltaRix.Managers.MoneyTransfer;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using ALRITRA.Core.Extensions;
using JaltaRix.Resx;

namespace JaltaRix.Rebrand.ViewModels.Features.Payments
{
    public class PaymentsPageViewModel : BasePageViewModel
    {
        #region PrivateMembers
        private MoneyTransferManager _moneyTransferManager = new MoneyTransferManager();
        private List<GetMoneyTransferRequestResponse> _apiWalletTransfers = new List<GetMoneyTransferRequestResponse>();
        private List<GetMoneyTransferResponse> _singleTransfers = new List<GetMoneyTransferResponse>();
        private ObservableCollection<PaymentsCollectionViewModel> _collectionViewSource = new ObservableCollection<PaymentsCollectionViewModel>();
        #endregion

        #region Ctors / Init
        public PaymentsPageViewModel() : base(AppSettings.HasViewedPaymentsWelcome)
        {
        }
        #endregion
        #region Properties
        public MoneyTransferManager MoneyTransferManager
        {
            get => _moneyTransferManager;
            set => SetProperty(ref _moneyTransferManager, value);
        }
        public List<GetMoneyTransferRequestResponse> ApiWalletTransfers
        {
            get => _apiWalletTransfers;
            set => SetProperty(ref _apiWalletTransfers, value);
        }
        public List<GetMoneyTransferResponse> SingleTransfers
        {
            get => _singleTransfers;
            set => SetProperty(ref _singleTransfers, value);
        }
        public ObservableCollection<PaymentsCollectionViewModel> CollectionViewSource
        {
            get => _collectionViewSource;
            set => SetProperty(ref _collectionViewSource, value);
        }
        /// <summary>
        /// Filters are switched on by these Enabled flags, and a value such as FilterType or
        /// SearchFilterTerm has no effect while its flag is false.
        /// </summary>
        private bool _dateFilterEnabled;
        public bool DateFilterEnabled
        {
            get => _dateFilterEnabled;
            set => SetProperty(ref _dateFilterEnabled, value);
        }
        /// <summary>
        /// Both dates must be set whenever DateFilterEnabled is true, because the date filter reads
        /// .Value on each one without a null check.
        /// </summary>
        private DateTimeOffset? _dateFilterStart;
        public DateTimeOffset? DateFilterStart
        {
            get => _dateFilterStart;
            set => SetProperty(ref _dateFilterStart, value);
        }

        private DateTimeOffset? _dateFilterEnd;
        public DateTimeOffset? DateFilterEnd
        {
            get => _dateFilterEnd;
            set => SetProperty(ref _dateFilterEnd, value);
        }

        private bool _typeFilterEnabled;
        public bool TypeFilterEnabled
        {
            get => _typeFilterEnabled;
            set => SetProperty(ref _typeFilterEnabled, value);
        }

        private PaymentFilterType _filterType;
        public PaymentFilterType FilterType
        {
            get => _filterType;
            set => SetProperty(ref _filterType, value);
        }

        private PaymentSortDirection _sortDirection;

        public PaymentSortDirection SortDirection
        {
            get => _sortDirection;
            set => SetProperty(ref _sortDirection, value);
        }

        private bool _searchFilterEnabled;

        public bool SearchFilterEnabled
        {
            get => _searchFilterEnabled;
            set => SetProperty(ref _searchFilterEnabled, value);
        }

        /// <summary>
        /// Starts as an empty string, not null, and is passed to ContainsIgnoreCase for every row
        /// when search is on.
        /// </summary>
        private string _searchFilterTerm = string.Empty;

        public string SearchFilterTerm
        {
            get => _searchFilterTerm;
            set => SetProperty(ref _searchFilterTerm, value);
        }

        private int _upcomingScheduledPaymentsCount;

        public int UpcomingScheduledPaymentsCount
        {
            get => _upcomingScheduledPaymentsCount;
            set => SetProperty(ref _upcomingScheduledPaymentsCount, value);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Each filter returns a new list and the local variable is reassigned to it, so the
        /// contents of the caller's list are not changed. Example: with only TypeFilterEnabled true
        /// and FilterType set to FailedTransfers, 10 rows holding 3 failed transfers give a 3-item
        /// collection, which is then sorted.
        /// </summary>
        public ObservableCollection<PaymentsCollectionViewModel> CreateSearchedSortedFilteredList(List<PaymentsCollectionViewModel> convertedList)
        {
            if (DateFilterEnabled)
            {
                convertedList = ApplyDateRangeFilter(convertedList);
            }

            if (TypeFilterEnabled)
            {
                convertedList = ApplyTypeFilter(convertedList);
            }

            if (SearchFilterEnabled)
            {
                convertedList = ApplySearchFilter(convertedList);
            }

            // Descending puts the latest SortByDate first; every other SortDirection value sorts
            // oldest first.
            convertedList = SortDirection == PaymentSortDirection.Descending ? convertedList.OrderByDescending(x => x.SortByDate).ToList() : convertedList.OrderBy(x => x.SortByDate).ToList();

            return new ObservableCollection<PaymentsCollectionViewModel>(convertedList);
        }

        private List<PaymentsCollectionViewModel> ApplyDateRangeFilter(List<PaymentsCollectionViewModel> modelsToFilter)
        {
            // Example: with a start of the 3rd at 15:00 and an end of the 5th, a row on the 3rd at
            // 09:00 is kept, and a row on the 6th at 00:00 is dropped.
            var toReturn = modelsToFilter.Where(x =>
            {
                // The start is cut to midnight so the whole first day is included, and the end
                // runs up to the following midnight so the whole last day is included too.
                return x.SortByDate >= DateFilterStart!.Value.Date && x.SortByDate < DateFilterEnd!.Value.Date.AddDays(1);
            }).ToList();

            return toReturn;
        }

        private List<PaymentsCollectionViewModel> ApplyTypeFilter(List<PaymentsCollectionViewModel> modelsToFilter)
        {
            // Only PrimaryItem is inspected, so a row's SecondaryItem never affects the type
            // filter. None, and any value without its own case, return the input list itself
            // rather than a copy.
            switch (FilterType)
            {
                case PaymentFilterType.None:
                    return modelsToFilter;

                case PaymentFilterType.AllRequests:
                    return modelsToFilter.Where(x => x.PrimaryItem.Type == DisplayItemType.Request || x.PrimaryItem.Type == DisplayItemType.RequestResponse).ToList();

                case PaymentFilterType.AllPendingTransfers:
                    return modelsToFilter.Where(x => x.PrimaryItem.Type == DisplayItemType.Transfer && x.PrimaryItem.Status == DisplayItemStatus.Pending).ToList();

                // The two sender filters split transfers on IsItemCreator, so together they cover
                // every transfer whatever its status. The pending and failed filters split on
                // Status instead.
                case PaymentFilterType.TransfersSentByUser:
                    return modelsToFilter.Where(x => x.PrimaryItem.Type == DisplayItemType.Transfer && x.PrimaryItem.IsItemCreator).ToList();

                case PaymentFilterType.TransfersSentByCoparent:
                    return modelsToFilter.Where(x => x.PrimaryItem.Type == DisplayItemType.Transfer && !x.PrimaryItem.IsItemCreator).ToList();

                case PaymentFilterType.FailedTransfers:
                    return modelsToFilter.Where(x => x.PrimaryItem.Type == DisplayItemType.Transfer && x.PrimaryItem.Status == DisplayItemStatus.Failed).ToList();

                default:
                    return modelsToFilter;
            }
        }

        private List<PaymentsCollectionViewModel> ApplySearchFilter(List<PaymentsCollectionViewModel> modelsToFilter)
        {
            // A row matches when its PrimaryItem text contains SearchFilterTerm, or when its
            // SecondaryItem exists and its text does. Rows without a SecondaryItem can match only
            // through PrimaryItem.
            var filteredList = modelsToFilter.Where(x => x.PrimaryItem.MessageText.ContainsIgnoreCase(SearchFilterTerm)).ToList();
            var extraFilteredList = modelsToFilter.Where(x => x.SecondaryItem != null && x.SecondaryItem.MessageText.ContainsIgnoreCase(SearchFilterTerm)).ToList();

            // Primary matches come first, then secondary matches, and a row matched on both items
            // appears in both lists. Distinct collapses those repeats so the row appears once. The
            // caller sorts the result afterwards, so this order is not kept.
            filteredList.AddRange(extraFilteredList);

            var toReturn = filteredList.Distinct().ToList();

            return toReturn;
        }
        #endregion
    }
}
