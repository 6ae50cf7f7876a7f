/*
 * Builds the invite popup's whole view tree in code. A dimmed backdrop, the yes/skip prompt and
 * the initially hidden invite body are stacked as full-size children of one RelativeLayout. The
 * fields below are null until InitializeComponent assigns them, so the tab-styling methods need it
 * to have run first.
 */
using System;
using JaltaRix.Controls.Pages;
using JaltaRix.TPControls;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ContentPage = Xamarin.Forms.ContentPage;

namespace JaltaRix.Pages.Signup.Matching
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendMatchInvitePopup : BasePopupPage
    {
        /// <summary>
        /// PromptLayout starts visible and SendMatchInviteBody hidden; both fill the same area.
        /// </summary>
        private StackLayout BackgroundBlur, CodeInviteBody, EmailInviteBody, PhoneInviteBody, PromptLayout, SendMatchInviteBody;
        private InverseBrandButton CancelButton, CopyInviteButton, SkipButton;
        private BrandButton ConfirmButton, SendEmailInviteButton, SendTextInviteButton;
        private ActivityIndicator CheckingCodeIndicator;
        private Image CheckingCodeStatusIndicator, CodeButtonImage, EmailButtonImage, TextButtonImage;
        private Frame CodeButtonFrame, EmailButtonFrame, TextButtonFrame, CoparentEmailAddressFrame, CoparentPhoneNumberFrame;
        /// <summary>
        /// CountryCodeDisplay starts as "+1" until something else sets it.
        /// </summary>
        private Label CodeButtonLabel, CountryCodeDisplay, EmailAddressLabel, EmailButtonLabel, InvitationCodeLabel, TextButtonLabel, VerificationCodeErrorLabel;
        private TPEntry CoparentEmailAddressEntry, CoparentPhoneNumberEntry;
        /// <summary>
        /// The picker is never shown itself; it is built hidden inside SendMatchInviteBody.
        /// </summary>
        private Picker CountryCodePicker;

        /// <summary>
        /// Builds the whole popup in code; PromptLayout and SendMatchInviteBody share the same
        /// full-size slot, so only one should be visible at a time.
        /// </summary>
        private void InitializeComponent()
        {
            var brandGreen = Color.FromHex("#68C4A4");
            var dividerGray = Color.FromHex("#979797");
            var entryBorderGray = Color.FromHex("#6F6F6F");
            var separatorGray = Color.FromHex("#CECECE");

            CloseWhenBackgroundIsClicked = false;
            HasSystemPadding = false;
            PropertyChanged += PopupPage_PropertyChanged;
            Animation = new MoveAnimation
            {
                PositionIn = MoveAnimationOptions.Bottom,
                PositionOut = MoveAnimationOptions.Bottom,
                DurationIn = 250,
                DurationOut = 250,
                EasingIn = Easing.Linear,
                EasingOut = Easing.Linear,
                HasBackgroundAnimation = true
            };

            var root = new RelativeLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                Padding = 0
            };

            void AddFullSize(View view)
            {
                root.Children.Add(view,
                    Constraint.RelativeToParent(parent => parent.Width * 0),
                    Constraint.RelativeToParent(parent => parent.Height * 0),
                    Constraint.RelativeToParent(parent => parent.Width),
                    Constraint.RelativeToParent(parent => parent.Height));
            }

            BoxView CreateDivider()
            {
                return new BoxView
                {
                    HeightRequest = 2,
                    Color = dividerGray,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
            }

            Grid CreateButtonGrid()
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    ColumnSpacing = 60,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
                return grid;
            }

            Frame CreateOptionFrame(Image image, Label label, EventHandler tapped)
            {
                var frame = new Frame
                {
                    BackgroundColor = Color.Transparent,
                    BorderColor = Color.White,
                    Padding = 0,
                    CornerRadius = 18
                };
                var tap = new TapGestureRecognizer();
                tap.Tapped += tapped;
                frame.GestureRecognizers.Add(tap);
                frame.Content = new StackLayout
                {
                    Padding = new Thickness(10, 10, 10, 10),
                    Spacing = 5,
                    Orientation = StackOrientation.Horizontal,
                    Children = { image, label }
                };
                return frame;
            }

            // Dimmed background
            BackgroundBlur = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Padding = 0,
                BackgroundColor = Color.Black,
                Opacity = 0.8
            };
            AddFullSize(BackgroundBlur);

            // First prompt: send an invitation or skip
            PromptLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Padding = 20
            };

            var promptHeader = new StackLayout
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 60, 0, 20),
                Spacing = 10,
                IsVisible = true
            };
            promptHeader.Children.Add(new Label
            {
                Text = "Would you like to send an invitation to your co-parent?",
                TextColor = brandGreen,
                FontSize = 26,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            });
            PromptLayout.Children.Add(promptHeader);

            var promptFooter = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = 0,
                Spacing = 30
            };
            promptFooter.Children.Add(CreateDivider());

            var promptButtons = CreateButtonGrid();
            SkipButton = new InverseBrandButton
            {
                Text = "No, Skip",
                TextColor = Color.White,
                BorderColor = Color.White,
                BackgroundColor = Color.Transparent,
                CornerRadius = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            SkipButton.Clicked += CancelButton_OnClickedAsync;
            Grid.SetColumn(SkipButton, 0);
            promptButtons.Children.Add(SkipButton);

            ConfirmButton = new BrandButton
            {
                Text = "Yes",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 0,
                BackgroundColor = brandGreen,
                TextColor = Color.Black
            };
            ConfirmButton.Clicked += ConfirmButton_Clicked;
            Grid.SetColumn(ConfirmButton, 1);
            promptButtons.Children.Add(ConfirmButton);

            promptFooter.Children.Add(promptButtons);
            PromptLayout.Children.Add(promptFooter);
            AddFullSize(PromptLayout);

            // Invitation options
            SendMatchInviteBody = new StackLayout
            {
                IsVisible = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Padding = new Thickness(20, 0, 20, 0)
            };

            var inviteContent = new StackLayout
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 60, 0, 20),
                Spacing = 10
            };
            inviteContent.Children.Add(new Label
            {
                Text = "Would you like to send your co-parent an invitation?",
                TextColor = brandGreen,
                FontSize = 26,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            });
            inviteContent.Children.Add(new Label
            {
                Text = "Select an option:",
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Center
            });

            var optionButtons = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal
            };

            EmailButtonImage = new Image { Source = "light_green_email.png" };
            EmailButtonLabel = new Label { Text = "Email", TextColor = Color.White };
            EmailButtonFrame = CreateOptionFrame(EmailButtonImage, EmailButtonLabel, EmailButtonTapped);
            optionButtons.Children.Add(EmailButtonFrame);

            TextButtonImage = new Image { Source = "light_green_textsms.png" };
            TextButtonLabel = new Label { Text = "Text", TextColor = Color.White };
            TextButtonFrame = CreateOptionFrame(TextButtonImage, TextButtonLabel, TextButtonTapped);
            optionButtons.Children.Add(TextButtonFrame);

            CodeButtonImage = new Image { Source = "light_green_copy.png" };
            CodeButtonLabel = new Label { Text = "Match ID", TextColor = Color.White };
            CodeButtonFrame = CreateOptionFrame(CodeButtonImage, CodeButtonLabel, CodeButtonTapped);
            optionButtons.Children.Add(CodeButtonFrame);

            inviteContent.Children.Add(optionButtons);

            // Email invitation
            EmailInviteBody = new StackLayout
            {
                IsVisible = false,
                Padding = 0,
                Spacing = 10,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            EmailAddressLabel = new Label
            {
                TextColor = Color.White,
                Text = "Co-parent's Email Address"
            };
            EmailInviteBody.Children.Add(EmailAddressLabel);

            var emailRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = 0,
                Spacing = 0
            };
            CoparentEmailAddressFrame = new Frame
            {
                HasShadow = false,
                BackgroundColor = Color.White,
                BorderColor = entryBorderGray,
                Padding = new Thickness(10, 5, 10, 5),
                CornerRadius = 0,
                HeightRequest = 35,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            CoparentEmailAddressEntry = new TPEntry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Keyboard = Keyboard.Email,
                IsSpellCheckEnabled = false,
                IsTextPredictionEnabled = false,
                MaxLength = 100
            };
            CoparentEmailAddressEntry.TextChanged += CoparentEmailAddressEntry_TextChanged;
            CoparentEmailAddressEntry.Focused += CoparentEmailAddressEntry_Focused;
            CoparentEmailAddressEntry.Effects.Add(new ReturnKeyEffect { ReturnKeyType = "Next" });
            CoparentEmailAddressFrame.Content = CoparentEmailAddressEntry;
            emailRow.Children.Add(CoparentEmailAddressFrame);

            SendEmailInviteButton = new BrandButton
            {
                Text = "Send",
                HorizontalOptions = LayoutOptions.End,
                CornerRadius = 0,
                Padding = new Thickness(10, 0, 10, 0)
            };
            SendEmailInviteButton.Clicked += SendEmailInviteButton_Clicked;
            emailRow.Children.Add(SendEmailInviteButton);
            EmailInviteBody.Children.Add(emailRow);
            inviteContent.Children.Add(EmailInviteBody);

            // Text invitation
            PhoneInviteBody = new StackLayout
            {
                IsVisible = false,
                Padding = 0,
                Spacing = 10,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            PhoneInviteBody.Children.Add(new Label
            {
                TextColor = Color.White,
                Text = "Co-parent's Phone Number"
            });

            var phoneRow = new StackLayout
            {
                Padding = 0,
                Spacing = 0,
                Orientation = StackOrientation.Horizontal
            };
            CoparentPhoneNumberFrame = new Frame
            {
                HasShadow = false,
                BackgroundColor = Color.White,
                BorderColor = entryBorderGray,
                Padding = new Thickness(10, 5, 10, 5),
                CornerRadius = 0,
                HeightRequest = 35,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var phoneContent = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = 0,
                Spacing = 5,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var countryCodeLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                WidthRequest = 40,
                Spacing = 5,
                Padding = 0
            };
            var countryCodeTap = new TapGestureRecognizer();
            countryCodeTap.Tapped += CountryCodeGestureRecognizer_Tapped;
            countryCodeLayout.GestureRecognizers.Add(countryCodeTap);

            CountryCodeDisplay = new Label
            {
                BackgroundColor = Color.Transparent,
                TextColor = entryBorderGray,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Text = "+1",
                FontSize = 18
            };
            countryCodeLayout.Children.Add(CountryCodeDisplay);
            countryCodeLayout.Children.Add(new BoxView
            {
                WidthRequest = 1,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.End,
                Color = separatorGray
            });
            phoneContent.Children.Add(countryCodeLayout);

            var phoneEntryLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Padding = 0,
                BackgroundColor = Color.Transparent,
                Orientation = StackOrientation.Horizontal
            };
            CoparentPhoneNumberEntry = new TPEntry
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Keyboard = Keyboard.Numeric,
                IsSpellCheckEnabled = false,
                IsTextPredictionEnabled = false,
                MaxLength = 30
            };
            CoparentPhoneNumberEntry.TextChanged += CoparentPhoneNumberEntry_TextChanged;
            CoparentPhoneNumberEntry.Effects.Add(new ReturnKeyEffect { ReturnKeyType = "Next" });
            phoneEntryLayout.Children.Add(CoparentPhoneNumberEntry);
            phoneContent.Children.Add(phoneEntryLayout);

            CoparentPhoneNumberFrame.Content = phoneContent;
            phoneRow.Children.Add(CoparentPhoneNumberFrame);

            SendTextInviteButton = new BrandButton
            {
                Text = "Send",
                HorizontalOptions = LayoutOptions.End,
                CornerRadius = 0,
                Padding = new Thickness(10, 0, 10, 0)
            };
            SendTextInviteButton.Clicked += SendTextInviteButton_Clicked;
            phoneRow.Children.Add(SendTextInviteButton);
            PhoneInviteBody.Children.Add(phoneRow);
            inviteContent.Children.Add(PhoneInviteBody);

            // Match ID invitation
            CodeInviteBody = new StackLayout
            {
                IsVisible = false,
                Padding = 0,
                Spacing = 10,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            InvitationCodeLabel = new Label
            {
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                FontSize = 20
            };
            CodeInviteBody.Children.Add(InvitationCodeLabel);

            CopyInviteButton = new InverseBrandButton
            {
                Text = "Copy Match ID",
                HorizontalOptions = LayoutOptions.Center,
                CornerRadius = 0,
                BorderColor = brandGreen,
                TextColor = brandGreen,
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(10, 0, 10, 0)
            };
            CopyInviteButton.Clicked += CopyInvite_Tapped;
            CodeInviteBody.Children.Add(CopyInviteButton);
            inviteContent.Children.Add(CodeInviteBody);

            // Code check status
            var codeStatus = new StackLayout();
            VerificationCodeErrorLabel = new Label
            {
                FontSize = 14,
                TextColor = Color.Red,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            };
            codeStatus.Children.Add(VerificationCodeErrorLabel);

            CheckingCodeIndicator = new ActivityIndicator
            {
                IsRunning = true,
                Color = Color.White,
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20,
                HeightRequest = 20
            };
            codeStatus.Children.Add(CheckingCodeIndicator);

            CheckingCodeStatusIndicator = new Image
            {
                IsVisible = false,
                WidthRequest = 20,
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            codeStatus.Children.Add(CheckingCodeStatusIndicator);
            inviteContent.Children.Add(codeStatus);

            SendMatchInviteBody.Children.Add(inviteContent);

            var inviteFooter = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = 0,
                Spacing = 30
            };
            inviteFooter.Children.Add(CreateDivider());

            var inviteButtons = CreateButtonGrid();
            CancelButton = new InverseBrandButton
            {
                Text = "Cancel",
                TextColor = Color.White,
                BorderColor = Color.White,
                BackgroundColor = Color.Transparent,
                CornerRadius = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            CancelButton.Clicked += CancelButton_OnClickedAsync;
            Grid.SetColumn(CancelButton, 0);
            inviteButtons.Children.Add(CancelButton);
            inviteFooter.Children.Add(inviteButtons);
            SendMatchInviteBody.Children.Add(inviteFooter);

            CountryCodePicker = new Picker { IsVisible = false };
            SendMatchInviteBody.Children.Add(CountryCodePicker);

            AddFullSize(SendMatchInviteBody);

            Content = root;
        }
    }
}
