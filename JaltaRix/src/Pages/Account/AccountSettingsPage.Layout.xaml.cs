/*
 * Builds the account settings screen in code: a scrolling list of profile, security, subscription
 * and feature rows, an error view and loading cover stacked over it, and a two-cell bottom bar
 * below. Row taps, switch toggles and the retry button are wired to the page's handlers, and the
 * fields keep the controls for other code to fill or show.
 */
using JaltaRix.ViewModels.Account;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Account
{
    public partial class AccountSettingsPage : TPControls.ViewModelContentPage<AccountSettingsViewModel>
    {
        /// <summary>
        /// Each field stays null until InitializeComponent assigns it, so code that reads these
        /// controls must run after it.
        /// </summary>
        private StackLayout AccountSettings, Calls, CallingMinutesLayout, DoubleBillingAlertBar, ErrorStackLayout, LoadingIndicator, SubscriptionLayout, SubscriptionSection;
        private StackLayout BiometricLayout, EmailAddressLayout, EmailNotificationsLayout, MFALayout, NameLayout, PhoneNumberLayout, RecordedCallingLayout, SubscriptionManageLayout, ToastNotificationsLayout, VideoCallingLayout;
        private ScrollView AccountSettingsScrollView;
        private Grid BottomBarNavigation;
        private Frame BuyMinutesActionButton;
        private Image ConversationActionIcon;
        private Label BMUnsupportedLabel, BiometricTypeLabel, CallingMinutesLabel, ConversationActionLabel, EmailAddressLabel, NameLabel, PhoneNumberLabel, PhoneNumberVerifiedLabel;
        private Label SubscriptionInfoLabel, SubscriptionManageLabel, SubscriptionPlanLabel, CallingDescriptionLabel, VideoCallingDescriptionLabel;
        private Switch AllowVideoCallsSwitch, BiometricSwitch, EmailNotificationsSwitch, MFASwitch, RecordedCallingSwitch, ToastNotificationsSwitch;
        private TPControls.BrandButton RetryButton;

        /// <summary>
        /// The three overlay children each span the whole area, and the loading cover is added last
        /// so it draws on top. Because it starts visible, it hides the list until other code hides
        /// it.
        /// </summary>
        private void InitializeComponent()
        {
            var lightGray = Color.FromHex("#F1F2F4");
            var sectionGreen = Color.FromHex("#D1EDE3");
            var captionGray = Color.FromHex("#6F6F6F");
            var separatorGray = Color.FromHex("#E2E2E2");
            var switchOn = Color.FromHex("#0D6869");

            BoxView CreateSeparator() => new BoxView
            {
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = separatorGray
            };

            StackLayout CreateSectionHeader(string styleId, string text)
            {
                var header = new StackLayout
                {
                    Spacing = 0,
                    Padding = 15,
                    BackgroundColor = sectionGreen,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Fill
                };
                if (styleId != null)
                {
                    header.StyleId = styleId;
                }
                header.Children.Add(new Label
                {
                    Text = text,
                    TextColor = (Color)Application.Current.Resources["TPTeal"],
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                });
                return header;
            }

            StackLayout CreateRow(string styleId, double spacing) => new StackLayout
            {
                StyleId = styleId,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Fill,
                Spacing = spacing,
                Padding = 15
            };

            StackLayout CreateTextColumn(params View[] children)
            {
                var column = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 3,
                    Padding = 0
                };
                foreach (var child in children)
                {
                    column.Children.Add(child);
                }
                return column;
            }

            Label CreateCaption(string text) => new Label { Text = text, FontSize = 12, TextColor = captionGray };

            Label CreateTitle(string text) => new Label { Text = text, FontSize = 17, TextColor = Color.Black };

            Image CreateChevron() => new Image
            {
                Source = "chevron_right_regular.png",
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };

            Switch CreateSwitch(string styleId, LayoutOptions verticalOptions) => new Switch
            {
                StyleId = styleId,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = verticalOptions,
                OnColor = switchOn
            };

            BackgroundColor = lightGray;
            Title = "Account Settings";

            // Subscription problem alert bar
            DoubleBillingAlertBar = new StackLayout
            {
                StyleId = "DoubleBillingAlertBar",
                BackgroundColor = Color.Red,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Orientation = StackOrientation.Horizontal,
                Padding = 0,
                Spacing = 0,
                HeightRequest = 48,
                MinimumHeightRequest = 48,
                IsVisible = false
            };
            var alertTap = new TapGestureRecognizer();
            alertTap.Tapped += OpenDoubleAppleSubscriptionPageAsync;
            DoubleBillingAlertBar.GestureRecognizers.Add(alertTap);

            var alertGrid = new Grid
            {
                Padding = new Thickness(12, 6, 12, 6),
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            alertGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) });
            alertGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

            var alertMessage = new StackLayout
            {
                Padding = 0,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            alertMessage.Children.Add(new Image
            {
                Source = "warning_white.png",
                WidthRequest = 17,
                HeightRequest = 17,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });
            alertMessage.Children.Add(new Label
            {
                Text = "There is an issue with your subscription",
                FontSize = 12,
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            });
            alertGrid.Children.Add(alertMessage, 0, 0);
            alertGrid.Children.Add(new Label
            {
                Text = "Resolve",
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            }, 1, 0);
            DoubleBillingAlertBar.Children.Add(alertGrid);

            // Name
            NameLayout = CreateRow("NameLayout", 0);
            var nameTap = new TapGestureRecognizer();
            nameTap.Tapped += ChangeNameTapped_Async;
            NameLayout.GestureRecognizers.Add(nameTap);
            NameLabel = new Label { StyleId = "NameLabel", FontSize = 17, TextColor = Color.Black };
            NameLayout.Children.Add(CreateTextColumn(CreateCaption("Name"), NameLabel));
            NameLayout.Children.Add(CreateChevron());

            // Email address
            EmailAddressLayout = CreateRow("EmailAddressLayout", 0);
            var emailTap = new TapGestureRecognizer();
            emailTap.Tapped += ChangeEmailAddressTapped_Async;
            EmailAddressLayout.GestureRecognizers.Add(emailTap);
            EmailAddressLabel = new Label { StyleId = "EmailAddressLabel", FontSize = 17, TextColor = captionGray };
            EmailAddressLayout.Children.Add(CreateTextColumn(CreateCaption("Email Address"), EmailAddressLabel));
            EmailAddressLayout.Children.Add(CreateChevron());

            // Phone number
            PhoneNumberLayout = CreateRow("PhoneNumberLayout", 0);
            var phoneTap = new TapGestureRecognizer();
            phoneTap.Tapped += ChangePhoneNumberTapped_Async;
            PhoneNumberLayout.GestureRecognizers.Add(phoneTap);
            PhoneNumberLabel = new Label { StyleId = "PhoneNumberLabel", FontSize = 17, TextColor = Color.Black };
            PhoneNumberLayout.Children.Add(CreateTextColumn(CreateCaption("Phone Number"), PhoneNumberLabel));
            var phoneStatus = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Padding = 0,
                Spacing = 15
            };
            PhoneNumberVerifiedLabel = new Label
            {
                StyleId = "PhoneNumberVerifiedLabel",
                FontSize = 12,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };
            phoneStatus.Children.Add(PhoneNumberVerifiedLabel);
            phoneStatus.Children.Add(CreateChevron());
            PhoneNumberLayout.Children.Add(phoneStatus);

            // Multi-factor authentication
            MFALayout = CreateRow("MFALayout", 0);
            MFALayout.Children.Add(CreateTextColumn(CreateTitle("Multi-Factor Authentication")));
            MFASwitch = CreateSwitch("MFASwitch", LayoutOptions.Center);
            MFALayout.Children.Add(MFASwitch);

            // Biometric login
            BiometricLayout = CreateRow("BiometricLayout", 0);
            BiometricTypeLabel = new Label { StyleId = "BiometricTypeLabel", FontSize = 17, TextColor = Color.Black };
            BMUnsupportedLabel = new Label { StyleId = "BMUnsupportedLabel", FontSize = 12, TextColor = captionGray, IsVisible = false };
            BiometricLayout.Children.Add(CreateTextColumn(BiometricTypeLabel, BMUnsupportedLabel));
            BiometricSwitch = CreateSwitch("BiometricSwitch", LayoutOptions.Start);
            BiometricSwitch.Toggled += BiometricSwitchToggled_Async;
            BiometricLayout.Children.Add(BiometricSwitch);

            // Subscription
            SubscriptionSection = CreateSectionHeader("SubscriptionSection", "Subscription");

            SubscriptionLayout = new StackLayout
            {
                StyleId = "SubscriptionLayout",
                IsVisible = true,
                VerticalOptions = LayoutOptions.Fill,
                Spacing = 0,
                Padding = 0
            };
            SubscriptionManageLayout = CreateRow("SubscriptionManageLayout", 0);
            var subscriptionTap = new TapGestureRecognizer();
            subscriptionTap.Tapped += SubscriptionManageLayout_TappedAsync;
            SubscriptionManageLayout.GestureRecognizers.Add(subscriptionTap);
            SubscriptionPlanLabel = new Label { StyleId = "SubscriptionPlanLabel", FontSize = 17, TextColor = Color.Black };
            SubscriptionInfoLabel = new Label { StyleId = "SubscriptionInfoLabel", FontSize = 12, TextColor = captionGray };
            SubscriptionManageLayout.Children.Add(CreateTextColumn(SubscriptionPlanLabel, SubscriptionInfoLabel));
            var manageAction = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Padding = 0,
                Spacing = 15
            };
            SubscriptionManageLabel = new Label
            {
                StyleId = "SubscriptionManageLabel",
                Text = "Manage",
                TextColor = Color.FromHex("#389575"),
                FontSize = 12,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };
            manageAction.Children.Add(SubscriptionManageLabel);
            manageAction.Children.Add(CreateChevron());
            SubscriptionManageLayout.Children.Add(manageAction);
            SubscriptionLayout.Children.Add(SubscriptionManageLayout);

            // Recorded phone calling
            RecordedCallingLayout = CreateRow("RecordedCallingLayout", 10);
            CallingDescriptionLabel = CreateCaption("Place or receive recorded phone calls");
            CallingDescriptionLabel.StyleId = "CallingDescriptionLabel";
            RecordedCallingLayout.Children.Add(CreateTextColumn(CreateTitle("Recorded Phone Calling"), CallingDescriptionLabel));
            RecordedCallingSwitch = CreateSwitch("RecordedCallingSwitch", LayoutOptions.Center);
            RecordedCallingLayout.Children.Add(RecordedCallingSwitch);

            // Recorded video calling
            VideoCallingLayout = CreateRow("VideoCallingLayout", 10);
            VideoCallingDescriptionLabel = CreateCaption("Place or receive recorded video calls");
            VideoCallingDescriptionLabel.StyleId = "VideoCallingDescriptionLabel";
            VideoCallingLayout.Children.Add(CreateTextColumn(CreateTitle("Recorded Video Calling"), VideoCallingDescriptionLabel));
            AllowVideoCallsSwitch = CreateSwitch("AllowVideoCallsSwitch", LayoutOptions.Center);
            VideoCallingLayout.Children.Add(AllowVideoCallsSwitch);

            // Calling minutes
            CallingMinutesLayout = new StackLayout
            {
                StyleId = "CallingMinutesLayout",
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = lightGray,
                Padding = new Thickness(15, 10, 15, 10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false
            };
            CallingMinutesLabel = new Label
            {
                StyleId = "CallingMinutesLabel",
                Text = "Available Minutes:",
                FontSize = 12,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            CallingMinutesLayout.Children.Add(CallingMinutesLabel);

            var buttonColor = Color.FromHex("#0A6968");
            BuyMinutesActionButton = new Frame
            {
                StyleId = "BuyMinutesActionButton",
                BackgroundColor = buttonColor,
                BorderColor = buttonColor,
                HasShadow = false,
                CornerRadius = 7,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Padding = 0
            };
            var buyMinutesContent = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 8,
                Padding = new Thickness(10, 5, 10, 5)
            };
            var addMinutesTap = new TapGestureRecognizer();
            addMinutesTap.Tapped += AddMinutesButton_Tapped;
            buyMinutesContent.GestureRecognizers.Add(addMinutesTap);
            ConversationActionLabel = new Label
            {
                StyleId = "ConversationActionLabel",
                Text = "Add Minutes",
                FontSize = 12,
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            ConversationActionIcon = new Image
            {
                StyleId = "ConversationActionIcon",
                Source = "add_minutes_white.png",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 23,
                WidthRequest = 20
            };
            buyMinutesContent.Children.Add(ConversationActionLabel);
            buyMinutesContent.Children.Add(ConversationActionIcon);
            BuyMinutesActionButton.Content = buyMinutesContent;
            CallingMinutesLayout.Children.Add(BuyMinutesActionButton);

            // Email notifications
            EmailNotificationsLayout = CreateRow("EmailNotificationsLayout", 0);
            EmailNotificationsLayout.Children.Add(CreateTextColumn(
                CreateTitle("Email Notifications"),
                CreateCaption("Receive Emails for new messages and calendar events")));
            EmailNotificationsSwitch = CreateSwitch("EmailNotificationsSwitch", LayoutOptions.Center);
            EmailNotificationsLayout.Children.Add(EmailNotificationsSwitch);

            // In-app notifications
            ToastNotificationsLayout = CreateRow("ToastNotificationsLayout", 0);
            ToastNotificationsLayout.Children.Add(CreateTextColumn(
                CreateTitle("In-App Notifications"),
                CreateCaption("Notifications for new messages anywhere in the app.")));
            ToastNotificationsSwitch = CreateSwitch("ToastNotificationsSwitch", LayoutOptions.Center);
            ToastNotificationsLayout.Children.Add(ToastNotificationsSwitch);

            var settingsList = new StackLayout
            {
                Padding = 0,
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            settingsList.Children.Add(DoubleBillingAlertBar);
            settingsList.Children.Add(CreateSectionHeader(null, "General Information"));
            settingsList.Children.Add(NameLayout);
            settingsList.Children.Add(CreateSeparator());
            settingsList.Children.Add(EmailAddressLayout);
            settingsList.Children.Add(CreateSeparator());
            settingsList.Children.Add(PhoneNumberLayout);
            settingsList.Children.Add(CreateSeparator());
            settingsList.Children.Add(MFALayout);
            settingsList.Children.Add(CreateSeparator());
            settingsList.Children.Add(BiometricLayout);
            settingsList.Children.Add(SubscriptionSection);
            settingsList.Children.Add(SubscriptionLayout);
            settingsList.Children.Add(CreateSeparator());
            settingsList.Children.Add(CreateSectionHeader(null, "Features and Notifications"));
            settingsList.Children.Add(RecordedCallingLayout);
            settingsList.Children.Add(CreateSeparator());
            settingsList.Children.Add(VideoCallingLayout);
            settingsList.Children.Add(CallingMinutesLayout);
            settingsList.Children.Add(CreateSeparator());
            settingsList.Children.Add(EmailNotificationsLayout);
            settingsList.Children.Add(CreateSeparator());
            settingsList.Children.Add(ToastNotificationsLayout);
            settingsList.Children.Add(CreateSeparator());

            var scrollContent = new StackLayout
            {
                Padding = 0,
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            scrollContent.Children.Add(settingsList);

            AccountSettingsScrollView = new ScrollView
            {
                StyleId = "AccountSettingsScrollView",
                Padding = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Content = scrollContent
            };
            AbsoluteLayout.SetLayoutBounds(AccountSettingsScrollView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(AccountSettingsScrollView, AbsoluteLayoutFlags.All);

            // Error view
            ErrorStackLayout = new StackLayout
            {
                StyleId = "ErrorStackLayout",
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Padding = 0,
                IsVisible = false
            };
            AbsoluteLayout.SetLayoutBounds(ErrorStackLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(ErrorStackLayout, AbsoluteLayoutFlags.All);

            var errorGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var logoLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            logoLayout.Children.Add(new Image { Source = "transparent_logo.png" });
            errorGrid.Children.Add(logoLayout, 0, 0);

            var errorContent = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(20, 0, 20, 20)
            };
            var errorMessage = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            errorMessage.Children.Add(new Label
            {
                Text = "An error has occurred",
                TextColor = (Color)Application.Current.Resources["TPRed"],
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            });
            errorMessage.Children.Add(new Label
            {
                Text = "Please make sure you are connected to the internet and try again.",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.FromHex("#666666")
            });
            errorContent.Children.Add(errorMessage);
            RetryButton = new TPControls.BrandButton
            {
                StyleId = "RetryButton",
                Text = "Retry",
                CornerRadius = 0,
                VerticalOptions = LayoutOptions.End
            };
            RetryButton.Clicked += RetryButton_Clicked;
            errorContent.Children.Add(RetryButton);
            errorGrid.Children.Add(errorContent, 0, 0);
            ErrorStackLayout.Children.Add(errorGrid);

            // Loading overlay
            LoadingIndicator = new StackLayout
            {
                StyleId = "LoadingIndicator",
                Padding = 10,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White
            };
            AbsoluteLayout.SetLayoutBounds(LoadingIndicator, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(LoadingIndicator, AbsoluteLayoutFlags.All);
            LoadingIndicator.Children.Add(new ActivityIndicator
            {
                IsRunning = true,
                IsVisible = true,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Color = (Color)Application.Current.Resources["TPTeal"]
            });

            var overlay = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            overlay.Children.Add(AccountSettingsScrollView);
            overlay.Children.Add(ErrorStackLayout);
            overlay.Children.Add(LoadingIndicator);

            // Bottom navigation
            BottomBarNavigation = new Grid
            {
                StyleId = "BottomBarNavigation",
                BackgroundColor = lightGray,
                Padding = 0,
                HeightRequest = 60,
                MinimumHeightRequest = 60,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            BottomBarNavigation.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            BottomBarNavigation.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });

            AccountSettings = new StackLayout
            {
                StyleId = "AccountSettings",
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = 10
            };
            AccountSettings.Children.Add(new Image
            {
                Source = "user_cog_solid_teal.png",
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 32,
                HeightRequest = 25
            });
            AccountSettings.Children.Add(new Label
            {
                Text = "Account Settings",
                TextColor = Color.FromHex("#096767"),
                FontSize = 10,
                HorizontalOptions = LayoutOptions.Center
            });
            BottomBarNavigation.Children.Add(AccountSettings, 0, 0);

            Calls = new StackLayout
            {
                StyleId = "Calls",
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = 10
            };
            var passwordTap = new TapGestureRecognizer();
            passwordTap.Tapped += PasswordNavigationButton_Tapped;
            Calls.GestureRecognizers.Add(passwordTap);
            Calls.Children.Add(new Image
            {
                Source = "key_solid_lg_gray.png",
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 25,
                HeightRequest = 25
            });
            BottomBarNavigation.Children.Add(Calls, 1, 0);

            var root = new StackLayout
            {
                Padding = 0,
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            root.Children.Add(overlay);
            root.Children.Add(BottomBarNavigation);

            Content = root;
        }
    }
}
