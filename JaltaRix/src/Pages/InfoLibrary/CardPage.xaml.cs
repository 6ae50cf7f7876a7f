/*
 * Shows one info library card, filled either at once from a view model passed in or, when only a
 * card ID is given, from a ViewCard request made in OnAppearing. Each fetch goes through a wrapper
 * that turns exceptions into null, then a handler that maps the result to
 * InfoLibraryCardViewModel, stores it in Card and fills the UI through SetCardDetails. RefreshCard
 * fetches nothing itself: it moves the card ID into RefreshCardItemId and clears Card, so the next
 * OnAppearing reloads with GetCard. Deleting asks for confirmation, calls the API, flags the
 * parent page and pops this page. Exceptions are sent to RaygunHelper and not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Acr.UserDialogs;
using JaltaRix.Pages.InfoLibrary.ViewModel;
using JaltaRix.Services;
using JaltaRix.Services.Api;
using JaltaRix.TPControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Data;
using JaltaRix.Managers;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.InfoLibrary;
using ALRITRA.Core.DTOs.InfoLibrary.Requests;
using ALRITRA.Core.DTOs.InfoLibrary.Results;
using ALRITRA.Core.Models.InfoLibrary;
using InfoLibraryCard = ALRITRA.Core.Models.InfoLibrary.InfoLibraryCard;

namespace JaltaRix.Pages.InfoLibrary
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardPage : BaseContentPage
    {
        /// <summary>
        /// Null until a fetch succeeds in the ID path, and set back to null by RefreshCard;
        /// OnAppearing shows the loading state while it is null.
        /// </summary>
        private InfoLibraryCardViewModel Card { get; set; }
        /// <summary>
        /// Set only by the ID constructor and never cleared, so each later appearance of such a
        /// page sends the ViewCard request again.
        /// </summary>
        private int? ViewCardItemId { get; set; }
        /// <summary>
        /// Set by RefreshCard and never cleared, so after the first refresh each later appearance
        /// refetches with GetCard. A page built from an ID can then run both requests in one
        /// OnAppearing.
        /// </summary>
        private int? RefreshCardItemId { get; set; }
        private InfoLibraryPage ParentPage { get; set; }
        private readonly InfoLibraryApiService _infoLibraryApiService;
        private readonly UserDataManager _userDataManager;
        
        /// <summary>
        /// Each load replaces this collection instead of clearing it, so the list view only shows
        /// the new fields once ItemsSource is assigned again.
        /// </summary>
        private ObservableCollection<InfoLibraryField> Fields { get; set; } =
            new ObservableCollection<InfoLibraryField>();
        
        /// <summary>
        /// The card is already loaded, so the loading state is turned off and the UI is filled at
        /// once. An exception is reported and leaves the page partly set up.
        /// </summary>
        public CardPage(InfoLibraryPage parent, InfoLibraryCardViewModel card) : base(true, false)
        {
            try
            {
                _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();
                _infoLibraryApiService = Startup.ServiceProvider.GetService<InfoLibraryApiService>();
                InitializeComponent();
                SetLoadingState(false);
                ParentPage = parent;
                Card = card;
                SetCardDetails(card);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Only the ID is stored here, and the loading indicator stays up until OnAppearing's fetch
        /// completes. This constructor has no try, so its exceptions reach the caller.
        /// </summary>
        public CardPage(InfoLibraryPage parent, int viewCardItemId) : base(true, false)
        {
            _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();
            _infoLibraryApiService = Startup.ServiceProvider.GetService<InfoLibraryApiService>();
            InitializeComponent();
            SetLoadingState(true);
            ViewCardItemId = viewCardItemId;
            ParentPage = parent;
        }

        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                
                // These checks are started without being awaited, so they don't hold up the card
                // fetch below.
                BackgroundTaskHelper.Run(async () => await _userDataManager.CoparentNameInfoEmptyCheck());
                BackgroundTaskHelper.Run(async () => await _userDataManager.UserNameInfoEmptyCheck());

                if (Card == null)
                {
                    SetLoadingState(true);
                }

                if (ViewCardItemId.HasValue)
                {
                    Fields = new ObservableCollection<InfoLibraryField>();
                    var viewCardRequest = new ViewCardRequest {CardID = ViewCardItemId.Value};
                    // ViewCard returns null on an exception; the handler then throws on
                    // result.Success inside its own try, and the loading indicator stays visible.
                    HandleViewCardResults(await ViewCard(viewCardRequest));
                }

                if (RefreshCardItemId.HasValue)
                {
                    Fields = new ObservableCollection<InfoLibraryField>();
                    // Binding the empty collection here clears the fields on screen before GetCard
                    // returns.
                    CardFieldsListView.ItemsSource = Fields;
                    var getCardRequest = new GetCardRequest {CardID = RefreshCardItemId.Value};
                    HandleGetCardResults(await GetCard(getCardRequest));
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }
        
        public override void SubscribeToEvents()
        {
            // Application.Current, not the page, is the subscriber, so UnsubscribeFromEvents
            // removes these callbacks by that subscriber and message name.
            MessagingCenter.Subscribe<Application>(Application.Current, "EditEvent", (sender) => EditEvent());
            MessagingCenter.Subscribe<Application>(Application.Current, "DeleteEvent", (sender) => DeleteEvent());
        }

        public override void UnsubscribeFromEvents()
        {
            MessagingCenter.Unsubscribe<Application>(Application.Current, "EditEvent");
            MessagingCenter.Unsubscribe<Application>(Application.Current, "DeleteEvent");
        }

        /// <summary>
        /// The indicator and the card content are shown in turn, never together. The change is
        /// posted to the main thread, so it can be called after an await on any thread.
        /// </summary>
        private void SetLoadingState(bool value)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                LoadingIndicator.IsVisible = value;
                CardHeader.IsVisible = !value;
                CardBody.IsVisible = !value;
                CardOptionsLayout.IsVisible = !value;
            });
        }

        /// <summary>
        /// SetErrorState(true) gives the same visibility as SetLoadingState(true): indicator shown,
        /// header, body and options hidden.
        /// </summary>
        private void SetErrorState(bool value)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                LoadingIndicator.IsVisible = value;
                CardHeader.IsVisible = !value;
                CardBody.IsVisible = !value;
                CardOptionsLayout.IsVisible = !value;
            });
        }

        public void SetCardDetails(InfoLibraryCardViewModel card)
        {
            try
            {
                // The UI writes run on the main thread. The returned task isn't awaited, so the
                // try below only catches errors raised while the work is being queued, not errors
                // inside the lambda.
                Device.InvokeOnMainThreadAsync(() =>
                {
                    // An empty tab name hides the whole header row instead of showing a blank
                    // title.
                    if (string.IsNullOrEmpty(card.TabName))
                    {
                        AppointmentDayHeader.IsVisible = false;
                    }
                    else
                    {
                        CardTabTitle.Text = card.TabName;
                    }

                    CardTitleLabel.Text = card.Title;
                    CardDetailsLabel.Text = card.Description;
                    SetupInitialsCircle(card.UserID);
                    SharingCardLayout.IsVisible = card.Shared;
                    PrivateCardLayout.IsVisible = !card.Shared;

                    // The action buttons are made visible only for the current user's own cards;
                    // for other cards their visibility is left as the layout sets it.
                    if (card.UserID == AppSettings.UserID)
                    {
                        AppointmentButtons.IsVisible = true;
                    }

                    // card.Fields must not be null here.
                    if (card.Fields.Count > 0)
                    {
                        CardFieldsListView.IsVisible = true;
                        
                        List<InfoLibraryField> fields = new List<InfoLibraryField>();
                        fields.AddRange(card.Fields);
                        // The four address parts are merged into one field. For example, Address
                        // "12 Main St", City "Springfield", State "IL" and ZipCode "62701" give
                        // "12 Main St\nSpringfield, IL 62701". Only the first field of each type
                        // is used, and First throws if City, State or ZipCode is missing when an
                        // Address exists.
                        if(fields.Any(x => x.Type == InfoLibraryFieldType.Address))
                        {
                            var address = fields.First(x => x.Type == InfoLibraryFieldType.Address);
                            var city = fields.First(x => x.Type == InfoLibraryFieldType.City);
                            var state = fields.First(x => x.Type == InfoLibraryFieldType.State);
                            var zip = fields.First(x => x.Type == InfoLibraryFieldType.ZipCode);
                            var newAddress = address.Content + "\n" + city.Content + ", " + state.Content + " " + zip.Content;

                            var newField = new InfoLibraryField()
                                {Type = InfoLibraryFieldType.Address, Content = newAddress};

                            // The parts are removed by reference and the merged field is added
                            // last, so the address always ends the list wherever it first stood.
                            fields.Remove(address);
                            fields.Remove(city);
                            fields.Remove(state);
                            fields.Remove(zip);
                            fields.Add(newField);
                        }
                        
                        Fields = new ObservableCollection<InfoLibraryField>(fields);
                        CardFieldsListView.ItemsSource = Fields;
                    }
                    else
                    {
                        CardFieldsListView.IsVisible = false;
                    }

                    // The edit time is used when present, and the label says "Edited"; otherwise
                    // it uses the creation time and says "Created". Both are formatted with the
                    // current culture's short date pattern.
                    var createdWhen = (card.UpdatedWhen ?? card.CreatedWhen).ToString(
                        System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat
                            .ShortDatePattern ?? string.Empty);
                    CardTimeLayout.Text =
                        (card.UpdatedWhen.HasValue ? "Edited" : "Created") + " on " + createdWhen;
                    
                });
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }
        

        /// <summary>
        /// The colours set the current user's initials apart from the co-parent's; any user ID
        /// other than the current user's is shown with the co-parent's initials.
        /// </summary>
        public void SetupInitialsCircle(int userId)
        {
            try
            {
                if (userId == AppSettings.UserID)
                {
                    InitialsLabel.Text = UserData.Initials;
                    InitialsCircle.BackgroundColor = Color.White;
                    InitialsCircle.BorderColor = Color.FromHex("#78939F");
                    InitialsLabel.TextColor = Color.FromHex("#78939F");
                }
                else
                {
                    InitialsLabel.Text = UserData.CoparentInitials;
                    InitialsCircle.BackgroundColor = Color.FromHex("#0a6968");
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Shows the button row with both the edit and the delete button, and sets the delete label
        /// text.
        /// </summary>
        public void SetupButtonActions(InfoLibraryCardDto card)
        {
            AppointmentButtons.IsVisible = true;
            DeleteButton.IsVisible = true;
            DeleteButtonLabel.Text = "Delete";
            EditButton.IsVisible = true;
        }

        private async void DeleteButton_Clicked(object sender, EventArgs e)
        {
            // The delete goes ahead only when the user presses the confirm button; any other
            // answer returns with nothing changed.
            var result = await UserDialogs.Instance.ConfirmAsync("Are you sure you want to delete this card?",
                "Confirm Delete",
                "Delete", null);

            if (!result)
            {
                return;
            }

            DeleteEvent();
        }

        private async void EditButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The view model is cast to InfoLibraryCard for the edit page, and this page is
                // passed along with it.
                await PushNavigationPage(new CreateCardPage(this, (InfoLibraryCard) Card));
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
            
        }

        private void EditEvent()
        {
        }

        private async void DeleteEvent()
        {
            try
            {
                // The spinner is cleared in HandleDeleteCardResults on both success and failure,
                // and in the catch below if anything throws first.
                ShowPopupLoadingSpinner("");
                
                // If Card is null, for example after RefreshCard and before the reload, this
                // throws; the catch then clears the spinner.
                var deleteCardRequest = new DeleteCardRequest() {CardID = this.Card.ItemID};
                var deleteCardResult = await DeleteCard(deleteCardRequest);
                await HandleDeleteCardResults(deleteCardResult);
            }
            catch (Exception e)
            {
                ClearPopupLoadingSpinner();
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Nothing is fetched here. The reload waits until the page appears again, and the parent's
        /// RefreshCards flag is set now.
        /// </summary>
        public void RefreshCard()
        {
            try
            {
                RefreshCardItemId = Card.ItemID;
                Card = null;
                ParentPage.RefreshCards = true;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private async Task<GetCardResult> GetCard(GetCardRequest request)
        {
            try
            {
                // Like the ViewCard and DeleteCard wrappers, this turns any exception into a null
                // result after reporting it.
                return await _infoLibraryApiService.GetCardAsync(request);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return null;
            }
        }

        private void HandleGetCardResults(GetCardResult result)
        {
            try
            {
                // A null result throws at this check and is only reported. An unsuccessful result
                // switches to the error state.
                if (result.Success)
                {
                    var card = result.Value;
                    var viewModel = App.Mapper.Map<InfoLibraryCardViewModel>(card);

                    this.Card = viewModel;
                    SetCardDetails(viewModel);
                    SetLoadingState(false);

                    return;
                }

                SetErrorState(true);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }
        

        private async Task<ViewCardResult> ViewCard(ViewCardRequest request)
        {
            try
            {
                return await _infoLibraryApiService.ViewCardAsync(request);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return null;
            }
        }
        

        private void HandleViewCardResults(ViewCardResult result)
        {
            try
            {
                // Unlike the GetCard handler, a failure here just returns and leaves the loading
                // state as it is.
                if (!result.Success)
                {
                    return;
                }

                var card = result.Value;
                var viewModel = App.Mapper.Map<InfoLibraryCardViewModel>(card);

                this.Card = viewModel;
                SetCardDetails(viewModel);
                SetLoadingState(false);

            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }
        
        private async Task<DeleteCardResult> DeleteCard(DeleteCardRequest request)
        {
            try
            {
                return await _infoLibraryApiService.DeleteCardAsync(request);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return null;
            }
        }

        private async Task HandleDeleteCardResults(DeleteCardResult result)
        {
            try
            {
                // The null-conditional check treats a null result from DeleteCard as a failure. On
                // failure only the spinner is cleared and the page stays open.
                if (result?.Success == true)
                {
                    ClearPopupLoadingSpinner();
                    // The flag is set before popping, so it is already in place when the parent
                    // page is shown again.
                    ParentPage.RefreshCards = true;
                    await Navigation.PopAsync();
                    return;
                }
                
                ClearPopupLoadingSpinner();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private void CardFieldsListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Resetting SelectedItem below raises this event again with an empty selection, and
            // that second call ends here.
            if (e.CurrentSelection is null || e.CurrentSelection.Count == 0)
            {
                return;
            }

            // If the item isn't an InfoLibraryField, this is null, and CopyToClipboard then throws
            // on field.Content and reports it.
            var selectedCard = e.CurrentSelection.FirstOrDefault() as InfoLibraryField;

            // Clearing the selection lets the same field be tapped again, since the event only
            // fires when the selection changes.
            CardFieldsListView.SelectedItem = null;
            ActionSheetConfig config = new ActionSheetConfig()
                .SetTitle("Copy to Clipboard")
                .SetCancel("Cancel")
                .Add("Copy Text", () => CopyToClipboard(selectedCard));

            UserDialogs.Instance.ActionSheet(config);
                                        
        }

        /// <summary>
        /// Runs from the action sheet callback without being awaited, so exceptions are caught here
        /// and reported instead of being raised.
        /// </summary>
        private static async void CopyToClipboard(InfoLibraryField field)
        {
            try
            {
                await Clipboard.SetTextAsync(field.Content);
                ToastConfig toast = new ToastConfig("Copied to clipboard")
                {
                    Position = ToastPosition.Bottom,
                    MessageTextColor = System.Drawing.Color.FromArgb(30, 30, 30),
                    BackgroundColor = System.Drawing.Color.FromArgb(104, 196, 164)
                };

                UserDialogs.Instance.Toast(toast);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }
    }
}
