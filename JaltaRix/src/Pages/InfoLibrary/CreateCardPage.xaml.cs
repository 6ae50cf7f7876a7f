/*
 * Builds, entirely in code, a form that creates an information card in a library tab or edits an
 * existing card. Which constructor ran decides the mode, through which of _infoLibraryPage/_tab or
 * _cardPage/_card is set. The optional name, phone, email and address sections start hidden and
 * are shown by the add buttons, or by the edit constructor for fields the card already has. On
 * save, FilledFields collects the visible, non-blank sections and builds a create or edit request.
 * A success flags the parent page for refresh and pops this page. The shared switch asks for
 * confirmation through ShareCardChoicePopup, which answers through SharePopupResults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ALRITRA.Core.DTOs.InfoLibrary.Requests;
using ALRITRA.Core.Models.InfoLibrary;
using JaltaRix.Resx;
using JaltaRix.Services.Api;
using JaltaRix.TPControls;
using Rg.Plugins.Popup.Services;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;

namespace JaltaRix.Pages.InfoLibrary
{
    public partial class CreateCardPage : BaseContentPage
    {
        #region Fields

        /// <summary>
        /// These control fields are assigned by the InitializeComponent below and are null until it
        /// has run.
        /// </summary>
        private Label CardTabTitle;
        private StackLayout TabHeader;
        private Label CardTitleLabel;
        private TPEntry CardTitleEntry;
        private Frame CardTitleFrame;
        private Label DetailsLabel;
        private TPEditor DetailsEntry;
        private Frame DetailsFrame;
        private Label NameFieldLabel, PhoneFieldLabel, EmailFieldLabel, AddressFieldLabel, CityFieldLabel, StateFieldLabel, ZipFieldLabel;
        private TPEntry NameFieldEntry, PhoneFieldEntry, EmailFieldEntry, AddressFieldEntry, CityFieldEntry, StateFieldEntry, ZipFieldEntry;
        private Frame NameFieldFrame, PhoneFieldFrame, EmailFieldFrame, AddressFieldFrame, CityFieldFrame, StateFieldFrame, ZipFieldFrame;
        private StackLayout NameField, PhoneField, EmailField, AddressField, CityField, StateField, ZipField;
        private Image AddFieldsArrow;
        private Image AddNameIcon, AddPhoneIcon, AddEmailIcon, AddAddressIcon;
        private Label AddName;
        private Frame AddNameFrame, AddPhoneFrame, AddEmailFrame, AddAddressFrame;
        private RadExpander AddFieldsExpander;
        private Switch SharedSwitch;
        private Label SharedStatusLabel;
        private StackLayout SharedCardField;
        private Label CreateCardButtonLabel;
        private StackLayout CreateCardButton;
        private StackLayout CreateCardView;
        private StackLayout FormLayout;
        private ScrollView CreateCardScrollView;

        /// <summary>
        /// Resolved in both constructors and used only by the two save helpers.
        /// </summary>
        private readonly InfoLibraryApiService _infoLibraryApiService;
        /// <summary>
        /// Set only in create mode. After a save it is flagged so the library reloads its cards.
        /// </summary>
        private readonly InfoLibraryPage _infoLibraryPage;
        /// <summary>
        /// Set only in edit mode. After a save RefreshCard is called on it.
        /// </summary>
        private readonly CardPage _cardPage;
        /// <summary>
        /// Set only in create mode; its ItemID decides the TabID of the new card.
        /// </summary>
        private readonly InfoLibraryTab _tab;

        /// <summary>
        /// The card being edited; null while a new card is created.
        /// </summary>
        private readonly InfoLibraryCard _card;

        /// <summary>
        /// Guards CreateButton_Clicked against overlapping saves. The finally block always resets
        /// it.
        /// </summary>
        private bool _saving;

        /// <summary>
        /// Set by ShareCardChoicePopup: true when the user confirmed sharing the card with the
        /// co-parent, false when the card stays private.
        /// </summary>
        public bool SharePopupResults { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// A new card in the tab the library shows (ItemID 0 is the "all cards" tab, so the card
        /// gets no tab).
        /// </summary>
        public CreateCardPage(InfoLibraryPage parent, InfoLibraryTab tab) : base(true, false)
        {
            // tab may be null. The header then shows no name, and CreateCardAsync sends no tab.
            _infoLibraryApiService = Startup.ServiceProvider.GetService<InfoLibraryApiService>();
            _infoLibraryPage = parent;
            _tab = tab;

            // Must come first, since every line after it sets properties on controls this call
            // creates.
            InitializeComponent();
            Title = AppResources.InfoLibraryCreateCardNavHeader;
            CardTabTitle.Text = tab?.Name;
            // Attached after setup, like in the edit constructor, so that only a user's toggle
            // opens the share popup.
            SharedSwitch.Toggled += SharedSwitch_Toggled;
        }

        /// <summary>
        /// Edits an existing card; the fields it has are shown filled in.
        /// </summary>
        public CreateCardPage(CardPage parent, InfoLibraryCard card) : base(true, false)
        {
            _infoLibraryApiService = Startup.ServiceProvider.GetService<InfoLibraryApiService>();
            _cardPage = parent;
            _card = card;

            InitializeComponent();
            Title = AppResources.InfoLibraryEditCardNavHeader;
            // Edit mode shows the card's own tab name and keeps its TabID on save.
            CardTabTitle.Text = card.TabName;
            CardTitleEntry.Text = card.Title;
            DetailsEntry.Text = card.Description;
            // IsToggled is set before the Toggled handler is attached at the end of this
            // constructor, so prefilling a shared card does not open the share popup.
            SharedSwitch.IsToggled = card.Shared;
            SetSharedStatusText(card.Shared);
            CreateCardButtonLabel.Text = AppResources.InfoLibraryEditCardButtonText;

            // A null Fields list counts as empty, and a type with no entry is skipped. If a card
            // holds two fields of one type, the later one's content ends up in the entry.
            foreach (var field in card.Fields ?? new List<InfoLibraryField>())
            {
                var entry = EntryFor(field.Type);
                if (entry == null)
                    continue;

                entry.Text = field.Content;
                // Showing the section matters for saving too, because FilledFields reads only
                // visible sections.
                ShowFieldsFor(field.Type);
            }

            SharedSwitch.Toggled += SharedSwitch_Toggled;
        }

        #endregion

        #region Field Events

        private void CardTitleEntry_Completed(object sender, EventArgs e)
        {
            DetailsEntry.Focus();
        }

        private void CardTitleEntry_Focused(object sender, FocusEventArgs e) => ScrollToAsync(CardTitleFrame);
        private void DetailsEntry_Focused(object sender, FocusEventArgs e) => ScrollToAsync(DetailsFrame);
        private void NameFieldEntry_Focused(object sender, FocusEventArgs e) => ScrollToAsync(NameFieldFrame);
        private void PhoneFieldEntry_Focused(object sender, FocusEventArgs e) => ScrollToAsync(PhoneFieldFrame);
        private void EmailFieldEntry_Focused(object sender, FocusEventArgs e) => ScrollToAsync(EmailFieldFrame);
        private void AddressFieldEntry_Focused(object sender, FocusEventArgs e) => ScrollToAsync(AddressFieldFrame);
        private void CityFieldEntry_Focused(object sender, FocusEventArgs e) => ScrollToAsync(CityFieldFrame);
        private void StateFieldEntry_Focused(object sender, FocusEventArgs e) => ScrollToAsync(StateFieldFrame);
        private void ZipFieldEntry_Focused(object sender, FocusEventArgs e) => ScrollToAsync(ZipFieldFrame);

        /// <summary>
        /// Keeps the focused field in view above the keyboard.
        /// </summary>
        private async void ScrollToAsync(Element element)
        {
            try
            {
                // The scroll is animated and centres the frame.
                await CreateCardScrollView.ScrollToAsync(element, ScrollToPosition.Center, true);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void AddName_Clicked(object sender, EventArgs e) => AddField(InfoLibraryFieldType.Name);
        private void AddPhoneNumber_Clicked(object sender, EventArgs e) => AddField(InfoLibraryFieldType.Phone);
        private void AddEmail_Clicked(object sender, EventArgs e) => AddField(InfoLibraryFieldType.Email);
        private void AddAddress_Clicked(object sender, EventArgs e) => AddField(InfoLibraryFieldType.Address);

        /// <summary>
        /// Address, city, state and zip appear together, and only the address entry gets focus.
        /// </summary>
        private void AddField(InfoLibraryFieldType type)
        {
            ShowFieldsFor(type);
            EntryFor(type)?.Focus();
        }

        /// <summary>
        /// Shows an optional field and hides its add button; an address brings its city, state and
        /// zip fields with it. The expander closes once every field is shown.
        /// </summary>
        private void ShowFieldsFor(InfoLibraryFieldType type)
        {
            switch (type)
            {
                case InfoLibraryFieldType.Name:
                    NameField.IsVisible = true;
                    AddNameFrame.IsVisible = false;
                    break;
                case InfoLibraryFieldType.Phone:
                    PhoneField.IsVisible = true;
                    AddPhoneFrame.IsVisible = false;
                    break;
                case InfoLibraryFieldType.Email:
                    EmailField.IsVisible = true;
                    AddEmailFrame.IsVisible = false;
                    break;
                case InfoLibraryFieldType.Address:
                case InfoLibraryFieldType.City:
                case InfoLibraryFieldType.State:
                case InfoLibraryFieldType.Zip:
                    AddressField.IsVisible = true;
                    CityField.IsVisible = true;
                    StateField.IsVisible = true;
                    ZipField.IsVisible = true;
                    AddAddressFrame.IsVisible = false;
                    break;
            }

            // With all four add buttons hidden there is nothing left to add, so the expander is
            // closed and removed from view.
            if (!AddNameFrame.IsVisible && !AddPhoneFrame.IsVisible && !AddEmailFrame.IsVisible && !AddAddressFrame.IsVisible)
            {
                AddFieldsExpander.IsExpanded = false;
                AddFieldsExpander.IsVisible = false;
            }
        }

        /// <summary>
        /// Returns null for any type outside these seven. The loading loop in the edit constructor
        /// skips those, and FilledFields asks only for the seven listed here.
        /// </summary>
        private TPEntry EntryFor(InfoLibraryFieldType type)
        {
            switch (type)
            {
                case InfoLibraryFieldType.Name: return NameFieldEntry;
                case InfoLibraryFieldType.Phone: return PhoneFieldEntry;
                case InfoLibraryFieldType.Email: return EmailFieldEntry;
                case InfoLibraryFieldType.Address: return AddressFieldEntry;
                case InfoLibraryFieldType.City: return CityFieldEntry;
                case InfoLibraryFieldType.State: return StateFieldEntry;
                case InfoLibraryFieldType.Zip: return ZipFieldEntry;
                default: return null;
            }
        }

        private void AddFieldsExpander_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // PropertyChanged fires for every property of the expander; only IsExpanded changes
            // the arrow.
            if (e.PropertyName != nameof(RadExpander.IsExpanded))
                return;

            AddFieldsArrow.Source = AddFieldsExpander.IsExpanded ? "chevron_up_dark_teal" : "chevron_down_dark_teal";
        }

        /// <summary>
        /// Turning sharing on asks first (ShareCardChoicePopup); keeping the card private turns the
        /// switch back off.
        /// </summary>
        private async void SharedSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            try
            {
                // The label follows the switch at once, including when it is switched off, before
                // the early return.
                SetSharedStatusText(e.Value);
                if (!e.Value)
                    return;

                // Reset before the popup, so a true left over from an earlier confirmation cannot
                // keep the switch on.
                SharePopupResults = false;
                var popup = new ShareCardChoicePopup(this);
                // When the popup closes without a confirmation, the switch is turned off. That
                // raises Toggled again with false, which only updates the label.
                popup.Disappearing += (s, args) =>
                {
                    if (!SharePopupResults)
                        SharedSwitch.IsToggled = false;
                };
                await PopupNavigation.Instance.PushAsync(popup);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void SetSharedStatusText(bool shared)
        {
            SharedStatusLabel.Text = shared ? "This card is shared with your co-parent" : "This card is private";
        }

        #endregion

        #region Save

        /// <summary>
        /// The title is the one required input. A missing title shows an alert and nothing is sent.
        /// </summary>
        private async void CreateButton_Clicked(object sender, EventArgs e)
        {
            // A second tap while the request runs is ignored.
            if (_saving)
                return;

            try
            {
                // Whitespace-only titles trim to empty and are rejected; the trimmed title is what
                // gets saved.
                var title = CardTitleEntry.Text?.Trim();
                if (string.IsNullOrEmpty(title))
                {
                    await DisplayAlert(AppResources.InfoLibraryCreateCardErrorAlertTitle, AppResources.InfoLibraryErrorAlertText, "OK");
                    return;
                }

                _saving = true;
                ShowPopupLoadingSpinner();

                // _card being null means create mode.
                var success = _card == null
                    ? await CreateCardAsync(title)
                    : await EditCardAsync(title);

                ClearPopupLoadingSpinner();

                // On failure the page stays open with the user's input intact.
                if (!success)
                {
                    ShowGenericErrorAlert();
                    return;
                }

                // Only the parent for the current mode is non-null, so exactly one of these two
                // steps acts.
                if (_infoLibraryPage != null)
                    _infoLibraryPage.RefreshCards = true;
                _cardPage?.RefreshCard();

                await Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                ClearPopupLoadingSpinner();
                RaygunHelper.SendInBackground(ex);
            }
            finally
            {
                // Also runs after the title alert, where _saving was never set; it is false there
                // anyway.
                _saving = false;
            }
        }

        /// <summary>
        /// The visible fields that hold text, in form order.
        /// </summary>
        private List<(InfoLibraryFieldType Type, string Content)> FilledFields()
        {
            // This array fixes the order of fields in the request: name, phone, email, then
            // address, city, state, zip.
            var types = new[]
            {
                InfoLibraryFieldType.Name, InfoLibraryFieldType.Phone, InfoLibraryFieldType.Email,
                InfoLibraryFieldType.Address, InfoLibraryFieldType.City, InfoLibraryFieldType.State, InfoLibraryFieldType.Zip
            };

            // Entry.Parent is the frame and its Parent is the section from CreateFieldSection, so
            // a hidden section is left out even if its entry has text. For example, with only the
            // phone section shown and filled in, the result is just (Phone, its trimmed text).
            return types
                .Select(type => (Type: type, Entry: EntryFor(type)))
                .Where(x => x.Entry.Parent?.Parent is View section && section.IsVisible && !string.IsNullOrWhiteSpace(x.Entry.Text))
                .Select(x => (x.Type, x.Entry.Text.Trim()))
                .ToList();
        }

        /// <summary>
        /// A null tab or ItemID 0 sends a null TabID. With no optional fields filled in, Fields is
        /// an empty list.
        /// </summary>
        private async Task<bool> CreateCardAsync(string title)
        {
            var request = new CreateCardRequest
            {
                TabID = _tab == null || _tab.ItemID == 0 ? (int?)null : _tab.ItemID,
                Shared = SharedSwitch.IsToggled,
                Title = title,
                Description = DetailsEntry.Text?.Trim(),
                Fields = FilledFields().Select(x => new CreateFieldRequest { Type = x.Type, Content = x.Content }).ToList()
            };

            var result = await _infoLibraryApiService.CreateCardAsync(request);
            // A null result counts as failure, the same as Success being false.
            return result?.Success == true;
        }

        /// <summary>
        /// The request is built from _card's ItemID and TabID plus the current form values.
        /// </summary>
        private async Task<bool> EditCardAsync(string title)
        {
            var request = new EditCardRequest
            {
                ItemID = _card.ItemID,
                TabID = _card.TabID,
                Shared = SharedSwitch.IsToggled,
                Title = title,
                Description = DetailsEntry.Text?.Trim(),
                // A field the card had keeps its ItemID; one added here has none yet.
                Fields = FilledFields().Select(x => new EditFieldRequest
                {
                    ItemID = _card.Fields?.FirstOrDefault(f => f.Type == x.Type)?.ItemID,
                    CardID = _card.ItemID,
                    Type = x.Type,
                    Content = x.Content
                }).ToList()
            };

            var result = await _infoLibraryApiService.EditCardAsync(request);
            return result?.Success == true;
        }

        #endregion

        /// <summary>
        /// Builds the whole form in code. The optional field sections start hidden, and their order
        /// in FormLayout fixes where each one appears once it is shown.
        /// </summary>
        private void InitializeComponent()
        {
            var tpBlack = GetColorResource("TPBlack");

            var tabIcon = new Image
            {
                Source = "folder_dark_gray.png",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 16,
                WidthRequest = 16
            };
            CardTabTitle = new Label
            {
                FontSize = 12,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            TabHeader = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = 0,
                Spacing = 0,
                BackgroundColor = Color.FromRgb(226, 226, 226),
                Children =
                {
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        VerticalOptions = LayoutOptions.Fill,
                        HeightRequest = 24,
                        Padding = 0,
                        Spacing = 5,
                        Orientation = StackOrientation.Horizontal,
                        Children = { tabIcon, CardTabTitle }
                    }
                }
            };

            CardTitleLabel = new Label { Text = "Title" };
            CardTitleEntry = new TPEntry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Keyboard = Keyboard.Text,
                Placeholder = "Card title",
                IsSpellCheckEnabled = false,
                IsTextPredictionEnabled = false,
                MaxLength = 75
            };
            CardTitleEntry.Completed += CardTitleEntry_Completed;
            CardTitleEntry.Focused += CardTitleEntry_Focused;
            CardTitleEntry.Effects.Add(new ReturnKeyEffect { ReturnKeyType = "Next" });
            CardTitleFrame = CreateInputFrame(CardTitleEntry, 35);
            var titleSection = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Padding = new Thickness(20, 20, 20, 0),
                Spacing = 5,
                Children = { CardTitleLabel, CardTitleFrame }
            };

            DetailsLabel = new Label { Text = "Description" };
            DetailsEntry = new TPEditor
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Keyboard = Keyboard.Text,
                Placeholder = "Card description",
                IsSpellCheckEnabled = false,
                IsTextPredictionEnabled = false,
                MaxLength = 500
            };
            DetailsEntry.Focused += DetailsEntry_Focused;
            DetailsFrame = CreateInputFrame(DetailsEntry, 150);
            DetailsFrame.MinimumHeightRequest = 150;
            var descriptionSection = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Padding = new Thickness(20, 0, 20, 0),
                Spacing = 5,
                Children = { DetailsLabel, DetailsFrame }
            };
            Grid.SetColumn(descriptionSection, 0);

            NameFieldLabel = new Label { Text = "Name" };
            NameFieldEntry = CreateFieldEntry("Name");
            NameFieldEntry.Focused += NameFieldEntry_Focused;
            NameFieldFrame = CreateInputFrame(NameFieldEntry, 35);
            NameField = CreateFieldSection(NameFieldLabel, NameFieldFrame);

            PhoneFieldLabel = new Label { Text = "Phone Number" };
            PhoneFieldEntry = CreateFieldEntry("Phone number");
            PhoneFieldEntry.Focused += PhoneFieldEntry_Focused;
            PhoneFieldFrame = CreateInputFrame(PhoneFieldEntry, 35);
            PhoneField = CreateFieldSection(PhoneFieldLabel, PhoneFieldFrame);

            EmailFieldLabel = new Label { Text = "Email" };
            EmailFieldEntry = CreateFieldEntry("Email address");
            EmailFieldEntry.Focused += EmailFieldEntry_Focused;
            EmailFieldFrame = CreateInputFrame(EmailFieldEntry, 35);
            EmailField = CreateFieldSection(EmailFieldLabel, EmailFieldFrame);

            AddressFieldLabel = new Label { Text = "Address" };
            AddressFieldEntry = CreateFieldEntry("Address");
            AddressFieldEntry.Focused += AddressFieldEntry_Focused;
            AddressFieldFrame = CreateInputFrame(AddressFieldEntry, 35);
            AddressField = CreateFieldSection(AddressFieldLabel, AddressFieldFrame);

            CityFieldLabel = new Label { Text = "City" };
            CityFieldEntry = CreateFieldEntry("City");
            CityFieldEntry.Focused += CityFieldEntry_Focused;
            CityFieldFrame = CreateInputFrame(CityFieldEntry, 35);
            CityField = CreateFieldSection(CityFieldLabel, CityFieldFrame);

            StateFieldLabel = new Label { Text = "State" };
            StateFieldEntry = CreateFieldEntry("State");
            StateFieldEntry.Focused += StateFieldEntry_Focused;
            StateFieldFrame = CreateInputFrame(StateFieldEntry, 35);
            StateField = CreateFieldSection(StateFieldLabel, StateFieldFrame);

            ZipFieldLabel = new Label { Text = "Zip Code" };
            ZipFieldEntry = CreateFieldEntry("Zip");
            ZipFieldEntry.Focused += ZipFieldEntry_Focused;
            ZipFieldFrame = CreateInputFrame(ZipFieldEntry, 35);
            ZipField = CreateFieldSection(ZipFieldLabel, ZipFieldFrame);

            var addFieldsLabel = new Label
            {
                Text = "Add fields",
                FontSize = 19,
                TextColor = Color.FromRgb(111, 111, 111),
                HorizontalOptions = LayoutOptions.Center
            };
            AddFieldsArrow = new Image
            {
                Source = "chevron_down_dark_teal",
                HorizontalOptions = LayoutOptions.Center
            };
            var headerContent = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(15, 15, 15, 15),
                Spacing = 0,
                HorizontalOptions = LayoutOptions.Center,
                Children = { addFieldsLabel, AddFieldsArrow }
            };
            var expanderHeader = new ExpanderHeader { Margin = 0 };
            expanderHeader.SetValue(ExpandableViewHeader.PaddingProperty, new Thickness(0));
            expanderHeader.SetValue(ExpandableViewHeader.BackgroundColorProperty, Color.White);
            expanderHeader.SetValue(ExpandableViewHeader.IndicatorFontSizeProperty, 0d);
            expanderHeader.SetValue(ExpandableViewHeader.IndicatorMarginProperty, new Thickness(0));
            expanderHeader.SetValue(ExpandableViewHeader.IndicatorLocationProperty, ExpandCollapseIndicatorLocation.Start);
            expanderHeader.SetValue(ExpandableViewHeader.IndicatorColorProperty, Color.Transparent);
            expanderHeader.SetValue(ExpandableViewHeader.BorderColorProperty, Color.Transparent);
            expanderHeader.SetValue(ExpandableViewHeader.BorderThicknessProperty, new Thickness(0));
            expanderHeader.SetValue(ContentView.ContentProperty, headerContent);

            AddNameIcon = CreateAddIcon();
            AddName = new Label { Text = "Name", TextColor = tpBlack };
            AddNameFrame = CreateAddFieldButton(AddNameIcon, AddName, AddName_Clicked);

            AddPhoneIcon = CreateAddIcon();
            var addPhoneLabel = new Label { Text = "Phone number", TextColor = tpBlack };
            AddPhoneFrame = CreateAddFieldButton(AddPhoneIcon, addPhoneLabel, AddPhoneNumber_Clicked);

            AddEmailIcon = CreateAddIcon();
            var addEmailLabel = new Label { Text = "Email Address", TextColor = tpBlack };
            AddEmailFrame = CreateAddFieldButton(AddEmailIcon, addEmailLabel, AddEmail_Clicked);

            AddAddressIcon = CreateAddIcon();
            var addAddressLabel = new Label { Text = "Address", TextColor = tpBlack };
            AddAddressFrame = CreateAddFieldButton(AddAddressIcon, addAddressLabel, AddAddress_Clicked);

            var expanderContent = new StackLayout
            {
                BackgroundColor = Color.FromRgb(241, 242, 244),
                Padding = 0,
                Spacing = 0,
                Children =
                {
                    CreateDivider(),
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.Center,
                        Padding = new Thickness(20, 15, 20, 5),
                        Children = { AddNameFrame, AddPhoneFrame }
                    },
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.Center,
                        Padding = new Thickness(20, 5, 20, 15),
                        Children = { AddEmailFrame, AddAddressFrame }
                    }
                }
            };

            AddFieldsExpander = new RadExpander { Margin = 0 };
            AddFieldsExpander.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0));
            AddFieldsExpander.SetValue(RadExpander.BorderColorProperty, Color.Transparent);
            AddFieldsExpander.SetValue(RadExpander.BorderThicknessProperty, new Thickness(0));
            AddFieldsExpander.PropertyChanged += AddFieldsExpander_PropertyChanged;
            AddFieldsExpander.SetValue(RadExpander.HeaderProperty, expanderHeader);
            AddFieldsExpander.SetValue(RadExpander.ContentProperty, expanderContent);

            var expanderSection = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Padding = 0,
                Children = { AddFieldsExpander, CreateDivider() }
            };

            SharedSwitch = new Switch { OnColor = Color.FromRgb(0, 128, 128) };
            SharedStatusLabel = new Label
            {
                Text = "This card is private",
                VerticalOptions = LayoutOptions.Center
            };
            SharedCardField = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(20, 5, 20, 10),
                Children = { SharedSwitch, SharedStatusLabel }
            };

            var createIcon = new Image
            {
                Source = "edit_solid_white",
                WidthRequest = 18,
                HeightRequest = 18,
                HorizontalOptions = LayoutOptions.Fill
            };
            CreateCardButtonLabel = new Label
            {
                Text = "Create Card",
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Fill
            };
            CreateCardButton = new StackLayout
            {
                BackgroundColor = Color.FromRgb(10, 105, 104),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(10, 10, 10, 10),
                Spacing = 5
            };
            var createTap = new TapGestureRecognizer();
            createTap.Tapped += CreateButton_Clicked;
            CreateCardButton.GestureRecognizers.Add(createTap);
            CreateCardButton.Children.Add(createIcon);
            CreateCardButton.Children.Add(CreateCardButtonLabel);

            CreateCardView = new StackLayout
            {
                Padding = new Thickness(20, 0, 20, 20),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { CreateCardButton }
            };

            FormLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = 0,
                Spacing = 10,
                Children =
                {
                    TabHeader,
                    titleSection,
                    descriptionSection,
                    NameField,
                    PhoneField,
                    EmailField,
                    AddressField,
                    CityField,
                    StateField,
                    ZipField,
                    expanderSection,
                    SharedCardField,
                    CreateCardView
                }
            };

            CreateCardScrollView = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = 0,
                Content = FormLayout
            };

            Content = CreateCardScrollView;
        }

        /// <summary>
        /// Reads a color by resource key. It is used once, for the text color of the add-field
        /// labels.
        /// </summary>
        private Color GetColorResource(string key)
        {
            // The page's own resources are checked before the application's, so a page-level
            // "TPBlack" overrides the app-wide one.
            if (Resources.TryGetValue(key, out var value) && value is Color pageColor)
                return pageColor;
            // Application.Current can be null, for example when the page is built outside a
            // running app, so it is checked before its resources are read.
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value) && value is Color appColor)
                return appColor;
            // With no Color under the key in either place, Color.Default is returned and the label
            // falls back to the platform text color.
            return Color.Default;
        }

        /// <summary>
        /// Wraps an input in a square, borderless-shadow frame of a fixed requested height. The
        /// description frame also sets a minimum of 150.
        /// </summary>
        private static Frame CreateInputFrame(View content, double height)
        {
            return new Frame
            {
                HasShadow = false,
                BackgroundColor = Color.Transparent,
                BorderColor = Color.FromRgb(151, 151, 151),
                Padding = new Thickness(10, 5, 10, 5),
                CornerRadius = 0,
                HeightRequest = height,
                Content = content
            };
        }

        /// <summary>
        /// Every optional field takes up to 100 characters; the title takes 75 and the description
        /// 500.
        /// </summary>
        private static TPEntry CreateFieldEntry(string placeholder)
        {
            var entry = new TPEntry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Keyboard = Keyboard.Text,
                IsSpellCheckEnabled = false,
                IsTextPredictionEnabled = false,
                MaxLength = 100,
                Placeholder = placeholder
            };
            // The effect sets only the label of the keyboard's return key.
            entry.Effects.Add(new ReturnKeyEffect { ReturnKeyType = "Next" });
            return entry;
        }

        private static StackLayout CreateFieldSection(Label label, Frame frame)
        {
            // IsVisible is false, so every optional field stays out of the layout until something
            // sets it visible.
            return new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Padding = new Thickness(20, 0, 20, 0),
                Spacing = 5,
                IsVisible = false,
                Children = { label, frame }
            };
        }

        private static Image CreateAddIcon()
        {
            return new Image
            {
                HeightRequest = 18,
                WidthRequest = 18,
                Source = "add_black.png"
            };
        }

        /// <summary>
        /// Builds one rounded add button from the given icon and label and wires the given tap
        /// handler to it.
        /// </summary>
        private static Frame CreateAddFieldButton(Image icon, Label label, EventHandler tapped)
        {
            var frame = new Frame
            {
                Padding = new Thickness(20, 5, 20, 5),
                HasShadow = false,
                BackgroundColor = Color.FromRgb(104, 196, 164),
                CornerRadius = 12,
                HorizontalOptions = LayoutOptions.Fill
            };
            var tap = new TapGestureRecognizer();
            // The caller's handler goes on the frame's tap recognizer because Frame has no Clicked
            // event of its own.
            tap.Tapped += tapped;
            frame.GestureRecognizers.Add(tap);
            frame.Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { icon, label }
            };
            return frame;
        }

        /// <summary>
        /// A full-width 2-unit grey rule, used above the add buttons and below the expander.
        /// </summary>
        private static BoxView CreateDivider()
        {
            return new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.LightGray,
                HeightRequest = 2
            };
        }
    }
}
