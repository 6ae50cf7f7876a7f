using System.Collections.ObjectModel;
using JaltaRix.Rebrand.ViewModels;
using JaltaRix.Rebrand.ViewModels.Features.Communication.VideoCalling;

namespace JaltaRix.ViewModels.VideoCalling
{
    /// <summary>
    /// State of the calls list (CallingPage, FilterCallsPopup): paging, filter, search and the
    /// fetched calls are the ones the call history screen keeps; the list itself holds
    /// CallingPageCollectionViewModel rows.
    /// </summary>
    public class CallingPageViewModel : CallingHistoryPageViewModel
    {
        private ObservableCollection<CallingPageCollectionViewModel> _listViewSource = new ObservableCollection<CallingPageCollectionViewModel>();

        public new ObservableCollection<CallingPageCollectionViewModel> ListViewSource
        {
            get => _listViewSource;
            set => SetProperty(ref _listViewSource, value);
        }
    }
}
