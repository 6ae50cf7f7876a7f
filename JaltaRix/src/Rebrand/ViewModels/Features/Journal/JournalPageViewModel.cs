/*
 * Holds the journal list page's state: a search flag, the loaded entries, and the row view models
 * the page displays.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using JaltaRix.Data;
using JaltaRix.Managers;
using JaltaRix.Models.Attachments;
using ALRITRA.Core.Models.Journal;

namespace JaltaRix.Rebrand.ViewModels.Features.Journal
{
    public class JournalPageViewModel : BasePageViewModel
    {
        #region PrivateMembers
        private bool _searchActive;
        /// <summary>
        /// Entries and CollectionViewSource are separate, and nothing here keeps them in step.
        /// </summary>
        private List<JournalEntry> _entries = new List<JournalEntry>();
        private ObservableCollection<JournalCollectionViewModel> _collectionViewSource = new ObservableCollection<JournalCollectionViewModel>();
        #endregion

        #region Ctors / Init
        /// <summary>
        /// AppSettings.HasViewedJournalWelcome is evaluated once, at construction, and its value is
        /// passed to the base constructor.
        /// </summary>
        public JournalPageViewModel() : base(AppSettings.HasViewedJournalWelcome)
        {
        }
        #endregion

        #region Properties
        public bool SearchActive
        {
            get => _searchActive;
            set => SetProperty(ref _searchActive, value);
        }

        public List<JournalEntry> Entries
        {
            get => _entries;
            set => SetProperty(ref _entries, value);
        }

        public ObservableCollection<JournalCollectionViewModel> CollectionViewSource
        {
            get => _collectionViewSource;
            set => SetProperty(ref _collectionViewSource, value);
        }
        #endregion
    }
}
