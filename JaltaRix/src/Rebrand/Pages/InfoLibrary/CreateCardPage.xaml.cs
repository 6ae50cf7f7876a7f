/*
 * Runs a form that either creates a new info-library card under a tab or edits an existing card,
 * depending on which constructor is used. The create constructor stores the library page and tab.
 * The edit constructor stores the details page and the card, changes the header and button text,
 * and pre-fills the entries from the card's fields. Pressing submit validates the form, disables
 * the button, shows a spinner, packs the entries into a create or edit request, sends it through
 * the info-library API service and handles the result. The name, phone, email and address flags
 * shared by these methods decide which optional sections go into each request.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Telerik.XamarinForms.Primitives;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Resx;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs.InfoLibrary.Requests;
using ALRITRA.Core.DTOs.InfoLibrary.Results;
using ALRITRA.Core.Models.InfoLibrary;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static JaltaRix.Resx.AppResources;

namespace JaltaRix.Rebrand.Pages.InfoLibrary
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateCardPage : BaseSubPage
    {
        /// <summary>
        /// Resolved from Startup's service provider in both constructors; every create and edit
        /// call goes through it.
        /// </summary>
        private readonly InfoLibraryApiService _infoLibraryApiService;
        /// <summary>
        /// Set only by the create constructor, and told to refresh after a successful create; it
        /// stays null in edit mode.
        /// </summary>
        private InfoLibraryPage LibraryPage { get; set; }
        /// <summary>
        /// Set only by the edit constructor.
        /// </summary>
        private CardDetailsPage CardPage { get; set; }
        /// <summary>
        /// Supplies the TabID for a new card; in edit mode the TabID comes from EditingCard
        /// instead.
        /// </summary>
        private InfoLibraryTab Tab { get; set; }
        /// <summary>
        /// The card being edited; its Fields supply both the pre-filled values and the existing
        /// ItemIDs sent back in the edit request.
        /// </summary>
        private InfoLibraryCard EditingCard { get; set; }
        /// <summary>
        /// True only after the edit constructor; CreateButton_Clicked branches on it to choose
        /// create or edit.
        /// </summary>
        private bool IsEditingCard { get; set; }
        /// <summary>
        /// Section flags: the request builders include a section's entries only when its flag is
        /// true, and the address flag adds Address, City, State and Zip together.
        /// </summary>
        private bool AddedName { get; set; }
        private bool AddedPhone { get; set; }
        private bool AddedAddress { get; set; }
        private bool AddedEmail { get; set; }
        public bool CardIsShared { get; set; }

        /// <summary>
        /// Create mode keeps the default button text and header for a new card.
        /// </summary>
        public CreateCardPage(InfoLibraryPage parent, InfoLibraryTab tab) : base(false, true)
        {
            _infoLibraryApiService = Startup.ServiceProvider.GetService<InfoLibraryApiService>();

            InitializeComponent();

            base.AttachNavigation(PageHeader, PageFooter);

            PageHeader.Title = AppResources.InfoLibraryCreateCardNavHeader;

            LibraryPage = parent;
            Tab = tab;

            // Attached after InitializeComponent, since the entry only exists once the XAML is
            // loaded.
            CardTitleEntry.TextChanged += CardTitleEntry_TextChanged;
        }

        /// <summary>
        /// Edit mode keeps a link to the details page and the card, and marks the page as editing.
        /// </summary>
        public CreateCardPage(CardDetailsPage parent, InfoLibraryCard editCard) : base(false, true)
        {
            _infoLibraryApiService = Startup.ServiceProvider.GetService<InfoLibraryApiService>();

            InitializeComponent();

            base.AttachNavigation(PageHeader, PageFooter);

            PageHeader.Title = AppResources.InfoLibraryEditCardNavHeader;

            CardPage = parent;
            EditingCard = editCard;
            IsEditingCard = true;

            btnCreateCard.Text = AppResources.InfoLibraryEditCardButtonText;

            CardTitleEntry.TextChanged += CardTitleEntry_TextChanged;

            // Runs after the TextChanged handler is attached, so filling in a non-empty title
            // raises TextChanged and enables the submit button.
            LoadCardFields();
        }

        private void CardTitleEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // A null or empty title disables submit; any change to the title also clears an
            // earlier title error, including the title-exists message.
            btnCreateCard.IsEnabled = !string.IsNullOrEmpty(CardTitleEntry.Text);
            ShowTitleErrorState(false);
        }

        private void ShowTitleErrorState(bool value, bool titleExists = false)
        {
            ShowEntryErrorState(CardTitleEntry, value);

            this.lblCardTitleEntryError.IsVisible = value;
            // When hiding, titleExists defaults to false, so the label text falls back to the
            // general error text.
            this.lblCardTitleEntryError.Text = titleExists ? AppResources.InfoLibraryCreateCardTitleExistsErrorText : AppResources.InfoLibraryCreateCardErrorText;
        }

        private void ShowNameErrorState(bool value)
        {
            ShowEntryErrorState(CardNameEntry, value);
            this.lblCardNameEntryError.IsVisible = value;
        }

        private void ShowPhoneErrorState(bool value)
        {
            // Unlike the other entries, the phone border is set directly on the calling thread
            // rather than queued; the cast expects EntryBorderColor to hold a Color.
            Application.Current.Resources.TryGetValue("EntryBorderColor", out var resource);
            CardPhoneNumberEntry.BorderColor = value ? Color.Red : (Color)resource;
            this.lblCardPhoneNumberEntryError.IsVisible = value;
        }

        private void ShowEmailErrorState(bool value)
        {
            ShowEntryErrorState(CardEmailEntry, value);
            this.lblEmailEntryError.IsVisible = value;
        }

        private void ShowAddressErrorState(bool value)
        {
            ShowEntryErrorState(CardAddressEntry, value);
            this.lblAddressEntryError.IsVisible = value;
        }

        private void ShowCityErrorState(bool value)
        {
            ShowEntryErrorState(CardCityEntry, value);
            this.lblCityEntryError.IsVisible = value;
        }

        private void ShowStateErrorState(bool value)
        {
            ShowEntryErrorState(CardStateEntry, value);
            this.lblStateEntryError.IsVisible = value;
        }

        private void ShowZipErrorState(bool value)
        {
            ShowEntryErrorState(CardZipCodeEntry, value);
            this.lblZipEntryError.IsVisible = value;
        }

        private void ShowEntryErrorState(FormEntry formEntry, bool value)
        {
            // Queued to the main thread, so the border change lands after this method returns.
            Device.BeginInvokeOnMainThread(() =>
            {
                Application.Current.Resources.TryGetValue("EntryBorderColor", out var resource);
                // Red marks the error; otherwise the app-wide EntryBorderColor resource restores
                // the normal border.
                formEntry.BorderColor = value ? Color.Red : (Color)resource;
            });
        }

        private void LoadCardFields()
        {
            CardTitleEntry.Text = EditingCard.Title;
            CardDescriptionEntry.Text = EditingCard.Description;
            ShareCardSwitch.IsToggled = EditingCard.Shared;

            if (EditingCard.Fields.Count > 0)
            {
                foreach (var field in EditingCard.Fields)
                {
                    // Name, phone and email hand their content to the helper, while each address
                    // part sets its own entry text first.
                    switch (field.Type)
                    {
                        case InfoLibraryFieldType.Name:
                            AddOrRemoveNameField(added: true, field.Content);
                            break;
                        case InfoLibraryFieldType.Phone:
                            AddOrRemovePhoneField(added: true, field.Content);
                            break;
                        case InfoLibraryFieldType.Email:
                            AddOrRemoveEmailField(added: true, field.Content);
                            break;
                        // Address, City, State and Zip are separate fields on the card, and each
                        // calls AddOrRemoveAddressField with added: true. A card with all four
                        // parts therefore makes four such calls for a single address section.
                        case InfoLibraryFieldType.Address:
                            CardAddressEntry.Text = field.Content;
                            AddOrRemoveAddressField(added: true);
                            break;
                        case InfoLibraryFieldType.City:
                            CardCityEntry.Text = field.Content;
                            AddOrRemoveAddressField(added: true);
                            break;
                        case InfoLibraryFieldType.State:
                            CardStateEntry.Text = field.Content;
                            AddOrRemoveAddressField(added: true);
                            break;
                        case InfoLibraryFieldType.Zip:
                            CardZipCodeEntry.Text = field.Content;
                            AddOrRemoveAddressField(added: true);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// This is an async void event handler, so exceptions are caught and reported here because
        /// nothing awaits it. Both branches validate first and return with the button untouched
        /// when validation fails.
        /// </summary>
        private async void CreateButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (!IsEditingCard)
                {
                    if (!await PerformValidation())
                    {
                        return;
                    }

                    // Disabled before the request so a second tap cannot send a duplicate while
                    // the call is in flight; the create failure path turns it back on.
                    btnCreateCard.IsEnabled = false;

                    ShowPopupLoadingSpinner("");
                    var request = CreateCardRequestFromForm();

                    var result = await CreateCard(request);

                    await HandleCreateCardResults(result);
                }
                else
                {
                    if (!await PerformValidation())
                    {
                        return;
                    }

                    btnCreateCard.IsEnabled = false;

                    ShowPopupLoadingSpinner("");
                    var request = CreateEditCardRequestFromForm();

                    var result = await EditCard(request);

                    // The built request is passed along with the result.
                    await HandleEditCardResults(result, request);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void CardTitleEntry_Completed(object sender, EventArgs e)
        {
            try
            {
                // Enter on the title moves focus on to the description.
                CardDescriptionEntry.Focus();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void CardTitleEntry_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                ShowTitleErrorState(false);
                // Brings the focused title to the top of the scroll view.
                await CreateCardScrollView.ScrollToAsync(CardTitleEntry, ScrollToPosition.Start, true);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void DetailsEntry_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                // Brings the description to the top of the scroll view when it gains focus.
                await CreateCardScrollView.ScrollToAsync(CardDescriptionEntry, ScrollToPosition.Start, true);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private CreateCardRequest CreateCardRequestFromForm()
        {
            var request = new CreateCardRequest();

            // Starts empty, so a card with no optional sections is sent with an empty list.
            request.Fields = new();

            // An empty title or description leaves the property at its default instead of sending
            // an empty string.
            if (!string.IsNullOrEmpty(CardTitleEntry.Text))
            {
                request.Title = CardTitleEntry.Text;
            }

            if (!string.IsNullOrEmpty(CardDescriptionEntry.Text))
            {
                request.Description = CardDescriptionEntry.Text;
            }

            request.TabID = Tab.ItemID;

            if (AddedName)
            {
                request.Fields.Add(new CreateFieldRequest() { Type = InfoLibraryFieldType.Name, Content = CardNameEntry.Text });
            }

            if (AddedPhone)
            {
                request.Fields.Add(new CreateFieldRequest() { Type = InfoLibraryFieldType.Phone, Content = CardPhoneNumberEntry.Text });
            }

            if (AddedEmail)
            {
                request.Fields.Add(new CreateFieldRequest() { Type = InfoLibraryFieldType.Email, Content = CardEmailEntry.Text });
            }

            // Address is always sent as four fields in this order, even when some of those entries
            // are blank.
            if (AddedAddress)
            {
                request.Fields.Add(new CreateFieldRequest() { Type = InfoLibraryFieldType.Address, Content = CardAddressEntry.Text });
                request.Fields.Add(new CreateFieldRequest() { Type = InfoLibraryFieldType.City, Content = CardCityEntry.Text });
                request.Fields.Add(new CreateFieldRequest() { Type = InfoLibraryFieldType.State, Content = CardStateEntry.Text });
                request.Fields.Add(new CreateFieldRequest() { Type = InfoLibraryFieldType.Zip, Content = CardZipCodeEntry.Text });
            }

            request.Shared = ShareCardSwitch.IsToggled;

            return request;
        }

        /// <summary>
        /// Any exception is reported and turned into a null result, which HandleCreateCardResults
        /// treats as a failure.
        /// </summary>
        private async Task<CreateCardResult> CreateCard(CreateCardRequest request)
        {
            try
            {
                return await _infoLibraryApiService.CreateCardAsync(request);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return null;
            }
        }

        private async Task HandleCreateCardResults(CreateCardResult result)
        {
            try
            {
                // The null-safe check sends a null result to the failure branch. Example: if
                // CreateCardAsync throws, CreateCard returns null, result?.ErrorCode is null, the
                // default case runs, and the generic connection message is shown.
                if (result?.Success == true)
                {
                    _eventTrackingService.TrackCreatedCard();

                    ClearPopupLoadingSpinner();
                    // Sets RefreshCards before calling RefreshPage on the library page, then pops
                    // this page.
                    LibraryPage.RefreshCards = true;
                    LibraryPage.RefreshPage();

                    await PopPageAsync();
                }
                else
                {
                    // The spinner is cleared before any error message or popup appears.
                    ClearPopupLoadingSpinner();

                    switch (result?.ErrorCode)
                    {
                        case CreateCardError.TitleExists:

                            // Shows the duplicate-title message under the title; typing in the
                            // title hides it again.
                            ShowTitleErrorState(true, titleExists: true);

                            break;
                        case CreateCardError.LimitReached:

                            // The card limit is shown as a popover instead of an inline error.
                            var popoverMaxCards = new NotificationPopover(AppResources.InfoLibraryMaxCardsHeader, AppResources.InfoLibraryMaxCardsText);
                            await ShowPopupPageAsync(popoverMaxCards);

                            break;
                        default:

                            // Uses the server's message when it has one, otherwise the generic
                            // connection text.
                            var error = string.IsNullOrEmpty(result?.ErrorMessage) ? "Please make sure you are connected to the internet and try again." : result.ErrorMessage;

                            ShowErrorAlert("Error Creating Event", error);
                            break;
                    }

                    // Re-enabled after every failure code, so the user can correct the form and
                    // submit again.
                    btnCreateCard.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                // An exception while handling the result still clears the spinner before it is
                // reported.
                ClearPopupLoadingSpinner();
                RaygunHelper.SendInBackground(ex);
            }
        }

        private EditCardRequest CreateEditCardRequestFromForm()
        {
            var request = new EditCardRequest();

            // ItemID identifies the card being changed, and TabID is copied from the card rather
            // than taken from a tab.
            request.ItemID = EditingCard.ItemID;
            request.Fields = new();

            if (!string.IsNullOrEmpty(CardTitleEntry.Text))
            {
                request.Title = CardTitleEntry.Text;
            }

            if (!string.IsNullOrEmpty(CardDescriptionEntry.Text))
            {
                request.Description = CardDescriptionEntry.Text;
            }

            request.TabID = EditingCard.TabID;

            // Each field reuses the ItemID of the card's first existing field of the same type, or
            // 0 when the card had none. Example: a card whose Phone field has ItemID 17 and that
            // has no Email field sends Phone with 17 and Email with 0.
            if (AddedName)
            {
                request.Fields.Add(new EditFieldRequest()
                {
                    ItemID = EditingCard.Fields.FirstOrDefault(x => x.Type == InfoLibraryFieldType.Name)?.ItemID ?? 0,
                    Type = InfoLibraryFieldType.Name,
                    Content = CardNameEntry.Text,
                    CardID = EditingCard.ItemID
                });
            }

            if (AddedPhone)
            {
                request.Fields.Add(new EditFieldRequest()
                {
                    ItemID = EditingCard.Fields.FirstOrDefault(x => x.Type == InfoLibraryFieldType.Phone)?.ItemID ?? 0,
                    Type = InfoLibraryFieldType.Phone,
                    Content = CardPhoneNumberEntry.Text,
                    CardID = EditingCard.ItemID
                });
            }

            if (AddedEmail)
            {
                request.Fields.Add(new EditFieldRequest()
                {
                    ItemID = EditingCard.Fields.FirstOrDefault(x => x.Type == InfoLibraryFieldType.Email)?.ItemID ?? 0,
                    Type = InfoLibraryFieldType.Email,
                    Content = CardEmailEntry.Text,
                    CardID = EditingCard.ItemID
                });
            }

            // All four address parts are sent together, each with its own existing ItemID or 0.
            if (AddedAddress)
            {
                request.Fields.Add(new EditFieldRequest()
                {
                    ItemID = EditingCard.Fields.FirstOrDefault(x => x.Type == InfoLibraryFieldType.Address)?.ItemID ?? 0,
                    Type = InfoLibraryFieldType.Address,
                    Content = CardAddressEntry.Text,
                    CardID = EditingCard.ItemID
                });

                request.Fields.Add(new EditFieldRequest()
                {
                    ItemID = EditingCard.Fields.FirstOrDefault(x => x.Type == InfoLibraryFieldType.City)?.ItemID ?? 0,
                    Type = InfoLibraryFieldType.City,
                    Content = CardCityEntry.Text,
                    CardID = EditingCard.ItemID
                });

                request.Fields.Add(new EditFieldRequest()
                {
                    ItemID = EditingCard.Fields.FirstOrDefault(x => x.Type == InfoLibraryFieldType.State)?.ItemID ?? 0,
                    Type = InfoLibraryFieldType.State,
                    Content = CardStateEntry.Text,
                    CardID = EditingCard.ItemID
                });

                request.Fields.Add(new EditFieldRequest()
                {
                    ItemID = EditingCard.Fields.FirstOrDefault(x => x.Type == InfoLibraryFieldType.Zip)?.ItemID ?? 0,
                    Type = InfoLibraryFieldType.Zip,
                    Content = CardZipCodeEntry.Text,
                    CardID = EditingCard.ItemID
                });
            }

            // The share switch is sent on every edit, whether or not it was changed.
            request.Shared = ShareCardSwitch.IsToggled;

            return request;
        }

        /// <summary>
        /// Like CreateCard, any exception is reported and becomes a null result for the caller to
        /// handle.
        /// </summary>
        private async Task<EditCardResult> EditCard(EditCardRequest request)
        {
            try
            {
                return await _infoLibraryApiService.EditCardAsync(request);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return null;
            }
        }
    }
}
