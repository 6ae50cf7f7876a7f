/*
 * Shows attachments in a horizontal CollectionView, fed either by view-model attachments or by
 * already uploaded journal attachments. Each setter swaps the view's ItemsSource on the main
 * thread and hides the list when it is empty. Taps on items and on delete buttons are passed to
 * subscribers through events. One enabled flag, shared by two setters, makes OnDisabled and
 * OnEnabled fire only when the state changes. Caught exceptions go to
 * RaygunHelper.SendInBackground instead of propagating.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ALRITRA.Core.Extensions;
using ALRITRA.Core.Models.Journal;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HorizontalAttachmentsBar : ContentView
    {
        /// <summary>
        /// Starts true, so the first call passing true to either state setter raises OnDisabled.
        /// </summary>
        private bool _isEnabled = true;

        public event EventHandler<SelectionChangedEventArgs> AttachmentTapped;
        
        public event Action<AttachmentsCollectionViewModel> OnAttachmentDeleted;
        
        public event Action OnDisabled;
        
        public event Action OnEnabled;
        
        public event Action AttachmentsChanged;
        
        public ObservableCollection<AttachmentsCollectionViewModel> Attachments;

        public ObservableCollection<JournalAttachment> UploadedAttachments;

        public HorizontalAttachmentsBar()
        {
            InitializeComponent();
        }

        public void SetAttachmentsCollection(ObservableCollection<AttachmentsCollectionViewModel> attachments, bool deleteAction = false)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    Attachments = attachments;
                    AttachmentsCollectionView.ItemsSource = Attachments;
                    AttachmentsCollectionView.IsVisible = Attachments.Count > 0;
                    // Scrolling to the last item brings a newly added attachment into view;
                    // deletes skip it so the list does not jump to the end after a removal.
                    if (Attachments.Count > 0 && !deleteAction)
                    {
                        AttachmentsCollectionView.ScrollTo(Attachments.Last(), null, ScrollToPosition.End, true);
                    }
                }
                catch (Exception e)
                {
                    RaygunHelper.SendInBackground(e);
                }
            });

            // Raised right away, not inside the queued UI update, so handlers may run before
            // Attachments and ItemsSource hold the new collection.
            try
            {
                AttachmentsChanged?.Invoke();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }
        
        /// <summary>
        /// Shares the same CollectionView as SetAttachmentsCollection, so whichever call runs last
        /// decides what is shown; it neither scrolls nor raises AttachmentsChanged.
        /// </summary>
        public void SetJournalAttachmentsCollection(ObservableCollection<JournalAttachment> attachments)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    UploadedAttachments = attachments;
                    AttachmentsCollectionView.ItemsSource = UploadedAttachments;
                    AttachmentsCollectionView.IsVisible = UploadedAttachments.Count > 0;
                }
                catch (Exception e)
                {
                    RaygunHelper.SendInBackground(e);
                }
            });
        }

        private void RemoveAttachment_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The delete Frame's BindingContext is the bound item. Journal attachments give
                // null and raise nothing; a sender that is not a Frame ends in the catch block.
                var model = (sender as Frame).BindingContext as AttachmentsCollectionViewModel;

                if (model != null)
                    OnAttachmentDeleted?.Invoke(model);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        public void SetErrorLabelVisible(bool value)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    ErrorLabel.IsVisible = value;
                }
                catch (Exception e)
                {
                    RaygunHelper.SendInBackground(e);
                }
            });
        }

        public void SetMaxAttachmentsReached(bool value)
        {
            // Fires only on a transition: calling with true twice raises OnDisabled once.
            if (value && _isEnabled)
            {
                _isEnabled = false;
                OnDisabled?.Invoke();
            }
            else if (!value && !_isEnabled)
            {
                _isEnabled = true;
                OnEnabled?.Invoke();
            }
        }

        /// <summary>
        /// Uses the same flag as SetMaxAttachmentsReached, so SetDisabled(false) re-enables the bar
        /// and raises OnEnabled even while the maximum is still reached.
        /// </summary>
        public void SetDisabled(bool value)
        {
            if (value && _isEnabled)
            {
                _isEnabled = false;
                OnDisabled?.Invoke();
            }
            else if (!value && !_isEnabled)
            {
                _isEnabled = true;
                OnEnabled?.Invoke();
            }
        }

        private void AttachmentsCollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                AttachmentTapped?.Invoke(sender, e);
                var cv = sender as CollectionView;
                if (cv != null)
                {
                    // Clearing the selection lets the same item be tapped again; it also raises
                    // SelectionChanged once more with no current selection, which also reaches
                    // AttachmentTapped subscribers.
                    cv.SelectedItem = null;
                }
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }
    }
}
