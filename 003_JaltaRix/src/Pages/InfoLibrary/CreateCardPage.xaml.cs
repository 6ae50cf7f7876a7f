using System;
using JaltaRix.TPControls;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;

namespace JaltaRix.Pages.InfoLibrary
{
    public partial class CreateCardPage : BaseContentPage
    {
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
            AddFieldsExpander.SetValue(Layout.PaddingProperty, new Thickness(0));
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
