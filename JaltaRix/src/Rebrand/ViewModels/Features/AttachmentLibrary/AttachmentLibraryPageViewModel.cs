/*
 * Holds the state for an attachment library page: a plain list of CaseAttachment models, an
 * observable collection of AttachmentLibraryCollectionViewModel rows and a search flag. Every
 * setter goes through the base class's SetProperty, so replacing a whole collection is seen by
 * that call, while adding to the observable collection notifies through the collection itself and
 * adding to the plain list notifies nothing.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ALRITRA.Core.Models.Case;
using JaltaRix.Rebrand.ViewModels.Features.Communication.Messaging;

namespace JaltaRix.Rebrand.ViewModels.Features.AttachmentLibrary
{
    public class AttachmentLibraryPageViewModel : BasePageViewModel
    {
        private List<CaseAttachment> _apiCaseAttachments = new List<CaseAttachment>();
        private ObservableCollection<AttachmentLibraryCollectionViewModel> _collectionViewSource = new ObservableCollection<AttachmentLibraryCollectionViewModel>();

        private bool _searchActive;

        public bool SearchActive
        {
            get => _searchActive;
            set => SetProperty(ref _searchActive, value);
        }

        public List<CaseAttachment> ApiCaseAttachments
        {
            get => _apiCaseAttachments;
            set => SetProperty(ref _apiCaseAttachments, value);
        }

        public ObservableCollection<AttachmentLibraryCollectionViewModel> CollectionViewSource
        {
            get => _collectionViewSource;
            set => SetProperty(ref _collectionViewSource, value);
        }
    }
}
