/*
 * Holds the info library screen's state in properties whose setters go through SetProperty: plain
 * lists for cards and tabs as fetched, and observable collections the view binds to, with each
 * card wrapped as an InfoLibraryCardViewModel.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using JaltaRix.Pages.InfoLibrary.ViewModel;
using JaltaRix.Rebrand.ViewModels;
using JaltaRix.Resx;
using ALRITRA.Core.DTOs.InfoLibrary;
using ALRITRA.Core.Models.InfoLibrary;

namespace JaltaRix.ViewModels.InfoLibrary
{
    /// <summary>
    /// State of the info library screen: the full card and tab lists apart from the collections
    /// bound to the view, so a tab change can rebuild what is shown from the full lists.
    /// </summary>
    public class InfoLibraryPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts on a tab with ItemID 0 named by the all-cards resource, so CurrentTab has a value
        /// before any tabs load; this object is in no tab list unless added.
        /// </summary>
        private InfoLibraryTab _currentTab = new InfoLibraryTab { ItemID = 0, Name = AppResources.InfoLibraryAllCardsTab };
        public InfoLibraryTab CurrentTab
        {
            get => _currentTab;
            set => SetProperty(ref _currentTab, value);
        }

        /// <summary>
        /// Items added to or removed from a List are not reported to the view; only setting a whole
        /// new list goes through SetProperty.
        /// </summary>
        private List<InfoLibraryCardDto> _infoLibraryCards = new List<InfoLibraryCardDto>();
        public List<InfoLibraryCardDto> InfoLibraryCards
        {
            get => _infoLibraryCards;
            set => SetProperty(ref _infoLibraryCards, value);
        }

        private List<InfoLibraryTab> _infoLibraryTabs = new List<InfoLibraryTab>();
        public List<InfoLibraryTab> InfoLibraryTabs
        {
            get => _infoLibraryTabs;
            set => SetProperty(ref _infoLibraryTabs, value);
        }

        /// <summary>
        /// Starts empty, not null; since it is observable, each Add or Remove here shows in the
        /// view without replacing the collection.
        /// </summary>
        private ObservableCollection<InfoLibraryCardViewModel> _displayLibraryCards = new ObservableCollection<InfoLibraryCardViewModel>();
        public ObservableCollection<InfoLibraryCardViewModel> DisplayLibraryCards
        {
            get => _displayLibraryCards;
            set => SetProperty(ref _displayLibraryCards, value);
        }

        private ObservableCollection<InfoLibraryTab> _displayTabs = new ObservableCollection<InfoLibraryTab>();
        public ObservableCollection<InfoLibraryTab> DisplayTabs
        {
            get => _displayTabs;
            set => SetProperty(ref _displayTabs, value);
        }
    }
}
