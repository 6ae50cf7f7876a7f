/*
 * Builds the Android call-details screen entirely in code and wires its media, tap, search and
 * selection events to handlers of this class. InitializeComponent fills the fields below and
 * stacks three full-size children in one AbsoluteLayout: the media player with hidden controls, a
 * loading spinner, and the white details column. The details column is added last, so it draws
 * over the other two. The constructor then adjusts visibility, and it can only do so once
 * InitializeComponent has created those views.
 */
using System;
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.ViewModels.Communication.PhoneCalling;
using JaltaRix.TPControls;

namespace JaltaRix.Pages.Communication.Calling.PhoneCalling
{   
    public partial class AndroidPhoneCallDetailsPage : ViewModelContentPage<PhoneCallDetailsPageViewModel>
    {
        public static readonly BindableProperty BackgroundPlayerProperty = BindableProperty.Create(
            "BackgroundPlayer", typeof(Xamarin.CommunityToolkit.UI.Views.MediaElement), typeof(AndroidPhoneCallDetailsPage), null);

        public static readonly BindableProperty TranscriptErrorViewProperty = BindableProperty.Create(
            "TranscriptErrorView", typeof(StackLayout), typeof(AndroidPhoneCallDetailsPage), null);

        public static readonly BindableProperty SearchEntryProperty = BindableProperty.Create(
            "SearchEntry", typeof(Entry), typeof(AndroidPhoneCallDetailsPage), null);

        private static readonly Color DarkTeal = Color.FromRgb(9, 103, 103);
        private static readonly Color ActionTeal = Color.FromRgb(10, 105, 104);
        private static readonly Color SeparatorGray = Color.FromRgb(226, 226, 226);
        private static readonly Color BarBackground = Color.FromRgb(241, 242, 244);
        private static readonly Color SearchBorder = Color.FromRgb(142, 142, 147);

        private TranscriptTemplateSelector TranscriptSegmentTemplateSelector;
        private Xamarin.CommunityToolkit.UI.Views.MediaElement BackgroundPlayer;
        private StackLayout LoadingIndicator;
        private StackLayout CallDetailsView;
        private StackLayout CallDirectionLayout;
        private Image CallDirectionIcon;
        private Label DisplayName;
        private StackLayout CallThreadLayout;
        private Label ThreadSubjectLabel;
        private StackLayout CallInformationLayout;
        private Label CallDateLabel;
        private Label CallTimeLabel;
        private Label CallDirectionLabel;
        private StackLayout RecordingInformationLayout;
        private Label RecordingLengthLabel;
        private Image RestartRecordingButton;
        private FFImageLoading.Forms.CachedImage PlayStatusImage;
        private Image RecordingButton;
        private StackLayout TranscriptErrorView;
        private Label TranscriptErrorTitle;
        private Label TranscriptErrorSubtitle;
        private StackLayout TranscriptSearchBar;
        private TPEntry SearchEntry;
        private Image ClearSearch;
        private CollectionView TranscriptCollectionView;
        private StackLayout TranscriptLoadingIndicator;
        private StackLayout ActionButtonArea;
        private Frame ConversationActionButton;
        private Image ConversationActionIcon;
        private Label ConversationActionLabel;

        public AndroidPhoneCallDetailsPage()
		{
            Title = "Call Details";
            // Every view field is null until this call returns, so the visibility lines below must
            // stay after it.
            InitializeComponent();

            ActionButtonArea.IsVisible = false;
            TranscriptErrorView.IsVisible = false;
            // Text is still unset right after construction, so IsNullOrEmpty is true and the
            // search bar starts hidden.
            TranscriptSearchBar.IsVisible = !String.IsNullOrEmpty(SearchEntry.Text);

            TranscriptCollectionView.ItemTemplate = TranscriptSegmentTemplateSelector;
        }

        private static T GetStaticResource<T>(string key)
        {
            // A missing key makes the resource lookup throw, and a value of another type makes the
            // cast throw, so each key used must exist in the app resources.
            return (T)Application.Current.Resources[key];
        }

