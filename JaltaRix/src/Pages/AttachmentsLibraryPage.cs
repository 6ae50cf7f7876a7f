/*
 * Lists the user's conversation attachments, lets them search by file name and opens a chosen one.
 * Loading runs through overridden hooks: GetAttachmentsAsync fills ViewModel.Attachments from the
 * API, ProcessViewModelData_Async copies that list into DisplayAttachments, and SetOrUpdateView_UI
 * binds the list or shows an empty message. Two flags, IsSearchActive and ResultsFiltered, hold
 * the search state; the search handlers set them and SetOrUpdateView_UI reads them so a refresh
 * keeps an applied filter. Selecting an item fetches a SAS URL for it, then shows images in a
 * popup viewer and offers other files for download.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Microsoft.Extensions.DependencyInjection;
using JaltaRix.Helpers;
using JaltaRix.Pages.Communication.Messaging;
using JaltaRix.Services.Api;
using JaltaRix.TPControls;
using JaltaRix.ViewModels.Attachments;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.Models.Case;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttachmentsLibraryPage : ViewModelContentPage<AttachmentsLibraryPageViewModel>
    {
        /// <summary>
        /// Used both to fetch the library list and to get a SAS URL for a selected attachment.
        /// </summary>
        private readonly MyAttachmentApiService _attachmentApiService;

        /// <summary>
        /// Set when the search field is opened and cleared when it is cancelled.
        /// </summary>
        public bool IsSearchActive { get; set; }
        /// <summary>
        /// True only after a non-blank search was submitted; it is reset whenever the full list is
        /// restored.
        /// </summary>
        public bool ResultsFiltered { get; set; }

        public AttachmentsLibraryPage() : base(false, true, true)
        {
            // The service is resolved before GetViewModelData runs, because loading calls it
            // straight away.
            _attachmentApiService = Startup.ServiceProvider.GetService<MyAttachmentApiService>();

            InitializeComponent();

            GetViewModelData();
        }

        protected override void InitViewModel()
        {
            ViewModel = new AttachmentsLibraryPageViewModel();
        }

        /// <summary>
        /// The first load and a reset use the same fetch, so a reset is a full reload.
        /// </summary>
        public override async Task<bool> GetViewModelDataFromApi_Async()
        {
            return await GetAttachmentsAsync();
        }

        public override async Task<bool> ResetViewModelDataFromApi_Async()
        {
            return await GetAttachmentsAsync();
        }

        public override Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false)
        {
            // A new collection is built on each pass, so the list binds to a fresh instance while
            // Attachments stays the raw API result.
            ViewModel.DisplayAttachments = new ObservableCollection<CaseAttachment>(ViewModel.Attachments);

            return Task.CompletedTask;
        }

        public override void SetOrUpdateView_UI(bool isUpdate)
        {
            ViewRefresher.IsRefreshing = false;

            // After a refresh, the filter is reapplied only if search is open, a search was
            // submitted and text remains. Both sides are lowercased, so "Rep" matches
            // "report.pdf".
            if (IsSearchActive && ResultsFiltered && !string.IsNullOrEmpty(SearchEntry.Text))
            {
                AttachmentsCollectionView.ItemsSource = ViewModel.DisplayAttachments.Where(t =>
                    t.FileName.ToLower().Contains(SearchEntry.Text.ToLower()));
            }
            else
            {
                AttachmentsCollectionView.ItemsSource = ViewModel.DisplayAttachments;
            }

            // This checks the unfiltered collection, so a search with no matches shows an empty
            // list rather than this message.
            if (ViewModel.DisplayAttachments.Count == 0)
            {
                ShowEmptyView("Attachments Library Empty",
                    "Once you have sent or received an attachment in a conversation, it will show up here.");
            }
            else
            {
                // Visibility changes are queued on the main thread, because this method may run
                // after an awaited API call.
                Device.BeginInvokeOnMainThread(() =>
                {
                    EmptyMessage.IsVisible = false;
                    AttachmentsCollectionView.IsVisible = true;
                });
            }

            HideLoadingIndicator();
        }

        public override void GetViewModelDataFromApiFailed_UI()
        {
            ViewRefresher.IsRefreshing = false;
            HideLoadingIndicator();

            // On failure, the error text replaces the list in the same panel used for an empty
            // library.
            ShowEmptyView("An Error Has Occurred", "Please make sure you are connected to the Internet and try again.");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private void HideLoadingIndicator()
        {
            Device.BeginInvokeOnMainThread(() => { LoadingIndicator.IsVisible = false; });
        }

        private void ShowEmptyView(string title, string description)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    EmptyMessageTitleLabel.Text = title;
                    EmptyMessageDescriptionLabel.Text = description;

                    AttachmentsCollectionView.IsVisible = false;
                    EmptyMessage.IsVisible = true;
                });
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        #region Button/Tap Events

        private async Task<bool> GetAttachmentsAsync()
        {
            try
            {
                // The list is cleared before the request, so a failed call leaves it empty instead
                // of showing stale items.
                ViewModel.Attachments.Clear();

                var resultEntity = await _attachmentApiService.GetAttachmentsLibResponseAsync();

                if (!resultEntity.Success)
                {
                    return resultEntity.Success;
                }

                ViewModel.Attachments.AddRange(resultEntity.Value);

                return resultEntity.Success;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);

                return false;
            }
        }

        /// <summary>
        /// This is an async void event handler, so the outer catch keeps its exceptions from
        /// escaping. The finally block always clears the selection, so the same item can be tapped
        /// again.
        /// </summary>
        private async void AttachmentsCollectionView_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Clearing SelectedItem in the finally block raises this event again with an empty
                // selection, and this guard ends that call.
                if (e.CurrentSelection == null || e.CurrentSelection.Count == 0)
                {
                    return;
                }

                if (e.CurrentSelection.FirstOrDefault() is CaseAttachment selectedAttachment)
                {
                    // Deleted blobs get an alert and stop here, before any confirmation or URL
                    // request.
                    if (selectedAttachment.IsBlobDeleted)
                    {
                        await DisplayAlert("Attachment Expired",
                            "Attachments uploaded before August 2016 are unavailable.", "OK");

                        return;
                    }

                    var confirmConfig = new ConfirmConfig
                    {
                        Message = "View attachment " + selectedAttachment.FileName + "?",
                        OkText = "View",
                        CancelText = "Cancel",
                        Title = "View Attachment"
                    };

                    if (await UserDialogs.Instance.ConfirmAsync(confirmConfig))
                    {
                        try
                        {
                            // A URL is requested only after the user confirms, and it is fetched
                            // fresh on every view.
                            var sasResult = await _attachmentApiService.GetSasUrlAsync(selectedAttachment.ItemID);

                            if (!sasResult.Success)
                            {
                                await UserDialogs.Instance.AlertAsync("Unable to retrieve the attachment from the server. Please try again.", "Attachment Error", "OK");

                                return;
                            }

                            var attachmentUrl = sasResult.Value.ToString();

                            // The file name's extension picks the path: images open in the popup
                            // viewer, and every other type gets a download action sheet.
                            if (AttachmentHelper.IsImageFormat(Path.GetExtension(selectedAttachment.FileName)))
                            {
                                await ShowPopupPageAsync(new AttachmentViewerPage(selectedAttachment, attachmentUrl));
                            }
                            else
                            {
                                string downloadText =
                                    Device.RuntimePlatform == Device.iOS ? "Download to Files" : "Download";

                                var options = new ActionSheetConfig()
                                    .SetCancel("Cancel")
                                    .Add(downloadText, async () =>
                                    {
                                        // The action-sheet callback is the only caller here, and
                                        // it marks the download as coming from the library.
                                        await AttemptDownloadAsync(attachmentUrl, selectedAttachment.FileName,
                                            selectedAttachment.ItemID, selectedAttachment.ThreadID, true);
                                    });

                                UserDialogs.Instance.ActionSheet(options);
                            }
                        }
                        catch (Exception exception)
                        {
                            RaygunHelper.SendInBackground(exception);

                            await UserDialogs.Instance.AlertAsync("Unexpected error. Our support team has been notified.",
                                "Attachment Download Error", "OK");
                        }
                    }
                }
            }
            catch (Exception exceptionOuter)
            {
                RaygunHelper.SendInBackground(exceptionOuter);
            }
            finally
            {
                AttachmentsCollectionView.SelectedItem = null;
            }
        }

        private void ViewRefresher_OnRefreshing(object sender, EventArgs e)
        {
            // Pull-to-refresh reloads through the reset path. IsRefreshing is turned off again in
            // SetOrUpdateView_UI or in the failure handler.
            ResetViewModelData();
        }

        private void StartSearch_OnClicked(object sender, EventArgs e)
        {
            try
            {
                SearchFieldGrid.IsVisible = true;
                // Opening search only shows the field; nothing is filtered until the entry is
                // submitted.
                IsSearchActive = true;
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The clear button shows only while the entry holds text.
            ClearSearch.IsVisible = e.NewTextValue.Length > 0;
        }

        private void SearchEntry_Completed(object sender, EventArgs e)
        {
            // A blank or whitespace-only submission is ignored, leaving the current list and
            // ResultsFiltered unchanged.
            if (string.IsNullOrWhiteSpace(SearchEntry.Text))
            {
                return;
            }

            // This is a lazy, case-insensitive substring query over DisplayAttachments, so it runs
            // each time the view enumerates it.
            AttachmentsCollectionView.ItemsSource = ViewModel.DisplayAttachments.Where(t =>
                t.FileName.ToLower().Contains(SearchEntry.Text.ToLower()));

            ResultsFiltered = true;
        }

        private void ClearSearchTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            AttachmentsCollectionView.ItemsSource = ViewModel.DisplayAttachments;

            // Emptying the text also hides the clear button through SearchEntry_TextChanged.
            SearchEntry.Text = "";

            ResultsFiltered = false;
        }

        private void CancelSearchTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            IsSearchActive = false;

            // If no filter was applied, hiding the field is enough. Otherwise the full list, the
            // empty text and the cleared flag are restored before hiding it.
            if (!ResultsFiltered)
            {
                SearchFieldGrid.IsVisible = false;

                return;
            }
            else
            {
                AttachmentsCollectionView.ItemsSource = ViewModel.DisplayAttachments;

                SearchEntry.Text = "";

                ResultsFiltered = false;

                SearchFieldGrid.IsVisible = false;
            }
        }

        /// <summary>
        /// Nothing awaits this call from the action-sheet callback, so exceptions are reported here
        /// instead of being rethrown.
        /// </summary>
        private static async Task AttemptDownloadAsync(string url, string fileName, int? attachmentItemID = null,
            int? attachmentThreadID = null, bool? isFromLibrary = false)
        {
            try
            {
                await DownloadHelper.AttemptAttachmentDownloadAsync($"Downloading \"{fileName}\".", url, fileName,
                    attachmentItemID, attachmentThreadID, isFromLibrary);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        #endregion
    }
}
