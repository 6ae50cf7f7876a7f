/*
 * Builds the call details page in code: a header, a body whose overlaid views hold the summary,
 * upgrade prompt, transcript and play button, plus error, loading and disconnected views, then a
 * calling-tab footer. Controls are kept in fields and wired to the page's handlers.
 */
using System;
using System.Timers;

using Acr.UserDialogs;
using JaltaRix.ViewModels.Communication.PhoneCalling;

using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Labels;
using JaltaRix.Rebrand.Xaml.TemplateSelectors;
using JaltaRix.Resx;
using JaltaRix.XamarinCore.Controls.Custom;


using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CollectionView = Xamarin.Forms.CollectionView;
using Label = Xamarin.Forms.Label;
using SearchBar = JaltaRix.Rebrand.Xaml.Components.SearchBar;

namespace JaltaRix.Rebrand.Pages.Communication.Calling.PhoneCalling
{
    public partial class IOSCallDetailsPage : BaseSubPage<PhoneCallDetailsPageViewModel>
    {
        public IOSCallDetailsPage()
        {
            InitializeComponent();
        }

        #region Private Methods

        /// <summary>
        /// Reads the three transcript templates from application resources, so those keys must
        /// exist before the page is built. The play button starts disabled, and the upgrade,
        /// processing, error, loading and disconnected views start hidden.
        /// </summary>
        void InitializeComponent()
        {
            var grayIconColor = Color.FromRgb(147, 148, 159);

            TranscriptSegmentTemplateSelector = new JaltaRix.Rebrand.Xaml.TemplateSelectors.TranscriptTemplateSelector
            {
                LeftSegment = (DataTemplate)Application.Current.Resources["LeftTranscriptSegment"],
                RightSegment = (DataTemplate)Application.Current.Resources["RightTranscriptSegment"],
                SystemSegment = (DataTemplate)Application.Current.Resources["SystemSegment"]
            };
            Resources.Add("TranscriptSegmentTemplateSelector", TranscriptSegmentTemplateSelector);

            var pageLayout = new BaseStackLayout();

            // Header
            PageHeader = new NavigationHeader();
            PageHeader.SetValue(NavigationHeader.TitleProperty, AppResources.AccountableCallingDetailsHeader);
            PageHeader.SetValue(NavigationHeader.BackButtonIsVisibleProperty, true);
            PageHeader.BackButtonEvent += NavHeader_BackButtonEvent;
            PageHeader.SetValue(NavigationHeader.InfoIconIsVisibleProperty, false);
            PageHeader.SetValue(NavigationHeader.ActionIconsVisibleProperty, true);
            PageHeader.SetValue(NavigationHeader.ActionItem2ResourceIdProperty, "ellipsis-purple.svg");
            PageHeader.ActionIcon2Event += NavHeader_OptionsSelected;
            pageLayout.Children.Add(PageHeader);

            // Body
            PageBody = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = (Color)Application.Current.Resources["DefaultPageBackgroundColor"]
            };

            BackgroundPlayer = new CustomMediaElement();
            BackgroundPlayer.IsVisible = false;
            BackgroundPlayer.SetValue(CustomMediaElement.AutoPlayProperty, false);
            BackgroundPlayer.SetValue(CustomMediaElement.IsLoopingProperty, false);
            BackgroundPlayer.SetValue(CustomMediaElement.VolumeProperty, 1d);
            BackgroundPlayer.SetValue(CustomMediaElement.ShowsPlaybackControlsProperty, false);
            BackgroundPlayer.MediaEnded += BackgroundPlayer_MediaEnded;
            BackgroundPlayer.MediaOpened += BackgroundPlayer_MediaOpened;
            BackgroundPlayer.MediaFailed += BackgroundPlayer_MediaFailed;
            BackgroundPlayer.PropertyChanged += BackgroundPlayer_PropertyChanged;
            AbsoluteLayout.SetLayoutBounds(BackgroundPlayer, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(BackgroundPlayer, AbsoluteLayoutFlags.All);
            BackgroundPlayer.Background = Brush.Transparent;
            BackgroundPlayer.BackgroundColor = Color.Transparent;
            BackgroundPlayer.SetValue(CustomMediaElement.SpeedProperty, 0d);
            PageBody.Children.Add(BackgroundPlayer);

            FeatureView = new BaseStackLayout { IsVisible = true };
            AbsoluteLayout.SetLayoutBounds(FeatureView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(FeatureView, AbsoluteLayoutFlags.All);

            // Call summary
            var summaryLayout = new StackLayout
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0, 34, 0, 16),
                Spacing = 16
            };

            var phoneIcon = new SVGIcon
            {
                MinimumWidthRequest = 40,
                MinimumHeightRequest = 40,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0)
            };
            phoneIcon.SetValue(SVGIcon.ResourceIdProperty, "accountable-calling-phone-gradient.svg");
            summaryLayout.Children.Add(phoneIcon);

