/*
 * Backs an attachments library screen with two independent collections of case attachments: a
 * plain list and an observable one for display. Both start empty, but their setters accept any
 * replacement, including null.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using ALRITRA.Core.Models.Case;
using Xamarin.Forms;
using JaltaRix.Rebrand.ViewModels;

namespace JaltaRix.ViewModels.Attachments
{
    public class AttachmentsLibraryPageViewModel : BaseViewModel
    {
        private List<CaseAttachment> _attachments = new List<CaseAttachment>();
        public List<CaseAttachment> Attachments
        {
            get => _attachments;
            set => SetProperty(ref _attachments, value);
        }

        /// <summary>
        /// ObservableCollection raises change events on Add and Remove, unlike the List in
        /// Attachments. Nothing here copies items between the two.
        /// </summary>
        private ObservableCollection<CaseAttachment> _displayAttachments = new ObservableCollection<CaseAttachment>();
        public ObservableCollection<CaseAttachment> DisplayAttachments
        {
            get => _displayAttachments;
            set => SetProperty(ref _displayAttachments, value);
        }
    }
}
