/*
 * Shows the user's attachment library: it loads attachment records from the API service, maps them
 * into list items, and opens an image in a viewer popup or offers a download for any other file.
 * Records go into ViewModel.ApiCaseAttachments through GetCaseAttachments_Async.
 * ProcessViewModelData_Async then filters them by the search text and maps them into
 * CollectionViewSource. SetOrUpdatePage_UI picks the loaded-state layout from the result. Search,
 * search-clear and pull-to-refresh all reload through ResetViewModelData.
 * AppSettings.HasViewedAttachmentsWelcome decides whether the welcome view must be passed before
 * any data is requested.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AutoMapper;
using JaltaRix.Data;
using JaltaRix.Helpers;
using JaltaRix.Models.Vault.Helpers;
using JaltaRix.Pages.Communication.Messaging;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.Helpers;
using JaltaRix.Rebrand.Pages.IntroPopups;
using JaltaRix.Rebrand.ViewModels.Features.AttachmentLibrary;
using JaltaRix.Rebrand.ViewModels.Features.Communication.Messaging;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Resx;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.Models.Case;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.AttachmentLibrary
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttachmentLibraryPage : BasePage<AttachmentLibraryPageViewModel>
    {
        /// <summary>
        /// Resolved once in the constructor and used both to list attachments and to get a per-item
        /// access URL when an attachment is opened.
        /// </summary>
        private readonly MyAttachmentApiService _attachmentApiService;

        public AttachmentLibraryPage() : base(usePageState: true)
        {
            _attachmentApiService = Startup.ServiceProvider.GetService<MyAttachmentApiService>();

            this.InitializeComponent();

            // Runs after InitializeComponent because the state setters it reaches touch named XAML
            // views such as LoadingView and WelcomeView.
            InitPage();
        }

        protected override void InitPage()
        {
            // On a first visit only the welcome view is shown and no request is made; loading
            // starts from a Get Started handler once it sets the flag.
            if (!AppSettings.HasViewedAttachmentsWelcome)
            {
                SetPageState(PageState.Welcome, true);
            }
            else
            {
                UpdatePageUIFromState();

                GetDataFromAPI();
            }
        }

        protected override void InitViewModel()
        {
            ViewModel = new AttachmentLibraryPageViewModel();
        }

        public override async Task<bool> GetViewModelDataFromApi_Async()
        {
            try
            {
                return await GetCaseAttachments_Async();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        public override async Task<bool> UpdateViewModelDataFromApi_Async()
        {
            try
            {
                return await GetCaseAttachments_Async();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        public override async Task<bool> ResetViewModelDataFromApi_Async()
        {
            try
            {
                // Clearing the displayed items is what lets a new search or refresh drop entries,
                // because ProcessViewModelData_Async only adds items and never removes them.
                ViewModel.CollectionViewSource.Clear();

                return await GetCaseAttachments_Async();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        public async Task<bool> GetCaseAttachments_Async()
        {
            try
            {
                // The raw list is emptied before each request, so a failed or empty response
                // leaves nothing from the previous fetch to be mapped again.
                ViewModel.ApiCaseAttachments.Clear();

                var result = await _attachmentApiService.GetAttachmentsLibResponseAsync();

                // The pattern requires a non-null Value with at least one item; a successful but
                // null or empty Value adds nothing yet still returns true.
                if (result.Success && result.Value is { Count: > 0 })
                    ViewModel.ApiCaseAttachments.AddRange(result.Value);

                return result.Success;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        protected override void SetLoadingState()
        {
            LoadingView.IsVisible = true;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            WelcomeView.IsVisible = false;
            FeatureView.IsVisible = false;
        }

        protected override void SetLoadedState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            WelcomeView.IsVisible = false;
            FeatureView.IsVisible = true;
            PageHeader.InfoIconIsVisible = true;
        }

        protected override void SetWelcomeState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            WelcomeView.IsVisible = true;
            WelcomeView.SetVideoSource();
            FeatureView.IsVisible = false;
            PageHeader.InfoIconIsVisible = false;
        }

        protected override void SetDisconnectedState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = true;
            WelcomeView.IsVisible = false;
            FeatureView.IsVisible = false;
        }

        public override void SetOrUpdatePage_UI(bool isUpdate)
        {
            if (PageState == PageState.Loaded)
            {
                // The empty-library layout is used only when no search is active; an empty search
                // result keeps MainLayout visible so the no-results label below can appear.
                if (ViewModel.CollectionViewSource.Count <= 0 && !ViewModel.SearchActive)
                {
                    MainLayout.IsVisible = false;
                    NoMessagesLayout.IsVisible = true;
                    NoActivityView.IsVisible = true;
                }
                else
                {
                    MainLayout.IsVisible = true;
                    NoMessagesLayout.IsVisible = false;
                    NoActivityView.IsVisible = false;
                }

                // The collection view is bound to CollectionViewSource only on the first loaded
                // pass and keeps that same list afterwards.
                if (AttachmentsCollectionView.ItemsSource == null)
                    AttachmentsCollectionView.ItemsSource = ViewModel.CollectionViewSource;

                // For example, 3 items produce "Total: 3"; with 0 items the label is cleared
                // rather than showing "Total: 0".
                CountLabel.Text = ViewModel.CollectionViewSource.Count > 0 ? $"Total: {ViewModel.CollectionViewSource.Count}" : string.Empty;

                // Stops the pull-to-refresh spinner whichever way the load ended in the Loaded
                // state.
                AttachmentsCollectionViewRefresher.IsRefreshing = false;

                if (ViewModel.SearchActive && ViewModel.CollectionViewSource.Count <= 0)
                {
                    SearchTermLabel.Text = AttachmentLibrarySearchBar.SearchText;
                    SearchBarNoResultsLabel.IsVisible = true;
                }

                if (!ViewModel.SearchActive)
                {
                    SearchTermLabel.Text = string.Empty;
                    SearchBarNoResultsLabel.IsVisible = false;
                }
            }
        }

        public override async Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false)
        {
            if (ViewModel.SearchActive)
            {
                // Replaces the fetched list with a case-insensitive substring match on FileName;
                // for example, the search "REP" keeps "report.pdf" because both sides are
                // lowercased first.
                ViewModel.ApiCaseAttachments = ViewModel.ApiCaseAttachments
                    .Where(t => t.FileName.ToLower().Contains(AttachmentLibrarySearchBar.SearchText
                        .ToLower())).ToList();
            }

            foreach (var attachment in ViewModel.ApiCaseAttachments)
            {
                var mappedAttachment = App.Mapper.Map<AttachmentLibraryCollectionViewModel>(attachment);

                // Ownership decides which initials are shown: the current user's when OwnerID
                // equals AppSettings.UserID, otherwise the co-parent's.
                mappedAttachment.IsCurrentUser = attachment.OwnerID == AppSettings.UserID;

                var formattedFileSize = TPLocalVaultFileHelper.ReadableFileSize(attachment.FileSize);
                var date = DateTimeHelper.UtcDateTimeToLocalShortDatePattern(attachment.UploadDateTime);
                var time = DateTimeHelper.UtcDateTimeToLocalShortTimePattern(attachment.UploadDateTime);

                // Builds text such as "<readable size>, uploaded on <local date> at <local time>"
                // from the UTC upload timestamp.
                mappedAttachment.Information = formattedFileSize + ", uploaded on " + date + " at " + time;
                mappedAttachment.UserInitials = mappedAttachment.IsCurrentUser ? UserData.Initials : UserData.CoparentInitials;
                
                // Items whose ItemID is already listed are skipped. After an update without a
                // reset, only new attachments are appended, and the mapping already built for a
                // duplicate is discarded.
                if (ViewModel.CollectionViewSource.Any(x => x.ItemID == attachment.ItemID))
                    continue;

                ViewModel.CollectionViewSource.Add(mappedAttachment);
            }
        }

        private void AttachmentLibrarySearchBar_OnSearchComplete(string searchText)
        {
            SearchBarNoResultsLabel.IsVisible = false;
            // Copies the search bar's own active flag, then reloads so that
            // ProcessViewModelData_Async applies or drops the filter.
            ViewModel.SearchActive = AttachmentLibrarySearchBar.SearchActive;
            ResetViewModelData();
        }

        private void AttachmentLibrarySearchBar_OnSearchClear()
        {
            ViewModel.SearchActive = AttachmentLibrarySearchBar.SearchActive;
            ResetViewModelData();
        }

        private void AttachmentsCollectionViewRefresher_Refreshing(object? sender, EventArgs e)
        {
            ResetViewModelData();
        }

        private async void AttachmentsCollectionView_SelectionChanged(object? sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Clearing SelectedItem in the finally block raises this event again with an empty
                // selection; this check ends that second call.
                if (e.CurrentSelection is not { Count: > 0 }) return;

                var selectedAttachment = e.CurrentSelection.FirstOrDefault() as AttachmentLibraryCollectionViewModel;

                // An attachment whose blob is deleted gets only an alert and never triggers a
                // server request.
                if (selectedAttachment!.IsBlobDeleted)
                {
                    await DisplayAlert("Attachment Expired", "Attachments uploaded before August 2016 are unavailable.", "OK");
                    return;
                }

                if (await UserDialogs.Instance.ConfirmAsync($"View attachment {selectedAttachment.FileName}?", "View Attachment", "View", "Cancel"))
                {
                    try
                    {
                        // The access URL is requested at the moment the user chooses to view the
                        // file, not while the list loads.
                        var result = await _attachmentApiService.GetSasUrlAsync(selectedAttachment.ItemID);

                        if (!result.Success)
                        {
                            await UserDialogs.Instance.AlertAsync("Attachment Error", "Unable to retrieve the attachment from the server. Please try again.", "OK");
                            return;
                        }

                        var attachmentUrl = result.Value.ToString();

                        // The file name's extension decides the path: image formats open in
                        // AttachmentViewerPage, and every other file gets a download action sheet.
                        if (AttachmentHelper.IsImageFormat(Path.GetExtension(selectedAttachment.FileName)))
                            await ShowPopupPageAsync(new AttachmentViewerPage(selectedAttachment, attachmentUrl));
                        else
                        {
                            // The download label differs on iOS, where the file goes to the Files
                            // app.
                            var downloadButton = Device.RuntimePlatform == "iOS" ? "Download to Files" : "Download";

                            var config = new ActionSheetConfig()
                                .SetCancel("Cancel")
                                .Add(downloadButton, async () => await DownloadHelper.AttemptAttachmentDownloadAsync($"Downloading \"{selectedAttachment.FileName}\".", attachmentUrl, selectedAttachment.FileName, selectedAttachment.ItemID, selectedAttachment.ThreadID, true));

                            // The action sheet is not awaited; the download runs inside the button
                            // callback after this handler has returned.
                            UserDialogs.Instance.ActionSheet(config);
                        }
                    }
                    catch (Exception ex)
                    {
                        RaygunHelper.SendInBackground(ex);
                        await UserDialogs.Instance.AlertAsync("Attachment Download Error",
                            "Unexpected error. Our support team has been notified.", "OK");
                    }
                }
            }
            catch (Exception attEx)
            {
                RaygunHelper.SendInBackground(attEx);
            }
            finally
            {
                // Runs on every exit, including the early returns. Clearing the selection lets the
                // user tap the same item again.
                AttachmentsCollectionView.SelectedItem = null;
            }
        }

        private async void PageHeader_InfoIconEvent(object? sender, EventArgs e)
        {
            await ShowPopupPageAsync(new AttachmentsInfoPopup());
        }

        private void WelcomeView_GetStartedButtonClicked()
        {
            // Persisting the flag makes later InitPage calls skip the welcome view and load data
            // directly.
            AppSettings.HasViewedAttachmentsWelcome = true;
            SetPageState(PageState.Loading, true);
            GetDataFromAPI();
        }

        private void EmptyStateWelcomeView_GetStartedButtonClicked()
        {
            // Does the same as WelcomeView_GetStartedButtonClicked for the welcome button shown
            // inside the empty-state view.
            AppSettings.HasViewedAttachmentsWelcome = true;
            SetPageState(PageState.Loading, true);
            GetDataFromAPI();
        }
    }
}