            var titleLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Spacing = 10
            };

            CallDetailTitle = new TPPageTitle
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center,
                FontSize = 20,
                TextColor = (Color)Application.Current.Resources["CallingDetailsTitleTextColor"],
                Margin = new Thickness(0)
            };
            titleLayout.Children.Add(CallDetailTitle);

            CallFailedText = new DetailText
            {
                FontSize = 14,
                Margin = new Thickness(8, 8, 8, 12),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                IsVisible = false,
                Text = AppResources.AccountableCallingDetailsCallFailedText
            };
            titleLayout.Children.Add(CallFailedText);

            MessageThreadView = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                IsVisible = false,
                Spacing = 8,
                Orientation = StackOrientation.Horizontal
            };
            var viewMessagesTap = new TapGestureRecognizer();
            viewMessagesTap.Tapped += ViewMessages_Tapped;
            MessageThreadView.GestureRecognizers.Add(viewMessagesTap);

            var messagesIcon = new SVGIcon
            {
                WidthRequest = 20,
                HeightRequest = 20
            };
            messagesIcon.SetValue(SVGIcon.ResourceIdProperty, "new-icon-messages-selected.svg");
            MessageThreadView.Children.Add(messagesIcon);

            CallDetailMessageThreadSubject = new DetailText
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                FontSize = 16,
                Margin = new Thickness(0),
                Text = AppResources.CallDetailsViewMessage
            };
            MessageThreadView.Children.Add(CallDetailMessageThreadSubject);

            titleLayout.Children.Add(MessageThreadView);
            summaryLayout.Children.Add(titleLayout);

            CallDetailDateTime = new DetailText
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 16,
                Margin = new Thickness(0),
                TextColor = (Color)Application.Current.Resources["NeutralsDarkGray"]
            };
            summaryLayout.Children.Add(CallDetailDateTime);

            FeatureView.Children.Add(summaryLayout);

            // Upgrade
            UpgradeView = new BaseStackLayout { IsVisible = false };

            CallDetailDuration = new DetailText
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 16,
                Margin = new Thickness(0, 16),
                TextColor = (Color)Application.Current.Resources["NeutralsDarkGray"]
            };
            UpgradeView.Children.Add(CallDetailDuration);

            UpgradeText = new DetailText
            {
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 14,
                Margin = new Thickness(0, 16, 0, 12),
                Text = AppResources.AccountableCallingDetailsUpgradeText
            };
            UpgradeView.Children.Add(UpgradeText);

            btnUpgradePlan = new PrimaryButton
            {
                Text = "Upgrade plan",
                HorizontalOptions = LayoutOptions.Center
            };
            btnUpgradePlan.Clicked += btnUpgradePlan_Clicked;
            UpgradeView.Children.Add(btnUpgradePlan);

            FeatureView.Children.Add(UpgradeView);

            // Transcript
            TranscriptView = new BaseStackLayout { Spacing = 10 };

            TranscriptView.Children.Add(new Separator { Margin = new Thickness(0) });

            var transcriptHeaderLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(0),
                Margin = new Thickness(16, 0)
            };

            var transcriptTitleLayout = new StackLayout
            {
                Spacing = 2,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(16, 0)
            };

            var transcriptTitle = new TPPageHeader
            {
                Text = AppResources.CallDetailsTranscript,
                FontSize = 16,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                FontFamily = "RobotoMedium",
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.NoWrap
            };
            transcriptTitleLayout.Children.Add(transcriptTitle);

            CallDetailTranscriptDuration = new DetailText
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 14,
                Margin = new Thickness(0),
                TextColor = (Color)Application.Current.Resources["NeutralsDarkGray"]
            };
            transcriptTitleLayout.Children.Add(CallDetailTranscriptDuration);

            transcriptHeaderLayout.Children.Add(transcriptTitleLayout);

            TranscriptSearchBar = new SearchBar();
            TranscriptSearchBar.SetValue(SearchBar.PlaceholderTextProperty, "Search");
            TranscriptSearchBar.OnSearchComplete += TranscriptsSearchBar_OnSearchComplete;
            TranscriptSearchBar.OnSearchClear += TranscriptsSearchBar_OnSearchClear;
            TranscriptSearchBar.MinimumHeightRequest = 40;
            TranscriptSearchBar.Margin = new Thickness(0);
            TranscriptSearchBar.HorizontalOptions = LayoutOptions.FillAndExpand;
            TranscriptSearchBar.VerticalOptions = LayoutOptions.Start;
            TranscriptSearchBar.IsVisible = false;
            transcriptHeaderLayout.Children.Add(TranscriptSearchBar);

            TranscriptView.Children.Add(transcriptHeaderLayout);

            var transcriptContentLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };

            TranscriptCollectionView = new CollectionView
            {
                SelectionMode = SelectionMode.Single,
                ItemTemplate = TranscriptSegmentTemplateSelector
            };
            TranscriptCollectionView.SelectionChanged += TranscriptCollectionView_SelectionChanged;
            AbsoluteLayout.SetLayoutFlags(TranscriptCollectionView, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(TranscriptCollectionView, new Rectangle(0, 0, 1, 1));
            transcriptContentLayout.Children.Add(TranscriptCollectionView);

            ProcessingLayout = new StackLayout
            {
                IsVisible = false,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Spacing = 32,
                Margin = new Thickness(0)
            };

            var processingIconGrid = new Grid
            {
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0)
            };
            processingIconGrid.Children.Add(new CircleBgTemplate { Margin = new Thickness(0) });
            var processingIcon = new MainPageIcon
            {
                WidthRequest = 111,
                HeightRequest = 111
            };
            processingIcon.SetValue(SVGIcon.ResourceIdProperty, "sync-gray.svg");
            processingIcon.SetValue(SVGIcon.BrushColorProperty, grayIconColor);
            processingIconGrid.Children.Add(processingIcon);
            ProcessingLayout.Children.Add(processingIconGrid);

            ProcessingLabel = new BCLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(16, 0),
                Text = AppResources.AccountableCallingDetailsTranscriptProcessingText,
                FontSize = 18,
                FontFamily = "RobotoMedium"
            };
            ProcessingLayout.Children.Add(ProcessingLabel);

            transcriptContentLayout.Children.Add(ProcessingLayout);

            ProcessingErrorLayout = new StackLayout
            {
                IsVisible = false,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Spacing = 32,
                Margin = new Thickness(0)
            };

            var errorIconGrid = new Grid
            {
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0)
            };
            errorIconGrid.Children.Add(new CircleBgTemplate { Margin = new Thickness(0) });
            var errorIcon = new MainPageIcon
            {
                WidthRequest = 112,
                HeightRequest = 112
            };
            errorIcon.SetValue(SVGIcon.ResourceIdProperty, "bc-icons-fa-error.svg");
            errorIcon.SetValue(SVGIcon.BrushColorProperty, grayIconColor);
            errorIconGrid.Children.Add(errorIcon);
            ProcessingErrorLayout.Children.Add(errorIconGrid);

            ProcessingErrorLabel = new BCLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(16, 0),
                Text = AppResources.AccountableCallingDetailsTranscriptProcessingErrorText,
                FontSize = 18,
                FontFamily = "RobotoMedium"
            };
            ProcessingErrorLayout.Children.Add(ProcessingErrorLabel);

            transcriptContentLayout.Children.Add(ProcessingErrorLayout);

            TranscriptView.Children.Add(transcriptContentLayout);
            FeatureView.Children.Add(TranscriptView);

            // Actions
            ActionButtonArea = new BaseStackLayout
            {
                VerticalOptions = LayoutOptions.End,
                BackgroundColor = (Color)Application.Current.Resources["DefaultPageBackgroundColor"]
            };

            ActionButtonArea.Children.Add(new Separator
            {
                Margin = new Thickness(0),
                HeightRequest = 1
            });

            btnPlay = new PrimaryButton
            {
                Text = AppResources.CallDetailsPlayRecording,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 172,
                HeightRequest = 40,
                Padding = new Thickness(20, 10),
                Margin = new Thickness(0, 15)
            };
            btnPlay.Clicked += PlayRecordingButton_Clicked;
            btnPlay.SetValue(PrimaryButton.IsEnabledProperty, false);
            ActionButtonArea.Children.Add(btnPlay);

            FeatureView.Children.Add(ActionButtonArea);
            PageBody.Children.Add(FeatureView);

            ErrorView = new ErrorView { IsVisible = false };
            PageBody.Children.Add(ErrorView);

            LoadingView = new LoadingView { IsVisible = false };
            PageBody.Children.Add(LoadingView);

            DisconnectedView = new BaseStackLayout { IsVisible = false };
            AbsoluteLayout.SetLayoutBounds(DisconnectedView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(DisconnectedView, AbsoluteLayoutFlags.All);
            var disconnectedContent = new JaltaRix.Rebrand.Xaml.Components.DisconnectedView();
            disconnectedContent.RefreshEvent += DisconnectedView_RefreshEvent;
            DisconnectedView.Children.Add(disconnectedContent);
            PageBody.Children.Add(DisconnectedView);

            pageLayout.Children.Add(PageBody);

            // Footer
            PageFooter = new NavigationFooter { VerticalOptions = LayoutOptions.End };
            PageFooter.SelectedTab = NavigationFooterTabEnum.Calling;
            pageLayout.Children.Add(PageFooter);

            Content = pageLayout;
        }

        #endregion
    }
}
