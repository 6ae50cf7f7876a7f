/*
 * Builds the calling page's view tree in code: a header, an absolute-layout body stacking the call
 * and waiting-room sections under hidden disconnected, error and loading overlays, and a footer,
 * with visibility and text bound to view-model properties.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Separators;
using JaltaRix.Resx;

namespace JaltaRix.Rebrand.Pages
{
    public partial class StartCallPage : BaseSubPage<StartCallPageViewModel>
    {
        private void InitializeComponent()
        {
            PageLayout = new PageStackLayout();

            PageHeader = new NavigationHeader();
            PageHeader.SetValue(NavigationHeader.InfoIconIsVisibleProperty, false);
            PageHeader.SetValue(NavigationHeader.ActionIconsVisibleProperty, false);
            PageHeader.SetValue(NavigationHeader.BackButtonIsVisibleProperty, true);
            PageHeader.BackButtonEvent += PageHeader_BackButtonEvent;
            PageLayout.Children.Add(PageHeader);

            PageBody = new BodyAbsoluteLayout
            {
                BackgroundColor = GetStaticResource<Color>("DefaultPageBackgroundColor")
            };

            FeatureView = new BaseStackLayout { IsVisible = false };
            AbsoluteLayout.SetLayoutBounds(FeatureView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(FeatureView, AbsoluteLayoutFlags.All);

            MainLayout = new BaseStackLayout();

            // Create call layout
            CreateCallLayout = new BaseStackLayout
            {
                Padding = new Thickness(0, 32, 0, 0),
                Spacing = 16
            };

            CallTypeIcon = new SVGIcon
            {
                HeightRequest = 52,
                WidthRequest = 40
            };
            CallTypeIcon.SetValue(SVGIcon.ResourceIdProperty, "accountable-calling-phone-gradient.svg");
            CreateCallLayout.Children.Add(CallTypeIcon);

            var descriptionLayout = new ListStackLayout();

            DescriptionLineOne = new BCLabel
            {
                FontSize = 20,
                FontFamily = "RobotoMedium",
                TextColor = GetStaticResource<Color>("NeutralsCharcoal"),
                HorizontalOptions = LayoutOptions.Center
            };
            descriptionLayout.Children.Add(DescriptionLineOne);

            DescriptionLineTwo = new BCLabel
            {
                FontSize = 20,
                FontFamily = "RobotoMedium",
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = GetStaticResource<Color>("NeutralsCharcoal"),
                HorizontalOptions = LayoutOptions.Center
            };
            DescriptionLineTwo.SetBinding(Label.TextProperty, "CoparentName");
            descriptionLayout.Children.Add(DescriptionLineTwo);

            CreateCallLayout.Children.Add(descriptionLayout);

            var minutesLayout = new ListStackLayout { Spacing = 6 };

            AvailableMinutesLayout = new ListStackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 5,
                Margin = new Thickness(0)
            };
            AvailableMinutesLayout.Children.Add(new BCLabel
            {
                Text = "Available Minutes:",
                FontSize = 16,
                TextColor = GetStaticResource<Color>("NeutralsDarkGray"),
                HorizontalOptions = LayoutOptions.Center
            });
            var minutesDescriptionLabel = new BCLabel
            {
                FontSize = 16,
                FontFamily = "RobotoMedium",
                TextColor = GetStaticResource<Color>("NeutralsDarkGray"),
                HorizontalOptions = LayoutOptions.Center
            };
            minutesDescriptionLabel.SetBinding(Label.TextProperty, "DisplayMinutesDescription");
            AvailableMinutesLayout.Children.Add(minutesDescriptionLabel);
            minutesLayout.Children.Add(AvailableMinutesLayout);

            NoMinutesLayout = new ListStackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 5
            };
            NoMinutesLayout.SetBinding(VisualElement.IsVisibleProperty, "ShowNoMinutesWarning");
            var noMinutesIcon = new SVGIcon
            {
                WidthRequest = 20,
                HeightRequest = 20,
                MinimumWidthRequest = 20,
                MinimumHeightRequest = 20
            };
            noMinutesIcon.SetValue(SVGIcon.ResourceIdProperty, "bc-icons-fa-error.svg");
            noMinutesIcon.BrushColor = GetStaticResource<Color>("SecondaryRed");
            NoMinutesLayout.Children.Add(noMinutesIcon);
            NoMinutesLayout.Children.Add(new BCLabel
            {
                Text = "You have 0 Available Minutes",
                FontSize = 16,
                TextColor = GetStaticResource<Color>("SecondaryRed"),
                HorizontalOptions = LayoutOptions.Center
            });
            minutesLayout.Children.Add(NoMinutesLayout);

            AddMinutesLayout = new ListStackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 8,
                Margin = new Thickness(0),
                IsVisible = false
            };
            var addMinutesTap = new TapGestureRecognizer();
            addMinutesTap.Tapped += AddMinutes_TappedAsync;
            AddMinutesLayout.GestureRecognizers.Add(addMinutesTap);
            AddMinutesLayout.Children.Add(new BCLabel
            {
                Text = "+",
                FontSize = 16,
                TextColor = GetStaticResource<Color>("PrimaryPurple"),
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Center
            });
            AddMinutesLayout.Children.Add(new BCLabel
            {
                Text = AppResources.CallingAddMinutes,
                FontSize = 16,
                TextColor = GetStaticResource<Color>("PrimaryPurple"),
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Center
            });
            minutesLayout.Children.Add(AddMinutesLayout);

            CreateCallLayout.Children.Add(minutesLayout);

            RecordedReminderLayout = new Frame
            {
                HasShadow = false,
                BackgroundColor = GetStaticResource<Color>("NeutralsMessageBG"),
                Padding = new Thickness(18, 0),
                HorizontalOptions = LayoutOptions.Center,
                CornerRadius = 17f,
                MinimumHeightRequest = 34,
                HeightRequest = 34,
                Margin = new Thickness(0)
            };
            var recordedLayout = new ListStackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Fill,
                Spacing = 12,
                HeightRequest = 34
            };
            var recordedIcon = new SVGIcon
            {
                WidthRequest = 13,
                HeightRequest = 13,
                MinimumWidthRequest = 13,
                MinimumHeightRequest = 13,
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.Center
            };
            recordedIcon.SetValue(SVGIcon.ResourceIdProperty, "bc-icons-fa-error.svg");
            recordedIcon.BrushColor = GetStaticResource<Color>("NeutralsDarkGray");
            recordedIcon.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0));
            recordedLayout.Children.Add(recordedIcon);
            recordedLayout.Children.Add(new BCLabel
            {
                Text = "All Accountable Calls are recorded.",
                FontSize = 13,
                Margin = new Thickness(0),
                TextColor = GetStaticResource<Color>("NeutralsCharcoal"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            });
            RecordedReminderLayout.Content = recordedLayout;
            CreateCallLayout.Children.Add(RecordedReminderLayout);

            HelpLabel = new BCLabel
            {
                FontSize = 14,
                TextColor = GetStaticResource<Color>("NeutralsGray"),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0)
            };
            CreateCallLayout.Children.Add(HelpLabel);

            var bottomLayout = new ListStackLayout
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                Padding = new Thickness(0, 0, 0, 20),
                Spacing = 20
            };

            CoparentDisabledWarning = new WarningFrame { Margin = new Thickness(16, 0, 16, 0) };
            CoparentDisabledWarning.SetBinding(VisualElement.IsVisibleProperty, "ShowCoparentDisabledWarning");
            bottomLayout.Children.Add(CoparentDisabledWarning);

            UserDisabledWarning = new WarningFrame { Margin = new Thickness(16, 0, 16, 0) };
            UserDisabledWarning.SetBinding(VisualElement.IsVisibleProperty, "ShowUserDisabledWarning");
            bottomLayout.Children.Add(UserDisabledWarning);

            CallingSettingsShortcutLayout = new ListStackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 8
            };
            CallingSettingsShortcutLayout.SetBinding(VisualElement.IsVisibleProperty, "ShowUserDisabledWarning");
            var settingsTap = new TapGestureRecognizer();
            settingsTap.Tapped += TapGestureRecognizer_Tapped;
            CallingSettingsShortcutLayout.GestureRecognizers.Add(settingsTap);
            var settingsIcon = new SVGIcon
            {
                WidthRequest = 12,
                HeightRequest = 12
            };
            settingsIcon.SetValue(SVGIcon.ResourceIdProperty, "settings-purple.svg");
            CallingSettingsShortcutLayout.Children.Add(settingsIcon);
            CallingSettingsShortcutLayout.Children.Add(new BCLabel
            {
                Text = "Accountable Calling Settings",
                FontSize = 16,
                TextColor = GetStaticResource<Color>("PrimaryPurple"),
                HorizontalOptions = LayoutOptions.Center
            });
            bottomLayout.Children.Add(CallingSettingsShortcutLayout);

            bottomLayout.Children.Add(new ListViewSeparator());

            StartCallButton = new PrimaryButton
            {
                Text = "Start phone call",
                HorizontalOptions = LayoutOptions.Center
            };
            StartCallButton.SetBinding(PrimaryButton.IsEnabledProperty, "CanPlaceCall");
            StartCallButton.Clicked += StartCallButton_Clicked;
            bottomLayout.Children.Add(StartCallButton);

            CreateCallLayout.Children.Add(bottomLayout);
            MainLayout.Children.Add(CreateCallLayout);

            // Waiting room layout
            WaitingRoomLayout = new BaseStackLayout
            {
                IsVisible = false,
                Padding = new Thickness(0, 32, 0, 0),
                Spacing = 32
            };

            var callAnimationLayout = new ListStackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 12,
                Orientation = StackOrientation.Horizontal
            };

            var callerIcon = new SVGIcon
            {
                HeightRequest = 52,
                WidthRequest = 40,
                MinimumWidthRequest = 40,
                VerticalOptions = LayoutOptions.Center
            };
            callerIcon.SetValue(SVGIcon.ResourceIdProperty, "accountable-calling-phone-gradient.svg");
            callAnimationLayout.Children.Add(callerIcon);

            var circlesLayout = new ListStackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                Spacing = 4,
                Orientation = StackOrientation.Horizontal
            };

            CircleOne = new Xamarin.Forms.Shapes.Ellipse
            {
                HeightRequest = 13,
                WidthRequest = 13,
                Fill = GetStaticResource<Color>("PrimaryMediumGreen"),
                Margin = new Thickness(0)
            };
            circlesLayout.Children.Add(CircleOne);

            CircleTwo = new Xamarin.Forms.Shapes.Ellipse
            {
                HeightRequest = 13,
                WidthRequest = 13,
                Fill = GetStaticResource<Brush>("PrimaryLightGreen"),
                Margin = new Thickness(0)
            };
            circlesLayout.Children.Add(CircleTwo);

            CircleThree = new Xamarin.Forms.Shapes.Ellipse
            {
                HeightRequest = 13,
                WidthRequest = 13,
                Fill = GetStaticResource<Color>("PrimaryMediumGreen"),
                Margin = new Thickness(0)
            };
            circlesLayout.Children.Add(CircleThree);

            callAnimationLayout.Children.Add(circlesLayout);

            var receiverIcon = new SVGIcon
            {
                HeightRequest = 52,
                WidthRequest = 40,
                MinimumWidthRequest = 40,
                Rotation = 235,
                VerticalOptions = LayoutOptions.Center
            };
            receiverIcon.SetValue(SVGIcon.ResourceIdProperty, "accountable-calling-phone-gradient.svg");
            callAnimationLayout.Children.Add(receiverIcon);

            WaitingRoomLayout.Children.Add(callAnimationLayout);

            var waitingRoomTextLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };

            WaitingRoomDescriptionLineOne = new BCLabel
            {
                Text = "You will receive a call from the following number:",
                FontSize = 16,
                TextColor = GetStaticResource<Color>("NeutralsCharcoal"),
                HorizontalOptions = LayoutOptions.Center
            };
            waitingRoomTextLayout.Children.Add(WaitingRoomDescriptionLineOne);

            WaitingRoomNumberLabel = new BCLabel
            {
                FontSize = 20,
                FontFamily = "RobotoMedium",
                TextColor = GetStaticResource<Color>("NeutralsCharcoal"),
                HorizontalOptions = LayoutOptions.Center
            };
            waitingRoomTextLayout.Children.Add(WaitingRoomNumberLabel);

            WaitingRoomLayout.Children.Add(waitingRoomTextLayout);
            MainLayout.Children.Add(WaitingRoomLayout);

            FeatureView.Children.Add(MainLayout);
            PageBody.Children.Add(FeatureView);

            DisconnectedView = new DisconnectedView { IsVisible = false };
            AbsoluteLayout.SetLayoutBounds(DisconnectedView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(DisconnectedView, AbsoluteLayoutFlags.All);
            PageBody.Children.Add(DisconnectedView);

            ErrorView = new ErrorView { IsVisible = false };
            PageBody.Children.Add(ErrorView);

            LoadingView = new LoadingView { IsVisible = false };
            PageBody.Children.Add(LoadingView);

            PageLayout.Children.Add(PageBody);

            PageFooter = new NavigationFooter { SelectedTab = NavigationFooterTabEnum.Calling };
            PageLayout.Children.Add(PageFooter);

            Content = PageLayout;
        }

        /// <summary>
        /// Page resources are checked first, then application resources; the cast throws when the
        /// stored value isn't a T.
        /// </summary>
        private T GetStaticResource<T>(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return (T)value;

            return (T)Application.Current.Resources[key];
        }
    }
}
