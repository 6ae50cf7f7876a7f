/*
 * Builds a create-card form entirely in code, then gathers its values into a new card and submits
 * it through UserServices. InitializeComponent builds the controls, hooks their events and leaves
 * the optional name, phone, email and address groups hidden. Tapping a pill reveals one of those
 * groups. Each text change updates that field's error label and its pill, then calls Validation,
 * which enables the create button according to which groups are visible. InitialState loads the
 * country lookup table and prefills the form. CreateButton_Clicked re-checks the form with
 * ValidationCheck, builds the contact, creates the card, parses the JSON reply, redeems the card
 * and shows a modal.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PhoneNumbers;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.Objects;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Resx;
using ALRITRA.Core.Mapping;
using ALRITRA.Core.Mobile.Api;
using ALRITRA.Core.Mobile.Api.Responses;
using ALRITRA.Core.Mobile.Api.Responses.InformationLibrary;
using ALRITRA.Core.Mobile.Models;
using ALRITRA.Core.Mobile.Services.Users;
using ALRITRA.Core.Moblie.Models.Api;
using ALRITRA.Core.Shared.Models;
using ALRITRA.Core.Shared.Models.InformationLibrary;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Modals;
using JaltaRix.Rebrand.Xaml.Helpers;
using ALRITRA.Core.Mobile.Api.Requests.InformationLibrary;
using ZC = PhoneNumbers.PhoneNumberUtil;
using ALRITRA.Core.Mobile;
using JaltaRix.Resx;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Toggles;
using Telerik.XamarinForms.Primitives;
using ResX = JaltaRix.Resx.AppResources;
using Xamarin.Essentials;
using Microsoft.Extensions.Logging;

namespace JaltaRix.Rebrand.Pages.InfoLibrary
{
    public partial class CreateCardPage : BaseSubPage
    {
        public ShareCardApiMapper ShareCardMapper { get; set; }
        /// <summary>
        /// The order matters: InitializeComponent must create the controls before InitialState
        /// reads and fills them. InitialState is async void, so the constructor returns as soon as
        /// InitialState first awaits, and the rest of the prefill finishes later on its own.
        /// </summary>
        public CreateCardPage (ShareCardApiMapper mapper)
        {
            ShareCardMapper = mapper;
            InitializeComponent();
            InitialState();
        }

        #region fields
        /// <summary>
        /// Field initializers run before the constructor body, so this service is already resolved
        /// when InitialState uses it from the constructor.
        /// </summary>
        private readonly UserServices UserServices = ServiceContainer.Resolve<UserServices>();
        /// <summary>
        /// Maps a key to a pipe-separated "city|state|zip" value. DeterminedCountry reads it to
        /// autofill the address fields. InitialState assigns it, either from stored preferences or
        /// from the local country definitions.
        /// </summary>
        private IReadOnlyDictionary<string, string> countryDefinitions;

        protected ILogger Logger = ServiceContainer.Resolve<ILogger<CreateCardPage>>();
        #endregion

        #region layout
        /// <summary>
        /// The page has no XAML markup; InitializeComponent below creates these controls. They are
        /// kept as fields because the event handlers, validation and contact building read their
        /// text and toggle their visibility later.
        /// </summary>
        private NavigationHeader PageHeader;
        private ScrollView CreateCardScrollView;
        private PageStackLayout PageBody;
        private ToggleSwitch ShareCardSwitch;
        private FormEntry CardTitleEntry;
        private BCLabel lblCardTitleEntryError;
        private FormEditor CardDescriptionEntry;
        private StackLayout CardNameEntryLayout;
        private FormEntry CardNameEntry;
        private BCLabel lblCardNameEntryError;
        private StackLayout CardPhoneNumberLayout;
        private FormEntry CardPhoneNumberEntry;
        private BCLabel lblCardPhoneNumberEntryError;
        private StackLayout CardEmailEntryLayout;
        private FormEntry CardEmailEntry;
        private BCLabel lblEmailEntryError;
        private StackLayout AddressEntryLayout;
        private FormEntry CardAddressEntry;
        private BCLabel lblAddressEntryError;
        private FormEntry CardCityEntry;
        private BCLabel lblCityEntryError;
        private FormEntry CardStateEntry;
        private BCLabel lblStateEntryError;
        private FormEntry CardZipCodeEntry;
        private BCLabel lblZipEntryError;
        private RadExpander AddFieldsExpander;
        private SVGIcon AddFieldsIndicator;
        private StackLayout AddFieldsLayout;
        private SelectablePill NamePill;
        private SelectablePill PhoneNumberPill;
        private SelectablePill EmailPill;
        private SelectablePill AddressNumberPill;
        private PrimaryButton btnCreateCard;
        private NavigationFooter PageFooter;

        /// <summary>
        /// Builds the page top to bottom: the header, then a scroll view holding the share switch
        /// and the form, then a shadowed bottom bar with the add-fields expander and the create
        /// button, and finally the footer. The bottom bar is outside the scroll view. The title
        /// entry is limited to 75 characters, the description to 500 and every other entry to 100.
        /// The phone entry is built inline rather than through CreateFormEntry because it also
        /// subscribes to Focused. The create button starts disabled, and the expander starts
        /// collapsed, holding the four pills in two rows.
        /// </summary>
        private void InitializeComponent()
        {
            PageHeader = new NavigationHeader();
            PageHeader.SetValue(NavigationHeader.TitleProperty, AppResources.InfoLibraryCreateCardNavHeader);
            PageHeader.SetValue(NavigationHeader.BackButtonIsVisibleProperty, true);
            PageHeader.BackButtonEvent += NavigationHeader_BackButtonEvent;

            ShareCardSwitch = new ToggleSwitch { VerticalOptions = LayoutOptions.Start };
            ShareCardSwitch.Toggled += ShareCardSwitch_Toggled;

            var shareCardTextLayout = new PageStackLayout
            {
                Spacing = 5,
                Margin = 0,
                Padding = 0,
                VerticalOptions = LayoutOptions.Start,
                Children =
                {
                    new BCLabelBold
                    {
                        FontSize = 18,
                        TextColor = ResourceColor("NeutralsCharcoal"),
                        Margin = 0,
                        Text = AppResources.InfoLibraryCreateCardShareSwitchHeader
                    },
                    new BCLabel
                    {
                        FontSize = 14,
                        Margin = 0,
                        Padding = 0,
                        TextColor = ResourceColor("NeutralsGray"),
                        Text = AppResources.InfoLibraryCreateCardShareSwitchText
                    }
                }
            };

            var shareCardLayout = new StackLayout
            {
                Padding = 0,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 0, 0, 5),
                Spacing = 18,
                Orientation = StackOrientation.Horizontal,
                Children = { ShareCardSwitch, shareCardTextLayout }
            };

            CardTitleEntry = CreateFormEntry(AppResources.InfoLibraryCreateCardTitleField, 75);
            CardTitleEntry.TextChanged += CardTitleEntry_TextChanged;
            lblCardTitleEntryError = CreateErrorLabel();
            var cardTitleLayout = new StackLayout
            {
                Padding = 0,
                Margin = 0,
                Spacing = 8,
                Children = { CardTitleEntry, lblCardTitleEntryError }
            };

            CardDescriptionEntry = new FormEditor();
            CardDescriptionEntry.SetValue(FormEditor.EditorHeightProperty, 124);
            CardDescriptionEntry.SetValue(FormEditor.TitleProperty, AppResources.InfoLibraryCreateCardDescriptionField);
            CardDescriptionEntry.SetValue(FormEditor.TitleFontSizeProperty, 18);
            CardDescriptionEntry.SetValue(FormEditor.EditorFontSizeProperty, 18);
            CardDescriptionEntry.SetValue(FormEditor.MaxCharacterLengthProperty, 500);
            CardDescriptionEntry.SetValue(FormEditor.HighlightOnFocusProperty, true);

            CardNameEntry = CreateFormEntry(AppResources.InfoLibraryCreateCardNameField, 100);
            CardNameEntry.TextChanged += CardNameEntry_TextChanged;
            lblCardNameEntryError = CreateErrorLabel();
            CardNameEntryLayout = CreateHiddenFieldLayout(CardNameEntry, lblCardNameEntryError);

            CardPhoneNumberEntry = new FormEntry { Margin = 0 };
            CardPhoneNumberEntry.Focused += PhoneFieldEntry_Focused;
            CardPhoneNumberEntry.SetValue(FormEntry.HighlightOnFocusProperty, true);
            CardPhoneNumberEntry.SetValue(FormEntry.TitleProperty, AppResources.InfoLibraryCreateCardPhoneNumberField);
            CardPhoneNumberEntry.SetValue(FormEntry.TitleFontSizeProperty, 18);
            CardPhoneNumberEntry.SetValue(FormEntry.MaxCharacterLengthProperty, 100);
            CardPhoneNumberEntry.SetValue(FormEntry.EntryHeightProperty, 50);
            CardPhoneNumberEntry.TextChanged += CardPhoneNumberEntry_TextChanged;
            lblCardPhoneNumberEntryError = CreateErrorLabel();
            CardPhoneNumberLayout = CreateHiddenFieldLayout(CardPhoneNumberEntry, lblCardPhoneNumberEntryError);

            CardEmailEntry = CreateFormEntry(AppResources.InfoLibraryCreateCardEmailField, 100);
            CardEmailEntry.TextChanged += CardEmailEntry_TextChanged;
            lblEmailEntryError = CreateErrorLabel();
            CardEmailEntryLayout = CreateHiddenFieldLayout(CardEmailEntry, lblEmailEntryError);

            CardAddressEntry = CreateFormEntry(AppResources.InfoLibraryCreateCardAddressField, 100);
            CardAddressEntry.TextChanged += CardAddressEntry_TextChanged;
            lblAddressEntryError = CreateErrorLabel();
            CardCityEntry = CreateFormEntry(AppResources.InfoLibraryCreateCardCityField, 100);
            CardCityEntry.TextChanged += CardCityEntry_TextChanged;
            lblCityEntryError = CreateErrorLabel();
            CardStateEntry = CreateFormEntry(AppResources.InfoLibraryCreateCardStateField, 100);
            CardStateEntry.TextChanged += CardStateEntry_TextChanged;
            lblStateEntryError = CreateErrorLabel();
            CardZipCodeEntry = CreateFormEntry(AppResources.InfoLibraryCreateCardZipCodeField, 100);
            CardZipCodeEntry.TextChanged += CardZipCodeEntry_TextChanged;
            lblZipEntryError = CreateErrorLabel();
            AddressEntryLayout = new StackLayout
            {
                IsVisible = false,
                Spacing = 8,
                Children =
                {
                    CardAddressEntry, lblAddressEntryError,
                    CardCityEntry, lblCityEntryError,
                    CardStateEntry, lblStateEntryError,
                    CardZipCodeEntry, lblZipEntryError
                }
            };

            var cardFormLayout = new StackLayout
            {
                Margin = 0,
                Padding = 0,
                Spacing = 16,
                VerticalOptions = LayoutOptions.Start,
                Children =
                {
                    cardTitleLayout,
                    CardDescriptionEntry,
                    CardNameEntryLayout,
                    CardPhoneNumberLayout,
                    CardEmailEntryLayout,
                    AddressEntryLayout
                }
            };

            PageBody = new PageStackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(16, 30),
                BackgroundColor = ResourceColor("DefaultPageBackgroundColor"),
                Children = { shareCardLayout, cardFormLayout }
            };

            CreateCardScrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = PageBody
            };

            AddFieldsIndicator = new SVGIcon
            {
                ResourceId = "chevron-down-purple.svg",
                WidthRequest = 11,
                HeightRequest = 7
            };

            var addFieldsHeaderLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 8,
                Margin = 0,
                HorizontalOptions = LayoutOptions.Center,
                Children =
                {
                    new BCLabel
                    {
                        FontSize = 18,
                        TextColor = ResourceColor("PrimaryPurple"),
                        Margin = 0,
                        Padding = 0,
                        Text = AppResources.InfoLibraryCreateCardAddFieldsText
                    },
                    AddFieldsIndicator
                }
            };
            var addFieldsTap = new TapGestureRecognizer();
            addFieldsTap.Tapped += AddFields_Tapped;
            addFieldsHeaderLayout.GestureRecognizers.Add(addFieldsTap);

            var addFieldsHeader = new ExpanderHeader
            {
                HorizontalOptions = LayoutOptions.Center,
                Margin = 0
            };
            addFieldsHeader.SetValue(ExpandableViewHeader.PaddingProperty, new Thickness(0));
            addFieldsHeader.SetValue(ExpandableViewHeader.BackgroundColorProperty, Color.Transparent);
            addFieldsHeader.SetValue(ExpandableViewHeader.IndicatorColorProperty, Color.Transparent);
            addFieldsHeader.SetValue(ExpandableViewHeader.BorderColorProperty, Color.Transparent);
            addFieldsHeader.SetValue(ExpandableViewHeader.BorderThicknessProperty, new Thickness(0));
            addFieldsHeader.SetValue(ContentView.ContentProperty, addFieldsHeaderLayout);

            NamePill = CreatePill(AppResources.InfoLibraryCreateCardNameField, NamePill_OnPillTapped);
            PhoneNumberPill = CreatePill(AppResources.InfoLibraryCreateCardPhoneNumberField, PhoneNumberPill_OnPillTapped);
            EmailPill = CreatePill(AppResources.InfoLibraryCreateCardEmailField, EmailPill_OnPillTapped);
            AddressNumberPill = CreatePill(AppResources.InfoLibraryCreateCardAddressField, AddressNumberPill_OnPillTapped);

            AddFieldsLayout = new StackLayout
            {
                IsVisible = true,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 8,
                Margin = new Thickness(0, 16, 0, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    CreatePillRow(NamePill, PhoneNumberPill),
                    CreatePillRow(EmailPill, AddressNumberPill)
                }
            };

            AddFieldsExpander = new RadExpander
            {
                HorizontalOptions = LayoutOptions.Center,
                Margin = 0
            };
            AddFieldsExpander.SetValue(RadExpander.IsExpandedProperty, false);
            AddFieldsExpander.SetValue(Layout.PaddingProperty, new Thickness(0));
            AddFieldsExpander.SetValue(RadExpander.BorderColorProperty, Color.Transparent);
            AddFieldsExpander.SetValue(RadExpander.BorderThicknessProperty, new Thickness(0));
            AddFieldsExpander.SetValue(RadExpander.HeaderProperty, addFieldsHeader);
            AddFieldsExpander.SetValue(RadExpander.ContentProperty, AddFieldsLayout);

            btnCreateCard = new PrimaryButton
            {
                HorizontalOptions = LayoutOptions.Center,
                Margin = 0,
                WidthRequest = 116,
                IsEnabled = false,
                Text = AppResources.InfoLibraryCreateCardButtonText
            };
            btnCreateCard.Clicked += CreateButton_Clicked;

            var bottomLayout = new StackLayout
            {
                Spacing = 16,
                Margin = 0,
                Padding = new Thickness(0, 16),
                VerticalOptions = LayoutOptions.End,
                BackgroundColor = ResourceColor("DefaultPageBackgroundColor"),
                Children = { AddFieldsExpander, btnCreateCard }
            };

            var bottomShadow = new RadShadow
            {
                Color = Color.Black,
                ShadowOpacity = 0.04,
                OffsetX = 0,
                OffsetY = -9,
                BlurRadius = 10,
                Margin = new Thickness(0, 0, 0, 0),
                Content = bottomLayout
            };

            PageFooter = new NavigationFooter { SelectedTab = NavigationFooterTabEnum.Menu };

            Content = new BaseStackLayout
            {
                Children = { PageHeader, CreateCardScrollView, bottomShadow, PageFooter }
            };
        }

        /// <summary>
        /// Looks the colour up by key in the application-wide resource dictionary. If the stored
        /// value is not a Color, the cast throws.
        /// </summary>
        private static Color ResourceColor(string key)
        {
            return (Color)Application.Current.Resources[key];
        }

        /// <summary>
        /// Every form entry created here shares font size 18, height 50 and highlight-on-focus;
        /// only the title and the character limit differ.
        /// </summary>
        private static FormEntry CreateFormEntry(string title, int maxCharacterLength)
        {
            var entry = new FormEntry();
            entry.SetValue(FormEntry.TitleProperty, title);
            entry.SetValue(FormEntry.TitleFontSizeProperty, 18);
            entry.SetValue(FormEntry.EntryFontSizeProperty, 18);
            entry.SetValue(FormEntry.EntryHeightProperty, 50);
            entry.SetValue(FormEntry.MaxCharacterLengthProperty, maxCharacterLength);
            entry.SetValue(FormEntry.HighlightOnFocusProperty, true);
            return entry;
        }

        /// <summary>
        /// The label starts hidden and shows a generic error text. The email handler may later
        /// replace that text with a generated message.
        /// </summary>
        private static BCLabel CreateErrorLabel()
        {
            return new BCLabel
            {
                FontSize = 14,
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = ResourceColor("SecondaryRed"),
                Text = AppResources.InfoLibraryCreateCardErrorText
            };
        }

        /// <summary>
        /// These wrappers start hidden, and a pill tap makes one visible. Validation,
        /// ValidationCheck and SetNewContact all branch on whether these wrappers are visible, so
        /// that visibility decides which fields are required and which ones are sent.
        /// </summary>
        private static StackLayout CreateHiddenFieldLayout(View field, View errorLabel)
        {
            return new StackLayout
            {
                Padding = 0,
                Margin = 0,
                Spacing = 8,
                IsVisible = false,
                Children = { field, errorLabel }
            };
        }

        /// <summary>
        /// The tap handler is attached here, so each pill calls its own reveal method from the
        /// pill-taps region.
        /// </summary>
        private static SelectablePill CreatePill(string text, Action onTapped)
        {
            var pill = new SelectablePill();
            pill.SetValue(SelectablePill.PillTextProperty, text);
            pill.OnPillTapped += onTapped;
            pill.PillColor = ResourceColor("InfoLibraryNewCardAddFieldsPillColor");
            return pill;
        }

        private static StackLayout CreatePillRow(View first, View second)
        {
            return new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 16,
                Margin = 0,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Children = { first, second }
            };
        }
        #endregion

        #region view
        /// <summary>
        /// The update is marshalled to the main thread, so this can be called from any thread. A
        /// value that is null, empty or only whitespace turns the placeholder red and shows the
        /// error label. For example, "  " counts as empty, while "a" restores the grey placeholder
        /// and hides the label.
        /// </summary>
        private void HighlightFormInvalidation(string value, string title, Entry entryField, BCLabel errorLabel)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    entryField.PlaceholderColor = Color.FromHex(AppResources.SecondaryRed);
                    errorLabel.IsVisible = true;
                }
                else
                {
                    entryField.PlaceholderColor = Color.FromHex(AppResources.NeutralsGray);
                    errorLabel.IsVisible = false;
                }
            });
        }
        
        private void NavigationHeader_BackButtonEvent(object sender, EventArgs eventArgs)
        {
            // The page is popped after a 100 ms delay, on a continuation that is marshalled to
            // the UI thread.
            Task.Delay(100).ContinueWith(x => Device.BeginInvokeOnMainThread(() => Navigation.PopAsync()));
        }
        #endregion

        #region setters
        /// <summary>
        /// The title combines the display name, a resource string and SecretSantaCount. Validation
        /// runs straight afterwards so the button state reflects the new title.
        /// </summary>
        private void SetTitle(string displayName)
        {
            CardTitleEntry.Text = $"{displayName}'s {AppResources.InfoLibraryInstructionSetCount} {SecretSantaCount} Card";
            Validation();
        }

        /// <summary>
        /// Writes to the inner Editor directly, the same property CreateButton_Clicked reads as the
        /// description.
        /// </summary>
        private void SetDescription(string description)
        {
            CardDescriptionEntry.Editor.Text = description;
        }

        /// <summary>
        /// All seven contact fields are copied as they are, so a null member leaves the matching
        /// entry holding null.
        /// </summary>
        private void SetContact(NewContact contact)
        {
            CardNameEntry.Text = contact.Name;
            CardPhoneNumberEntry.Text = contact.PhoneNumber;
            CardEmailEntry.Text = contact.Email;
            CardAddressEntry.Text = contact.Address;
            CardCityEntry.Text = contact.City;
            CardStateEntry.Text = contact.State;
            CardZipCodeEntry.Text = contact.ZipCode;
        }
        #endregion

        #region events
        #region card

        /// <summary>
        /// Unfocusing the entry on the main thread dismisses the soft keyboard before the pill
        /// reveals its fields.
        /// </summary>
        private void CloseKeyboard(Entry entryField)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                entryField.Unfocus();
            });
        }

        /// <summary>
        /// The stored flag is read later by CreateButton_Clicked: it sets SendToSecretSanta and
        /// forces Share to false.
        /// </summary>
        private void ShareCardSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            ShouldSendToSecretSanta = e.Value;
        }
        #endregion
        
        #region add fields
        /// <summary>
        /// Chooses the chevron from the expander's IsExpanded value at the moment of the tap: up
        /// when expanded, down otherwise.
        /// </summary>
        private void AddFields_Tapped(object sender, EventArgs e)
        {
            if (AddFieldsExpander.IsExpanded)
            {
                AddFieldsIndicator.ResourceId = "chevron-up-purple.svg";
            }
            else
            {
                AddFieldsIndicator.ResourceId = "chevron-down-purple.svg";
            }
        }
        #endregion
        #region name
        /// <summary>
        /// SetMessage runs first so that IsValid, read on the next line, reflects the new text.
        /// Validation then re-evaluates the button.
        /// </summary>
        private void CardTitleEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            CardTitleEntry.SetMessage(e.NewTextValue);
            lblCardTitleEntryError.IsVisible = !CardTitleEntry.IsValid;
            Validation();
        }

        private void CardDescriptionEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            CardDescriptionEntry.SetMessage(e.NewTextValue);
            Validation();
        }
        #endregion
        #region phone
        /// <summary>
        /// When the phone field gains focus, the name field is checked and turns red if it is still
        /// blank.
        /// </summary>
        private void PhoneFieldEntry_Focused(object sender, FocusEventArgs e)
        {
            HighlightFormInvalidation(CardNameEntry.Text, AppResources.InfoLibraryCreateCardNameField,
                CardNameEntry.Entry, lblCardNameEntryError);
        }

        /// <summary>
        /// Besides autofilling the address, this hides the name pill once the name has text and
        /// re-evaluates the button.
        /// </summary>
        private void CardNameEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            CardNameEntry.SetMessage(e.NewTextValue);
            lblCardNameEntryError.IsVisible = !CardNameEntry.IsValid;
            // The city, state and zip fields are filled in automatically only when the name splits
            // into exactly two space-separated words and the second word is a key in
            // countryDefinitions. A null e.NewTextValue is treated as empty.
            var nameList = (e.NewTextValue ?? string.Empty).Split(' ');
            // For example, "A B" splits into ["A", "B"], so "B" is looked up. "A" alone or "A B C"
            // does not give two parts, so nothing is filled.
            var determinedCountry = nameList.Length == 2 ? DeterminedCountry(nameList[1]) : null;
            if (determinedCountry != null)
            {
                CardCityEntry.Text = determinedCountry.City;
                CardStateEntry.Text = determinedCountry.State;
                CardZipCodeEntry.Text = determinedCountry.ZipCode;
            }

            ToggleNamePill();
            Validation();
        }
        /// <summary>
        /// Same steps as the other handlers; the phone pill is shown again only when the text
        /// becomes empty.
        /// </summary>
        private void CardPhoneNumberEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            CardPhoneNumberEntry.SetMessage(e.NewTextValue);
            lblCardPhoneNumberEntryError.IsVisible = !CardPhoneNumberEntry.IsValid;
            TogglePhoneNumberPill();
            Validation();
        }
        #endregion
        #region email
        /// <summary>
        /// After the usual IsValid update, non-empty invalid text gets a generated email message
        /// and a red placeholder. For example, "abc" shows the generated message, while "" hides
        /// the label even though IsValid is false.
        /// </summary>
        private void CardEmailEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            CardEmailEntry.SetMessage(e.NewTextValue);
            lblEmailEntryError.IsVisible = !CardEmailEntry.IsValid;
            if (CardEmailEntry.IsValid == false && !string.IsNullOrEmpty(CardEmailEntry.Text))
            {
                CardEmailEntry.ErrorMessage = CardEmailEntry.GenerateErrorMessage(InvalidationMessage.EmailMessage);
                CardEmailEntry.PlaceholderColor = Color.FromHex(AppResources.SecondaryRed);
                lblEmailEntryError.IsVisible = true;
                lblEmailEntryError.Text = CardEmailEntry.ErrorMessage;
            }
            else
            {
                lblEmailEntryError.IsVisible = false;
            }

            ToggleEmailPill();
            Validation();
        }
        #endregion
        #region address
        /// <summary>
        /// Only the street address controls the address pill; city, state and zip changes never
        /// toggle it.
        /// </summary>
        private void CardAddressEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            CardAddressEntry.SetMessage(e.NewTextValue);
            lblAddressEntryError.IsVisible = !CardAddressEntry.IsValid;
            ToggleAddressNumberPill();
            Validation();
        }

        /// <summary>
        /// City, state and zip only refresh their own error label and the button state.
        /// </summary>
        private void CardCityEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            CardCityEntry.SetMessage(e.NewTextValue);
            lblCityEntryError.IsVisible = !CardCityEntry.IsValid;
            Validation();
        }

        private void CardStateEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            CardStateEntry.SetMessage(e.NewTextValue);
            lblStateEntryError.IsVisible = !CardStateEntry.IsValid;
            Validation();
        }

        private void CardZipCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            CardZipCodeEntry.SetMessage(e.NewTextValue);
            lblZipEntryError.IsVisible = !CardZipCodeEntry.IsValid;
            Validation();
        }
        #endregion
        #region pill taps
        /// <summary>
        /// Each reveal handler closes the keyboard, expands the pill area, shows the field group
        /// and hides its own pill. Name, email and address then highlight the revealed field if it
        /// is blank; the phone handler does not.
        /// </summary>
        private void NamePill_OnPillTapped()
        {
            CloseKeyboard(CardNameEntry.Entry);
            AddFieldsExpander.IsExpanded = true;
            CardNameEntryLayout.IsVisible = true;
            NamePill.IsVisible = false;
            HighlightFormInvalidation(CardNameEntry.Text, AppResources.InfoLibraryCreateCardNameField,
                CardNameEntry.Entry, lblCardNameEntryError);
        }

        private void PhoneNumberPill_OnPillTapped()
        {

            CloseKeyboard(CardPhoneNumberEntry.Entry);
            AddFieldsExpander.IsExpanded = true;
            CardPhoneNumberLayout.IsVisible = true;
            PhoneNumberPill.IsVisible = false;
        }

        private void EmailPill_OnPillTapped()
        {
            CloseKeyboard(CardEmailEntry.Entry);
            AddFieldsExpander.IsExpanded = true;
            CardEmailEntryLayout.IsVisible = true;
            EmailPill.IsVisible = false;
            HighlightFormInvalidation(CardEmailEntry.Text, AppResources.InfoLibraryCreateCardEmailField,
                CardEmailEntry.Entry, lblEmailEntryError);
        }

        private void AddressNumberPill_OnPillTapped()
        {
            CloseKeyboard(CardAddressEntry.Entry);
            AddFieldsExpander.IsExpanded = true;
            AddressEntryLayout.IsVisible = true;
            AddressNumberPill.IsVisible = false;
            HighlightFormInvalidation(CardAddressEntry.Text, AppResources.InfoLibraryCreateCardAddressField,
                CardAddressEntry.Entry, lblAddressEntryError);
        }
        #endregion
        #region create button
        /// <summary>
        /// Submits the card in steps: validate, load the user, build the contact, create the card,
        /// parse the reply, redeem, then show a modal. async void means failures after the first
        /// await are handled only by the try blocks below.
        /// </summary>
        private async void CreateButton_Clicked(object sender, EventArgs e)
        {
            // A failed check leaves the button's enabled state as Validation last set it.
            if (!ValidationCheck())
            {
                Logger.LogError("Form validation failed");
                await App.Instance.Alert(AppResources.InfoLibraryErrorAlertText, AppResources.InfoLibraryCreateCardErrorAlertTitle);
                return;
            }

            // Disabling the button before the first await means repeated taps cannot start a
            // second request while this one runs.
            btnCreateCard.IsEnabled = false;
            Logger.LogInformation("attempting to user activity");

            // The cached user activity is used when present; only a null cache triggers a refresh.
            var user = UserServices.UserActivity ?? await UserServices.UpdateUserActivity();

            if (user == null)
            {
                Logger.LogError("unable to load user");
                await DisplayAlert(AppResources.DependentsListRequestDialogTitle, AppResources.InfoLibraryErrorAlertText, AppResources.GenericAlert_OK);
                return;
            }
            // When sending to SecretSanta, Share is forced to false. For example, switch on gives
            // SendToSecretSanta = true and Share = false; switch off gives SendToSecretSanta =
            // false and Share = CheckboxResult.
            var shareCardRequest = new ShareCardRequest { SendToSecretSanta = ShouldSendToSecretSanta, Share = ShouldSendToSecretSanta ? false : CheckboxResult};
            Logger.LogInformation("Success");
            NewContact contact;
            // SetNewContact can throw while parsing the phone number. The catch below shows an
            // alert and re-enables the button.
            try
            {
                contact = SetNewContact(user);
            }
            catch (Exception)
            {
                Logger.LogError("unable to build contact");
                await App.Instance.Alert(AppResources.InfoLibraryErrorAlertText, AppResources.InfoLibraryCreateCardErrorAlertTitle);
                btnCreateCard.IsEnabled = true;
                return;
            }
            // IsTemp is true only when the card is not shared and the phone, address and email
            // entries are all empty. For example, Share false with an email filled in gives IsTemp
            // = false.
            var apiResult = await UserServices.CreateCard(new NewCard
            {
                Contact = contact,
                CustomItemName = CardNameEntry.Text,
                Description = CardDescriptionEntry.Editor.Text,
                IsTemp = !shareCardRequest.Share && string.IsNullOrEmpty(CardPhoneNumberEntry.Text) && string.IsNullOrEmpty(CardAddressEntry.Text) && string.IsNullOrEmpty(CardEmailEntry.Text),
                Name = CardTitleEntry.Text,
                SecretSantaCount = SecretSantaCount,
                SendToSecretSanta = shareCardRequest.SendToSecretSanta,
                Share = shareCardRequest.Share
            });
            CardCreatedResult result = null;
            try
            {
                // The API result text is handed to the JSON reader whole; any
                // exception here or below is caught and shown as a create-card failure with the
                // button re-enabled.
                var apiResultString = apiResult.ToString();
                result = JsonConvert.DeserializeObject<CardCreatedResult>(apiResultString);
                // A null first result triggers a second attempt on the same text, with every
                // occurrence of Secret followed by a double quote removed.
                if(result == null)
                    result = JsonConvert.DeserializeObject<CardCreatedResult>(apiResultString.Replace("Secret\"", ""));
                // Reading result.Item throws when the result or its Item is null, so that case
                // also ends in the failure alert.
                Logger.LogDebug("Api result: " + result.Item.ToString());
            }
            catch (Exception)
            {
                Logger.LogError("unable to get card created result");
                Analytics.TrackEvent("Create Card Failure");
                await App.Instance.Alert(AppResources.InfoLibraryCreateCardFailDescription, AppResources.InfoLibraryCreateCardFailTitle);
                btnCreateCard.IsEnabled = true;
                return;
            }

            if (result != null)
            {
                // Redeems using the Success value from the parsed result. The user services are
                // then reset and the button is re-enabled before any modal is shown.
                var newCardRedeemablesCreated = await UserServices.RedeemNewCard(result.Success);
                UserServices.Reset();
                btnCreateCard.IsEnabled = true;
                // Analytics event choice: a converting user who checked the box or turned on the
                // switch gets the Secret Santa event; any other converting user gets the plain
                // create event; every other user gets "Create Card Success".
                if (user.IsConvertingSecretSanta == true)
                {
                    if(CheckboxResult == true || ShouldSendToSecretSanta == true)
                    {
                        Analytics.TrackEvent("Personalize Gift List - Create Secret Santa Card");
                    }
                    else
                    {
                        Analytics.TrackEvent("Personalize Gift List - Create Card");
                    }
                }
                else
                {
                    Analytics.TrackEvent("Create Card Success");
                }

                // The SecretSanta path shows its own modal, with one callback for success and one
                // for error, and returns early, so the new-card modal below is skipped.
                if (ShouldSendToSecretSanta == true)
                {
                    Logger.LogInformation("Sending EST modal");
                    var estModal = new SecretSantaModal(() => {
                        var localEstModal = new NormalEstModal("Secret Santa",
                            $"{result.SecretSantaApiBasicResult.SecretSantaRecipientName} will be notified about this card and its information soon.");
                        Device.BeginInvokeOnMainThread(() => {
                            PopupNavigation.Instance.PushAsync(localEstModal);
                        });
                    }, () => {
                        var localEstModal = new NormalEstModal(AppResources.InfoLibraryShareCardSwitchErrorText, AppResources.GenericAlert_Message);
                        Device.BeginInvokeOnMainThread(() => {
                            PopupNavigation.Instance.PushAsync(localEstModal);
                        });
                    }, result.SecretSantaApiBasicResult.SecretSantaRecipientName);

                    PopupNavigation.Instance.PushAsync(estModal);
                    Logger.LogInformation("EST modal sent");
                    return;
                }
                Logger.LogInformation("Sending new card modal");
                // A null redeem result shows the failure modal; otherwise the success modal is
                // shown with the card title formatted into its text.
                if (newCardRedeemablesCreated is null)
                {
                    var errorModal = new NormalEstModal(AppResources.InfoLibraryCreateCardFailTitle, AppResources.InfoLibraryCreateCardFailDescription);

                    Device.BeginInvokeOnMainThread(() => {
                        PopupNavigation.Instance.PushAsync(errorModal);
                    });
                }
                else
                {
                    var newCardModal = new NormalEstModal(AppResources.InfoLibraryCreateCardNewCardModalTitle,
                        string.Format(AppResources.InfoLibraryCreateCardNewCardModalDescription, CardTitleEntry.Text), AppResources.HomeActivitiesAlertAcquiredCarPart3);

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        PopupNavigation.Instance.PushAsync(newCardModal);
                    });
                }

                Logger.LogInformation("Success");
                return;
            }

            Logger.LogError("Fail");
            await DisplayAlert("Fail", "Create card Fail", "OK");
            btnCreateCard.IsEnabled = true;
        }

        /// <summary>
        /// The contact name comes from the name entry when that entry is visible, otherwise from
        /// the user name. Only the first visible group in the order phone, address, email is
        /// copied. If none of them is visible, the whole contact is replaced with the user's
        /// profile data.
        /// </summary>
        private NewContact SetNewContact(Api.Models.Users.ApiUserActivityUser user)
        {
            NewContact contact = new NewContact
            {
                Name = CardNameEntry.IsVisible ? CardNameEntry.Text : user.UserName
            };

            if (CardPhoneNumberLayout.IsVisible)
            {
                PhoneNumber phoneNumber = null;
                try
                {
                    // The region code for the entered text is looked up from the generated region
                    // list, and the number is then parsed against that region.
                    string region = ZC.GetInstance().GetRegionCodeForShortNumberFromRegionList(PhoneNumberExtension.GeneratePhoneNumberRegions(), CardPhoneNumberEntry.Text);
                    System.Diagnostics.Debug.WriteLine(region);
                    phoneNumber = ZC.GetInstance().Parse(CardPhoneNumberEntry.Text, region);
                }
                catch (Exception ex)
                {
                    Logger.LogError($"Unable to parse phone number: {ex.Message}");
                    // If the lookup or the first parse throws, the number is parsed again with
                    // region "US". If that parse throws too, the exception leaves this method and
                    // CreateButton_Clicked catches it.
                    phoneNumber = ZC.GetInstance().Parse(CardPhoneNumberEntry.Text, "US");
                }

                // Country code 1 keeps a space before the national number, while other codes are
                // joined directly. For example, 1 and 5551234567 give "+1 5551234567"; 44 and
                // 2071234567 give "+442071234567".
                if (phoneNumber.CountryCode == 1)
                    contact.PhoneNumber = $"+{phoneNumber.CountryCode} {phoneNumber.NationalNumber}";
                else
                    contact.PhoneNumber = $"+{phoneNumber.CountryCode}{phoneNumber.NationalNumber}";
            } 
            else if (AddressEntryLayout.IsVisible)
            {
                contact.Address = CardAddressEntry.Text;
                contact.City = CardCityEntry.Text;
                contact.State = CardStateEntry.Text;
                contact.ZipCode = CardZipCodeEntry.Text;
            }
            else if (CardEmailEntryLayout.IsVisible)
            {
                contact.Email = CardEmailEntry.Text;
            }
            else
            {
                // The user profile replaces the whole contact here, so the name is the user name
                // regardless of the name entry.
                contact = new NewContact
                {
                    Name = user.UserName,
                    PhoneNumber = user.UserPhoneNumber,
                    Address = user.UserAddress,
                    City = user.UserCity,
                    State = user.UserState,
                    ZipCode = user.UserZipCode
                };
            }
            return contact;
        }
        #endregion
        #endregion

        #region init
        /// <summary>
        /// Prefills the page on startup. The stored preference under the key "PhoneAreaCodes" is
        /// parsed as dynamic JSON; its PhoneAreaCode member is re-serialized and then parsed as
        /// PhoneAreaCodeApiRequest. A missing preference or any parse failure falls back to the
        /// local country definitions.
        /// </summary>
        private async void InitialState()
        {
            var storedCountryDefinitions = Preferences.Get(nameof(ApiLocationsResponse.PhoneAreaCodes),
                null);
            System.Diagnostics.Debug.WriteLine(storedCountryDefinitions);
            try
            {
                dynamic locationsJson = JsonConvert.DeserializeObject(storedCountryDefinitions);
                string treeEditPhoneAreaCodes = locationsJson.PhoneAreaCode.ToString();
                var phoneAreaCodeList = JsonConvert.DeserializeObject<PhoneAreaCodeApiRequest>(treeEditPhoneAreaCodes);

                Logger.LogDebug(treeEditPhoneAreaCodes);
                countryDefinitions = phoneAreaCodeList.PhoneAreaCodes;
            }
            catch(Exception)
            {
                var localCountryDefinitions = await CountryDefinitionLocalService.ReadLocalCountryDefinitions();

                countryDefinitions = localCountryDefinitions;
            }

            // The phone entry gets a numeric keyboard.
            CardPhoneNumberEntry.Entry.Keyboard = Keyboard.Numeric;
            var user = UserServices.UserActivity;
            // The user is refreshed only when the cache is empty and this is not a SecretSanta
            // flow. Otherwise user can still be null, and the title and contact are then left unset.
            if (user is null && IsSecretSanta == false)
            {
                await UserServices.UpdateUserActivity();
                user = UserServices.UserActivity;
            }

            // The title and the contact name are set only when a user was found; the other contact
            // fields are set to null by SetContact.
            if (user != null)
            {
                SetTitle(user.DisplayName);
                SetContact(new NewContact { Name = user.UserName });
            }
            // The phone pill is shown while the phone entry is empty.
            TogglePhoneNumberPill();
            var contactList = SelectedContact;
            
            // With no selected contact, every entry is cleared, the indicator icon is blanked and
            // the error labels are hidden. This overwrites anything SetTitle and SetContact put
            // there above, and Validation then updates the button.
            if (contactList is null || contactList.Count == 0)
            {
                AddFieldsIndicator.ResourceId = "";
                CardAddressEntry.Text = string.Empty;
                CardCityEntry.Text = string.Empty;
                CardStateEntry.Text = string.Empty;
                CardZipCodeEntry.Text = string.Empty;
                CardNameEntry.Text = string.Empty;
                CardTitleEntry.Text = string.Empty;
                CardPhoneNumberEntry.Text = string.Empty;
                CardDescriptionEntry.Editor.Text = string.Empty;
                CardEmailEntry.Text = string.Empty;
                lblAddressEntryError.IsVisible = false;
                lblCityEntryError.IsVisible = false;
                lblStateEntryError.IsVisible = false;
                lblZipEntryError.IsVisible = false;
                lblCardNameEntryError.IsVisible = false;
                lblCardTitleEntryError.IsVisible = false;
                lblCardPhoneNumberEntryError.IsVisible = false;
                Validation();
            }

            // With at least one selected contact, only the first one is copied. Pills are shown
            // again for the phone, email or address it lacks.
            if (contactList != null && contactList.Count > 0)
            {
                SetContact(contactList[0]);
                if (string.IsNullOrEmpty(contactList[0].PhoneNumber) == true)
                    PhoneNumberPill.IsVisible = true;
                if (string.IsNullOrEmpty(contactList[0].Email) == true)
                {
                    EmailPill.IsVisible = true;
                }
                if (string.IsNullOrEmpty(contactList[0].Address) == true)
                    AddressNumberPill.IsVisible = true;
            }
        }

        /// <summary>
        /// Each pill is shown only while its field is null or empty, so typing into a field hides
        /// its pill.
        /// </summary>
        private void TogglePhoneNumberPill()
        {
            PhoneNumberPill.IsVisible = string.IsNullOrEmpty(CardPhoneNumberEntry.Text);
        }

        private void ToggleAddressNumberPill()
        {
            AddressNumberPill.IsVisible = string.IsNullOrEmpty(CardAddressEntry.Text);
        }

        private void ToggleEmailPill()
        {
            EmailPill.IsVisible = string.IsNullOrEmpty(CardEmailEntry.Text);
        }

        private void ToggleNamePill()
        {
            NamePill.IsVisible = string.IsNullOrEmpty(CardNameEntry.Text);
        }

        /// <summary>
        /// This is a linear scan with ordinal, case-sensitive key matching. A matching value is
        /// split on '|' into city, state and zip, so "X|Y|Z" gives City "X", State "Y" and ZipCode
        /// "Z". A value with fewer than three parts throws. No match returns null.
        /// </summary>
        private Country DeterminedCountry(string countryCode)
        {
            foreach (var definition in countryDefinitions)
            {
                var listCountry = definition.Key;
                if (listCountry == countryCode)
                {
                    Country thisCountry = new Country
                    {
                        City = definition.Value.Split('|')[0],
                        State = definition.Value.Split('|')[1],
                        ZipCode = definition.Value.Split('|')[2]
                    };
                    return thisCountry;
                }
            }
            return null;
        }
        #endregion

        #region helpers
        /// <summary>
        /// The checks run in a fixed order and stop at the first failure. The title must pass both
        /// its length check and the non-blank check, and the description must be valid. After that,
        /// only visible groups are checked.
        /// </summary>
        private bool ValidationCheck()
        {
            if ( !(CardTitleEntry.IsLengthValid && CheckFormEntryIsValid(CardTitleEntry)  && CardDescriptionEntry.IsValid))
            {
                return false;
            }
            
            if (CardNameEntryLayout.IsVisible && !(CheckFormEntryIsValid(CardNameEntry) && CardNameEntry.IsValid))
            {
                HighlightFormInvalidation(CardNameEntry.Text, AppResources.InfoLibraryCreateCardNameField, CardNameEntry.Entry, lblCardNameEntryError);
                
                return false;
            }
            
            // A failing phone field returns false without highlighting anything.
            if(CardPhoneNumberLayout.IsVisible && !CheckFormEntryIsValid(CardPhoneNumberEntry)) 
                return false;
            
            // This fails only when CheckFormEntryIsValid is false while IsValid is true. Given the
            // helper's definition, that means blank or whitespace-only text.
            if (CardEmailEntryLayout.IsVisible && (!CheckFormEntryIsValid(CardEmailEntry) && CardEmailEntry.IsValid ))
            {
                HighlightFormInvalidation(CardEmailEntry.Text, AppResources.InfoLibraryCreateCardEmailField, CardEmailEntry.Entry, lblEmailEntryError);
                return false;
            }

            // Address, city, state and zip are checked in that order, and only the first failing
            // field is highlighted.
            if (AddressEntryLayout.IsVisible)
            {
                if (!CheckFormEntryIsValid(CardAddressEntry))
                {
                    HighlightFormInvalidation(CardAddressEntry.Text, AppResources.InfoLibraryCreateCardAddressField, CardAddressEntry.Entry, lblAddressEntryError);
                    return false;
                }

                if (!CheckFormEntryIsValid(CardCityEntry))
                {
                    HighlightFormInvalidation(CardCityEntry.Text, AppResources.InfoLibraryCreateCardCityField, CardCityEntry.Entry, lblCityEntryError);
                    return false;
                }

                if (!CheckFormEntryIsValid(CardStateEntry))
                {
                    HighlightFormInvalidation(CardStateEntry.Text, AppResources.InfoLibraryCreateCardStateField, CardStateEntry.Entry, lblStateEntryError);
                    return false;
                }

                if (!CheckFormEntryIsValid(CardZipCodeEntry))
                {
                    HighlightFormInvalidation(CardZipCodeEntry.Text, AppResources.InfoLibraryCreateCardZipCodeField, CardZipCodeEntry.Entry, lblZipEntryError);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Sets the button state with this precedence: address group, then email, then phone, then
        /// title length alone. The checks use IsNullOrEmpty, so whitespace counts as text here,
        /// unlike in ValidationCheck. For example, with the address group visible and the zip
        /// empty, the button is disabled.
        /// </summary>
        private void Validation()
        {
            if (AddressEntryLayout.IsVisible)
            {
                var condition1 = !string.IsNullOrEmpty(CardTitleEntry.Text);
                var condition2 = !string.IsNullOrEmpty(CardNameEntry.Text);
                var condition3 = !string.IsNullOrEmpty(CardAddressEntry.Text);
                var condition4 = !string.IsNullOrEmpty(CardCityEntry.Text);
                var condition5 = !string.IsNullOrEmpty(CardStateEntry.Text);
                var condition6 = !string.IsNullOrEmpty(CardZipCodeEntry.Text);

                btnCreateCard.IsEnabled = condition1 && condition2 && condition3 && condition4 && condition5 && condition6;
            }
            else
            {
                if (CardEmailEntryLayout.IsVisible)
                {
                    var condition1 = !string.IsNullOrEmpty(CardTitleEntry.Text);
                    var condition2 = !string.IsNullOrEmpty(CardNameEntry.Text);
                    var condition3 = !string.IsNullOrEmpty(CardEmailEntry.Text);

                    btnCreateCard.IsEnabled = condition1 && condition2 && condition3 && CardEmailEntry.IsValid;
                }
                else if (CardPhoneNumberLayout.IsVisible)
                {
                    var condition1 = !string.IsNullOrEmpty(CardTitleEntry.Text);
                    var condition2 = !string.IsNullOrEmpty(CardNameEntry.Text);
                    var condition3 = !string.IsNullOrEmpty(CardPhoneNumberEntry.Text);

                    btnCreateCard.IsEnabled = condition1 && condition2 && condition3;
                }
                else if (CardTitleEntry.IsLengthValid)
                {
                    btnCreateCard.IsEnabled = true;
                }
                else
                {
                    btnCreateCard.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// An entry passes when its text is not blank and its own IsValid flag is true.
        /// </summary>
        private bool CheckFormEntryIsValid(FormEntry formEntry)
        {
            return string.IsNullOrWhiteSpace(formEntry.Text) == false && formEntry.IsValid == true;
        }
        #endregion
    }
}