        private static BoxView CreateSeparator()
        {
            // Returns a new instance on each call, because a view can belong to only one parent.
            return new BoxView
            {
                HeightRequest = 1,
                Color = SeparatorGray,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
        }

        /// <summary>
        /// Adding the template selector to Resources with a fixed key means a second call would hit
        /// a duplicate key, so this should run once per page.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Call Details";

            TranscriptSegmentTemplateSelector = new TranscriptTemplateSelector
            {
                LeftSegment = GetStaticResource<DataTemplate>("CallingLeftTranscriptSegment"),
                RightSegment = GetStaticResource<DataTemplate>("CallingRightTranscriptSegment")
            };
            Resources.Add("TranscriptSegmentTemplateSelector", TranscriptSegmentTemplateSelector);

            var rootLayout = new AbsoluteLayout
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // Media player used for the call recording
            BackgroundPlayer = new Xamarin.CommunityToolkit.UI.Views.MediaElement
            {
                IsVisible = true,
                AutoPlay = false,
                IsLooping = false,
                Volume = 1,
                ShowsPlaybackControls = false,
                Background = new SolidColorBrush(Color.Transparent),
                BackgroundColor = Color.Transparent,
                Speed = 0
            };
            BackgroundPlayer.MediaEnded += BackgroundPlayer_MediaEnded;
            BackgroundPlayer.MediaOpened += BackgroundPlayer_MediaOpened;
            BackgroundPlayer.MediaFailed += BackgroundPlayer_MediaFailed;
            BackgroundPlayer.PropertyChanged += BackgroundPlayer_PropertyChanged;
            AbsoluteLayout.SetLayoutBounds(BackgroundPlayer, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(BackgroundPlayer, AbsoluteLayoutFlags.All);
            rootLayout.Children.Add(BackgroundPlayer);

            LoadingIndicator = new StackLayout
            {
                Padding = new Thickness(10),
                IsVisible = true
            };
            AbsoluteLayout.SetLayoutBounds(LoadingIndicator, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(LoadingIndicator, AbsoluteLayoutFlags.All);
            LoadingIndicator.Children.Add(new ActivityIndicator
            {
                IsRunning = true,
                IsVisible = true,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });
            rootLayout.Children.Add(LoadingIndicator);

            CallDetailsView = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 0,
                BackgroundColor = Color.White
            };
            AbsoluteLayout.SetLayoutBounds(CallDetailsView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(CallDetailsView, AbsoluteLayoutFlags.All);

            // Caller
            CallDirectionLayout = new StackLayout
            {
                Padding = new Thickness(0, 10, 0, 5),
                Spacing = 8,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            CallDirectionIcon = new Image
            {
                HeightRequest = 20,
                WidthRequest = 20,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            CallDirectionLayout.Children.Add(CallDirectionIcon);
            DisplayName = new Label
            {
                FontSize = 16,
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            CallDirectionLayout.Children.Add(DisplayName);
            CallDetailsView.Children.Add(CallDirectionLayout);

            // Thread
            CallThreadLayout = new StackLayout
            {
                IsVisible = false,
                Padding = new Thickness(0, 0, 0, 7),
                Spacing = 5,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center
            };
            CallThreadLayout.Children.Add(new Image
            {
                Source = "comments_solid_dark_teal.png",
                HeightRequest = 12,
                WidthRequest = 15,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });
            ThreadSubjectLabel = new Label
            {
                TextColor = DarkTeal,
                FontSize = 11
            };
            CallThreadLayout.Children.Add(ThreadSubjectLabel);
            CallDetailsView.Children.Add(CallThreadLayout);

            CallDetailsView.Children.Add(CreateSeparator());

            // Date, time and direction
            CallInformationLayout = new StackLayout
            {
                Padding = new Thickness(20, 10, 20, 10),
                Spacing = 6,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            CallDateLabel = new Label
            {
                FontSize = 14,
                TextColor = Color.Black
            };
            CallInformationLayout.Children.Add(CallDateLabel);
            var callTimeRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0),
                Spacing = 0
            };
            CallTimeLabel = new Label
            {
                FontSize = 11,
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            callTimeRow.Children.Add(CallTimeLabel);
            CallDirectionLabel = new Label
            {
                FontSize = 11,
                TextColor = Color.Black,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            callTimeRow.Children.Add(CallDirectionLabel);
            CallInformationLayout.Children.Add(callTimeRow);
            CallDetailsView.Children.Add(CallInformationLayout);

            CallDetailsView.Children.Add(CreateSeparator());

            // Recording
            RecordingInformationLayout = new StackLayout
            {
                Padding = new Thickness(20, 10, 20, 10),
                Spacing = 15,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                IsVisible = false
            };
            var recordingTextLayout = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 5,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            recordingTextLayout.Children.Add(new Label
            {
                Text = "Recording",
                FontSize = 16,
                TextColor = DarkTeal,
                HorizontalOptions = LayoutOptions.Start
            });
            RecordingLengthLabel = new Label
            {
                FontSize = 11,
                TextColor = GetStaticResource<Color>("TPBlack"),
                HorizontalOptions = LayoutOptions.Start
            };
            recordingTextLayout.Children.Add(RecordingLengthLabel);
            RecordingInformationLayout.Children.Add(recordingTextLayout);

            RestartRecordingButton = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Source = "step_backward_button.png",
                HeightRequest = 28,
                WidthRequest = 28
            };
            var restartTap = new TapGestureRecognizer();
            restartTap.Tapped += RestartRecordingButton_Clicked;
            RestartRecordingButton.GestureRecognizers.Add(restartTap);
            RecordingInformationLayout.Children.Add(RestartRecordingButton);

            var playLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(0),
                Spacing = 0
            };
            var playTap = new TapGestureRecognizer();
            playTap.Tapped += PlayRecordingButton_Clicked;
            playLayout.GestureRecognizers.Add(playTap);
            PlayStatusImage = new FFImageLoading.Forms.CachedImage
            {
                Source = ImageSource.FromFile("play_button_light_green.png"),
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 28,
                WidthRequest = 28,
                CacheType = FFImageLoading.Cache.CacheType.None
            };
            playLayout.Children.Add(PlayStatusImage);
            RecordingInformationLayout.Children.Add(playLayout);

            RecordingButton = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Source = "download_circle_dark_teal.png",
                HeightRequest = 28,
                WidthRequest = 28
            };
            var recordingTap = new TapGestureRecognizer();
            recordingTap.Tapped += RecordingButton_Clicked;
            RecordingButton.GestureRecognizers.Add(recordingTap);
            RecordingInformationLayout.Children.Add(RecordingButton);
            CallDetailsView.Children.Add(RecordingInformationLayout);

            CallDetailsView.Children.Add(CreateSeparator());

            // Transcript error
            TranscriptErrorView = new StackLayout
            {
                IsVisible = false,
                Padding = new Thickness(0),
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var errorTitleLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(20, 15, 20, 15),
                Spacing = 15,
                BackgroundColor = BarBackground,
                Orientation = StackOrientation.Horizontal
            };
            TranscriptErrorTitle = new Label
            {
                TextColor = GetStaticResource<Color>("TPTeal"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            };
            errorTitleLayout.Children.Add(TranscriptErrorTitle);
            TranscriptErrorView.Children.Add(errorTitleLayout);
            TranscriptErrorView.Children.Add(CreateSeparator());
            var errorSubtitleLayout = new StackLayout
            {
                Padding = new Thickness(20)
            };
            TranscriptErrorSubtitle = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            };
            errorSubtitleLayout.Children.Add(TranscriptErrorSubtitle);
            TranscriptErrorView.Children.Add(errorSubtitleLayout);
            CallDetailsView.Children.Add(TranscriptErrorView);

            // Transcript search
            TranscriptSearchBar = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(20, 7, 20, 7),
                Spacing = 15,
                BackgroundColor = BarBackground,
                Orientation = StackOrientation.Horizontal,
                IsVisible = false
            };
            TranscriptSearchBar.Children.Add(new Label
            {
                Text = "Transcript",
                TextColor = GetStaticResource<Color>("TPTeal"),
                VerticalOptions = LayoutOptions.Center
            });
            var searchFrame = new Frame
            {
                HasShadow = false,
                BorderColor = SearchBorder,
                BackgroundColor = Color.White,
                CornerRadius = 12,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                HeightRequest = 36,
                MinimumHeightRequest = 36
            };
            var searchLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                Spacing = 5,
                Padding = new Thickness(10, 0, 5, 0)
            };
            searchLayout.Children.Add(new Image
            {
                Source = "v_search.png",
                HeightRequest = 14
            });
            SearchEntry = new TPEntry
            {
                FontSize = 16,
                Placeholder = "Search",
                ReturnType = ReturnType.Search,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            SearchEntry.Completed += SearchEntry_CompletedAsync;
            SearchEntry.TextChanged += SearchEntry_TextChanged;
            searchLayout.Children.Add(SearchEntry);
            ClearSearch = new Image
            {
                Source = "v_cross.png",
                IsVisible = false,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Fill,
                HeightRequest = 14,
                WidthRequest = 14
            };
            var clearSearchTap = new TapGestureRecognizer();
            clearSearchTap.Tapped += ClearSearchTapGestureRecognizer_Tapped;
            ClearSearch.GestureRecognizers.Add(clearSearchTap);
            searchLayout.Children.Add(ClearSearch);
            searchFrame.Content = searchLayout;
            TranscriptSearchBar.Children.Add(searchFrame);
            CallDetailsView.Children.Add(TranscriptSearchBar);

            CallDetailsView.Children.Add(CreateSeparator());

            // Transcript
            var transcriptLayout = new AbsoluteLayout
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
            transcriptLayout.Children.Add(TranscriptCollectionView);
            TranscriptLoadingIndicator = new StackLayout
            {
                Padding = new Thickness(10),
                BackgroundColor = Color.Transparent,
                IsVisible = false
            };
            AbsoluteLayout.SetLayoutFlags(TranscriptLoadingIndicator, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(TranscriptLoadingIndicator, new Rectangle(0, 0, 1, 1));
            TranscriptLoadingIndicator.Children.Add(new ActivityIndicator
            {
                IsRunning = true,
                IsVisible = true,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });
            transcriptLayout.Children.Add(TranscriptLoadingIndicator);
            CallDetailsView.Children.Add(transcriptLayout);

            CallDetailsView.Children.Add(CreateSeparator());

            // Actions
            ActionButtonArea = new StackLayout
            {
                Spacing = 10,
                Padding = new Thickness(15),
                Orientation = StackOrientation.Horizontal,
                IsVisible = false
            };
            ConversationActionButton = new Frame
            {
                BackgroundColor = Color.Transparent,
                BorderColor = ActionTeal,
                HasShadow = false,
                CornerRadius = 7,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 44,
                Padding = new Thickness(0)
            };
            var conversationActionLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 8,
                Padding = new Thickness(10, 2, 10, 2)
            };
            var conversationActionTap = new TapGestureRecognizer();
            conversationActionTap.Tapped += ConversationActionTapped;
            conversationActionLayout.GestureRecognizers.Add(conversationActionTap);
            ConversationActionIcon = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 23,
                WidthRequest = 20
            };
            conversationActionLayout.Children.Add(ConversationActionIcon);
            ConversationActionLabel = new Label
            {
                FontSize = 16,
                TextColor = GetStaticResource<Color>("TPTeal"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            conversationActionLayout.Children.Add(ConversationActionLabel);
            ConversationActionButton.Content = conversationActionLayout;
            ActionButtonArea.Children.Add(ConversationActionButton);

            var emailRecordButton = new Frame
            {
                BackgroundColor = ActionTeal,
                BorderColor = ActionTeal,
                HasShadow = false,
                CornerRadius = 7,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 44,
                Padding = new Thickness(0)
            };
            var emailRecordLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 8,
                Padding = new Thickness(10, 2, 10, 2)
            };
            var emailRecordTap = new TapGestureRecognizer();
            emailRecordTap.Tapped += ActionButtonTapped;
            emailRecordLayout.GestureRecognizers.Add(emailRecordTap);
            emailRecordLayout.Children.Add(new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 17,
                WidthRequest = 17,
                Source = "email_square_white.png"
            });
            emailRecordLayout.Children.Add(new Label
            {
                FontSize = 16,
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Text = "Email Record"
            });
            emailRecordButton.Content = emailRecordLayout;
            ActionButtonArea.Children.Add(emailRecordButton);
            CallDetailsView.Children.Add(ActionButtonArea);

            rootLayout.Children.Add(CallDetailsView);

            Content = rootLayout;
        }
    }
}
