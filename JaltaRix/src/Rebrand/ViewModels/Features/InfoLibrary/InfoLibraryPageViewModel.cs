/*
 * Holds the state of the info library page: the selected tab, the loaded card DTOs and tabs as
 * plain lists, and the card view models and tabs the page displays as observable collections.
 * Every property is replaced through the base SetProperty, and no member here fills or filters the
 * lists.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using JaltaRix.Data;
using JaltaRix.Resx;
using ALRITRA.Core.DTOs.InfoLibrary;
using ALRITRA.Core.Models.InfoLibrary;

namespace JaltaRix.Rebrand.ViewModels.Features.InfoLibrary
{
    public class InfoLibraryPageViewModel : BaseViewModel
    {
        #region PrivateMembers
        /// <summary>
        /// Starts on a tab with ItemID 0, named by the all-cards resource string, so a tab is
        /// selected before any tabs are loaded.
        /// </summary>
        private InfoLibraryTab _currentTab = new InfoLibraryTab { ItemID = 0, Name = AppResources.InfoLibraryAllCardsTab };
        private List<InfoLibraryCardDto> _infoLibraryCards = new();
        private List<InfoLibraryTab> _infoLibraryTabs = new();
        /// <summary>
        /// An ObservableCollection raises change events when items are added or removed, while
        /// replacing the whole collection goes through SetProperty.
        /// </summary>
        private ObservableCollection<InfoLibraryCardViewModel> _displayLibraryCards = new();
        private ObservableCollection<InfoLibraryTab> _displayTabs = new();
        #endregion

        #region Ctors / Init
        public InfoLibraryPageViewModel()
        {
        }
        #endregion
        #region Properties
        public InfoLibraryTab CurrentTab
        {
            get => _currentTab;
            set => SetProperty(ref _currentTab, value);
        }
        public List<InfoLibraryCardDto> InfoLibraryCards
        {
            get => _infoLibraryCards;
            set => SetProperty(ref _infoLibraryCards, value);
        }
        public List<InfoLibraryTab> InfoLibraryTabs
        {
            get => _infoLibraryTabs;
            set => SetProperty(ref _infoLibraryTabs, value);
        }
        public ObservableCollection<InfoLibraryCardViewModel> DisplayLibraryCards
        {
            get => _displayLibraryCards;
            set => SetProperty(ref _displayLibraryCards, value);
        }
        public ObservableCollection<InfoLibraryTab> DisplayTabs
        {
            get => _displayTabs;
            set => SetProperty(ref _displayTabs, value);
        }
        #endregion
    }
}
