/*
 * Shows one info library card read-only and offers the actions around it. A card reaches the page
 * either ready-made from a card tap, or by id from a link; in the link case it is fetched when the
 * page appears, and the view request also returns the card. After an edit, RefreshCard reloads the
 * card by id through the get request. Four overridden state methods switch between the loading,
 * error, disconnected and feature views. The card's owner gets edit and delete options, and
 * tapping a field label offers copy, call or email actions.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

using AutoMapper;
using Acr.UserDialogs;

using JaltaRix.Data;
using JaltaRix.Managers;
using JaltaRix.Resx;
using JaltaRix.Services;
using JaltaRix.Services.Api;

using ALRITRA.Core.DTOs.InfoLibrary.Results;
using ALRITRA.Core.DTOs.InfoLibrary.Requests;
using ALRITRA.Core.Models.InfoLibrary;

using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Rebrand.ViewModels.Features.InfoLibrary;


namespace JaltaRix.Rebrand.Pages.InfoLibrary
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardDetailsPage : BaseSubPage
    {
        /// <summary>
        /// Replaced with a new empty collection before each view or get request in
        /// RefreshCardDetails.
        /// </summary>
        private ObservableCollection<InfoLibraryField> Fields { get; set; }  = new ObservableCollection<InfoLibraryField>();

        /// <summary>
        /// The list page that opened this one. Its RefreshCards flag is set after a view, delete or
        /// refresh so the list reloads, and delete also calls its RefreshPage directly.
        /// </summary>
        InfoLibraryPage ParentPage { get; set; }
        /// <summary>
        /// The card currently shown. Null means nothing is loaded, which RefreshCardDetails uses to
        /// decide whether to show the loading view. The options menu, delete and edit all read it.
        /// </summary>
        InfoLibraryCardViewModel Card { get; set; }
        /// <summary>
        /// Set only by the link constructor. While it is non-null, every refresh calls the view
        /// endpoint.
        /// </summary>
        int? ViewCardItemId { get; set; }
        /// <summary>
        /// Set by RefreshCard from the shown card's ItemID. While it is non-null, every refresh
        /// calls the get endpoint.
        /// </summary>
        int? RefreshCardItemId { get; set; }
        readonly InfoLibraryApiService _infoLibraryApiService;
        readonly UserDataManager _userDataManager;


        ///<summary>
        /// Constructor for when a user clicks on a card
        ///</summary>
        public CardDetailsPage(InfoLibraryPage parent, InfoLibraryCardViewModel card) : base(false, true)
        {
            // Both constructors resolve the services from the app-wide service provider before
            // building the XAML.
            _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();
            _infoLibraryApiService = Startup.ServiceProvider.GetService<InfoLibraryApiService>();
            InitializeComponent();
            // Must follow InitializeComponent, because PageHeader and PageFooter are created
            // there.
            AttachNavigation(PageHeader, PageFooter);

            ParentPage = parent;
            Card = card;

            // The card is already in hand, so the details are filled without a network call. Card
            // is non-null, so a later refresh will not show the loading view.
            SetCardDetails(Card);
        }

        ///<summary>
        /// Constructor for when a user gets a link
        ///</summary>
        public CardDetailsPage(InfoLibraryPage parent, int viewCardItemId) : base(false, true)
        {
            _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();
            _infoLibraryApiService = Startup.ServiceProvider.GetService<InfoLibraryApiService>();
            InitializeComponent();
            AttachNavigation(PageHeader, PageFooter);
            
            // No card yet: details arrive when OnAppearing runs RefreshCardDetails, which sends a
            // view request for this id.
            ViewCardItemId = viewCardItemId;
            ParentPage = parent;
        }

        /// <summary>
        /// Each of the four state methods makes exactly one of LoadingView, ErrorView,
        /// DisconnectedView and FeatureView visible.
        /// </summary>
        protected override void SetLoadingState()
        {
            LoadingView.IsVisible = true;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = false;
        }

        protected override void SetLoadedState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = true;
        }

        protected override void SetDisconnectedState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = true;
            FeatureView.IsVisible = false;
        }

        protected override void SetErrorState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = true;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = false;
        }

        /// <summary>
        /// Runs on every appearance, including the return from the edit page. RefreshCardDetails is
        /// async void, so this returns before any request finishes.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            RefreshCardDetails();
        }

        /// <summary>
        /// Shows the loading view only if no card is held. It then sends a view request if
        /// ViewCardItemId is set, then a get request if RefreshCardItemId is set; both can run in
        /// one call, in that order. Neither id is cleared, so later appearances repeat the same
        /// requests. A page opened from a card tap and never refreshed has both ids null and
        /// fetches nothing.
        /// </summary>
        async void RefreshCardDetails()
        {
            try
            {
                // A held card stays visible during a background reload. After RefreshCard nulls
                // Card, the loading view appears instead.
                if (Card == null) SetLoadingState();

                if (ViewCardItemId != null)
                {
                    Fields = new ObservableCollection<InfoLibraryField>();
                    var viewCardRequest = new ViewCardRequest
                    {
                        CardID = ViewCardItemId
                    };
                    var viewCardResult = await ViewCard(viewCardRequest);
                    // ViewCard returns null when the call throws; the handler then shows the
                    // error state.
                    HandleViewCardResults(viewCardResult);
                }

                if (RefreshCardItemId != null)
                {
                    Fields = new ObservableCollection<InfoLibraryField>();
                    var getCardRequest = new GetCardRequest
                    {
                        CardID = RefreshCardItemId
                    };
                    var getCardResult = await GetCard(getCardRequest);
                    HandleGetCardResults(getCardResult);
                }
            }
            catch (Exception ex)
            {
                // Errors are reported through RaygunHelper and the page keeps whichever state it
                // last set.
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// This wrapper, like GetCard and DeleteCard, reports any exception and returns null. The
        /// handlers therefore need only one null-or-unsuccessful check.
        /// </summary>
        async Task<ViewCardResult> ViewCard(ViewCardRequest request)
        {
            try { return await _infoLibraryApiService.ViewCardAsync(request); }
            catch (Exception e) { RaygunHelper.SendInBackground(e); return null; }
        }

        async Task<GetCardResult> GetCard(GetCardRequest request)
        {
            try { return await _infoLibraryApiService.GetCardAsync(request); }
            catch (Exception e) { RaygunHelper.SendInBackground(e); return null; }
        }

        /// <summary>
        /// On success it maps the result through App.Mapper into a view model and stores it as
        /// Card, so the options menu sees the fresh owner and id; it then fills the labels and
        /// shows the loaded view. A null or unsuccessful result shows the error view. The parent
        /// flag for this path is set by RefreshCard, not here.
        /// </summary>
        void HandleGetCardResults(GetCardResult result)
        {
            try
            {
                if (result != null && result.Success)
                {
                    var card = result.Value;
                    var refreshCardViewModel = App.Mapper.Map<InfoLibraryCardViewModel>(card);
                    Card = refreshCardViewModel;
                    SetCardDetails(refreshCardViewModel);
                    SetLoadedState();
                }
                else SetErrorState();
            }
            catch (Exception e) { RaygunHelper.SendInBackground(e); }
        }

        void HandleViewCardResults(ViewCardResult result)
        {
            try
            {
                // A failed view result switches to the error view, like the get path.
                if (result == null || !result.Success) { SetErrorState(); return; }

                // when a card is marked as viewed we want refresh the main cards page as well
                ParentPage.RefreshCards = true;

                // Same mapping and display steps as the get path.
                var card = result.Value;
                var refreshCardViewModel = App.Mapper.Map<InfoLibraryCardViewModel>(card);
                Card = refreshCardViewModel;
                SetCardDetails(refreshCardViewModel);
                SetLoadedState();
            }
            catch (Exception e) { RaygunHelper.SendInBackground(e); }
        }        

        /// <summary>
        /// All UI work is queued onto the main thread because this runs after awaited network
        /// calls. The queued work is not awaited, so the method returns before the labels change.
        /// </summary>
        public void SetCardDetails(InfoLibraryCardViewModel card)
        {
            try
            {                
                Device.InvokeOnMainThreadAsync(() =>
                {
                    // The owner comparison drives the header action icons and the avatar: the
                    // user's own card shows UserData.Initials, any other shows CoparentInitials.
                    var isCurrentUserCard = card.UserID == AppSettings.UserID;
                    userAvatar.IsCurrentUser = isCurrentUserCard;
                    PageHeader.ActionIconsVisible = isCurrentUserCard;
                    userAvatar.Initials = isCurrentUserCard ? UserData.Initials : UserData.CoparentInitials;

                    lblCardName.Text = card.Title;
                    lblCardDetails.Text = card.Description;
                    iconCardSharing.ResourceId = card.Shared ? "infolibrary-shared-gray.svg" : "infolibrary-private-to-user-gray.svg";
                    // Shared true with TabName "Medical" gives "Shared in Medical". Private with
                    // an empty tab gives "Private " with a trailing space.
                    lblCardSharing.Text = $"{(card.Shared ? "Shared" : "Private")} {(string.IsNullOrEmpty(card.TabName) ? string.Empty : "in " + card.TabName)}";

                    // Each listed field type turns its layout visible; types not listed are
                    // skipped. StreetLine2, City and PostCode are read only through the Address
                    // case. Layouts are never hidden here; ClearUiFields does that.
                    if (card.Fields.Count > 0)
                    {
                        foreach (var field in card.Fields)
                        {
                            switch (field.Type)
                            {
                                case InfoLibraryFieldType.FullName:
                                    layoutNameField.IsVisible = true;
                                    lblCardNameField.Text = field.Content;
                                    break;

                                case InfoLibraryFieldType.PhoneNumber:
                                    layoutPhoneNumberField.IsVisible = true;
                                    lblCardPhoneNumberField.Text = field.Content;
                                    break;

                                case InfoLibraryFieldType.EmailAddress:
                                    layoutEmailField.IsVisible = true;
                                    lblCardEmailField.Text = field.Content;
                                    break;

                                case InfoLibraryFieldType.Address:
                                    layoutAddressField.IsVisible = true;
                                    // First requires all four address parts to be present in
                                    // card.Fields. For parts "12 Main Road", "Flat 3",
                                    // "Springfield" and "AB1 2CD" the label reads "12 Main Road"
                                    // on one line, then "Flat 3, Springfield AB1 2CD".
                                    var line1 = card.Fields.First(x => x.Type == InfoLibraryFieldType.Address);
                                    var line2 = card.Fields.First(x => x.Type == InfoLibraryFieldType.StreetLine2);
                                    var city = card.Fields.First(x => x.Type == InfoLibraryFieldType.City);
                                    var postCode = card.Fields.First(x => x.Type == InfoLibraryFieldType.PostCode);
                                    var address = line1.Content + "\n" + line2.Content + ", " + city.Content + " " + postCode.Content;
                                    lblCardAddressField.Text = address;
                                    break;
                            }
                        }
                    }
                    // The timestamps are shown in device local time, using the current culture's
                    // short date and short time patterns.
                    var createdWhenDate = card.CreatedWhen.LocalDateTime.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                    var createdWhenTime = card.CreatedWhen.LocalDateTime.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern);
                    lblCreatedOn.Text = $"Created on {createdWhenDate} at {createdWhenTime}";
                    // The edit icon and edited label appear only when UpdatedWhen has a value.
                    // Otherwise lblEditedOn is left as it was.
                    editIcon.IsVisible = card.UpdatedWhen.HasValue;
                    if (card.UpdatedWhen.HasValue)
                    {
                        var editedWhenDate = card.UpdatedWhen.Value.LocalDateTime.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                        var editedWhenTime = card.UpdatedWhen.Value.LocalDateTime.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern);
                        lblEditedOn.Text = $"Edited on {editedWhenDate} at {editedWhenTime}";

                    }
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        #region Navigation and Actions

        async void NavigationHeader_BackButtonEvent(object sender, EventArgs e)
        {
            await PopPageAsync();
        }

        /// <summary>
        /// Returns silently when no card is loaded or it belongs to another user, matching the
        /// header icons hidden in SetCardDetails.
        /// </summary>
        void CardDetailsOptionsSelected(object sender, EventArgs e)
        {
            if (Card == null || Card.UserID != AppSettings.UserID) return;

            var editActionLabel = AppResources.InfoLibraryCardOptionsEdit;
            var deleteActionLabel = AppResources.InfoLibraryCardOptionsDelete;
            var cancelActionLabel = AppResources.CommonCloseText;

            var options = new ActionSheetConfig()
                .SetTitle(AppResources.InfoLibraryCardOptionsTitle)
                .SetCancel(cancelActionLabel)
                .Add(editActionLabel, () => EditCard())
                .Add(deleteActionLabel, () => DeleteEvent());
            UserDialogs.Instance.ActionSheet(options);
        }

        /// <summary>
        /// Order is confirm, spinner, request, handler. Declining the confirm returns before the
        /// spinner appears. The spinner is cleared by the handler on both outcomes, or by the catch
        /// below.
        /// </summary>
        async void DeleteEvent()
        {
            try
            {
                var confirm = new ConfirmConfig()
                {
                    Title = "Confirm delete",
                    Message = "Are you sure you want to delete this card?",
                    OkText = "Delete",
                };

                if (!await UserDialogs.Instance.ConfirmAsync(confirm)) return;

                ShowPopupLoadingSpinner("");
                var request = new DeleteCardRequest { CardID = Card.ItemID };
                var result = await DeleteCard(request);
                await HandleDeleteCardResults(result);
            }
            catch (Exception ex)
            {
                ClearPopupLoadingSpinner();
                RaygunHelper.SendInBackground(ex);
            }
        }

        async Task<DeleteCardResult> DeleteCard(DeleteCardRequest request)
        {
            try { return await _infoLibraryApiService.DeleteCardAsync(request); }
            catch (Exception e) { RaygunHelper.SendInBackground(e); return null; }
        }

        /// <summary>
        /// A null result (the delete call threw) is treated as a failure and clears the spinner.
        /// </summary>
        async Task HandleDeleteCardResults(DeleteCardResult result)
        {
            try
            {
                if (result != null && result.Success)
                {
                    ClearPopupLoadingSpinner();
                    // The list is flagged and reloaded before this page pops, so the user returns
                    // to a list without the deleted card.
                    ParentPage.RefreshCards = true;
                    ParentPage.RefreshPage();
                    await PopPageAsync();
                }
                else ClearPopupLoadingSpinner();
            }
            catch (Exception ex) { RaygunHelper.SendInBackground(ex); }
        }

        /// <summary>
        /// CreateCardPage receives this page and the current Card, and is pushed without animation.
        /// </summary>
        async void EditCard()
        {
            try
            {
                var editCardPage = new CreateCardPage(this, Card);
                await PushPageAsync(editCardPage, false);
            }
            catch (Exception ex) { RaygunHelper.SendInBackground(ex); }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Hides all four field layouts. SetCardDetails only ever shows them, so call this before
        /// showing a card that has fewer fields.
        /// </summary>
        public void ClearUiFields()
        {
            layoutNameField.IsVisible = false;
            layoutPhoneNumberField.IsVisible = false;
            layoutEmailField.IsVisible = false;
            layoutAddressField.IsVisible = false;
        }

        /// <summary>
        /// Public reload entry. It takes the id from the current Card, so a card must be loaded. It
        /// then nulls Card so the loading view shows, starts the refresh without awaiting it, and
        /// flags the parent list.
        /// </summary>
        public void RefreshCard()
        {
            try
            {
                RefreshCardItemId = Card.ItemID;
                Card = null;
                RefreshCardDetails();
                ParentPage.RefreshCards = true;
            }
            catch (Exception ex) { RaygunHelper.SendInBackground(ex); }
        }
        #endregion

        #region Events
        /// <summary>
        /// Retry reruns the same refresh with whatever ids are currently set.
        /// </summary>
        void DisconnectedView_RefreshEvent(object sender, EventArgs e)
        {
            RefreshCardDetails();
        }
        /// <summary>
        /// Rejects only null and empty text; whitespace passes.
        /// </summary>
        bool ValidateFieldData(string fieldData)
        {
            return (!string.IsNullOrEmpty(fieldData));
        }
        /// <summary>
        /// The sender is used as a Label. When its text is non-empty, a copy-only action sheet is
        /// offered.
        /// </summary>
        void InfoLibraryField_Tapped(object sender, EventArgs e)
        {
            try
            {
                var selectedLabel = sender as Label;
                if (ValidateFieldData(selectedLabel.Text))
                {
                    var copyToClipboardLabel = "Copy to Clipboard";
                    var cancelActionLabel = AppResources.CommonCloseText;
                    var options = new ActionSheetConfig()
                        .SetCancel(cancelActionLabel)
                        .Add(copyToClipboardLabel, () => CopyToClipboard(selectedLabel.Text));
                    UserDialogs.Instance.ActionSheet(options);
                }
            }
            catch (Exception ex) { RaygunHelper.SendInBackground(ex); }
        }

        async void CallPhoneNumber_Tapped(object sender, EventArgs e)
        {
            try
            {
                var selectedLabel = sender as Label;
                if (ValidateFieldData(selectedLabel.Text))
                {
                    // Trims the text and strips all spaces, so " 0123 456 789 " becomes
                    // "0123456789" for both the dialer and the action label. The copy option still
                    // uses the raw label text.
                    var phoneNumber = selectedLabel.Text.Trim().Replace(" ", string.Empty);
                    var actionLabel = $"Call {phoneNumber}";
                    var cancelActionLabel = AppResources.CommonCloseText;
                    var copyToClipboardLabel = "Copy to Clipboard";
                    var options = new ActionSheetConfig()
                        .SetCancel(cancelActionLabel)
                        .Add(copyToClipboardLabel, () => CopyToClipboard(selectedLabel.Text))
                        .Add(actionLabel, () => OpenPhoneDialer(phoneNumber));
                    UserDialogs.Instance.ActionSheet(options);
                }
            }
            catch (ArgumentNullException ex) { _ = ex; await DisplayAlert("Unable to place call", "Un", "OK"); }
            catch (FeatureNotSupportedException fnsEx) 
            { 
                RaygunHelper.SendInBackground(fnsEx);
                await DisplayAlert("Feature not supported", "This feature is not supported on this device", "OK"); 
            }
            catch (Exception ex) 
            { 
                RaygunHelper.SendInBackground(ex);
                await DisplayAlert("Unexpected Error", "An unexpected error has occurred", "OK"); 
            }
        }

        async void OpenPhoneDialer(string phoneNumber)
        {
            // Xamarin.Essentials PhoneDialer.Open throws FeatureNotSupportedException on devices
            // without a dialer; the alert below covers that case.
            try { PhoneDialer.Open(phoneNumber); }
            catch (FeatureNotSupportedException fnsEx)
            {
                RaygunHelper.SendInBackground(fnsEx);
                await DisplayAlert("Feature not supported", "This feature is not supported on this device", "OK");
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                await DisplayAlert("Unexpected Error", "An unexpected error has occurred", "OK");
            }
        }

        void SendEmail_Tapped(object sender, EventArgs e)
        {
            try
            {
                var selectedLabel = sender as Label;
                if (ValidateFieldData(selectedLabel.Text))
                {
                    var actionLabel = $"Email {selectedLabel.Text}";
                    var copyToClipboardLabel = "Copy to Clipboard";
                    var cancelActionLabel = AppResources.CommonCloseText;
                    var options = new ActionSheetConfig()
                        .SetCancel(cancelActionLabel)
                        .Add(copyToClipboardLabel, () => CopyToClipboard(selectedLabel.Text))
                        .Add(actionLabel, async () => await SendEmail(selectedLabel.Text));
                    UserDialogs.Instance.ActionSheet(options);
                }
            }
            catch (Exception ex) { RaygunHelper.SendInBackground(ex); }
        }

        /// <summary>
        /// The recipient text is split on ';', so "first;second" becomes two To entries. Parts are
        /// not trimmed, so a space after a semicolon stays in the address.
        /// </summary>
        async Task SendEmail(string recipient)
        {
            try
            {
                var addressArray = new List<string>();
                if (recipient.Contains(';')) addressArray = recipient.Split(';').ToList();
                else addressArray.Add(recipient);

                var message = new EmailMessage
                {
                    To = addressArray
                };
                // Opens the platform's email composer with the recipients filled in.
                await Email.ComposeAsync(message);
            }
            catch (FeatureNotSupportedException fnsEx)
            {
                RaygunHelper.SendInBackground(fnsEx);
                await DisplayAlert("Feature not supported", "This feature is not supported on this device", "OK");
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                await DisplayAlert("Unexpected Error", "An unexpected error has occurred", "OK");
            }
        }

        /// <summary>
        /// async void, so the caller does not wait for the clipboard write. The three-second toast
        /// appears only on virtual devices or iOS; elsewhere this method shows no confirmation.
        /// </summary>
        static async void CopyToClipboard(string text)
        {
            await Clipboard.SetTextAsync(text);
            if((DeviceInfo.DeviceType == DeviceType.Virtual) || (DeviceInfo.Platform == DevicePlatform.iOS))
                await ToastBar.ShowAsync("Copied to clipboard", 3000);
        }
        #endregion
    }
}
