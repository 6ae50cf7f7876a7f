using System;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using FFImageLoading.Cache;
using Newtonsoft.Json;
using JaltaRix.Native;
using JaltaRix.TPControls;
using JaltaRix.ViewModels.Communication.PhoneCalling;
using Telerik.XamarinForms.Input;
using ALRITRA.Core.Api.Responses.Communication.Calling;
using ALRITRA.Core.Mobile.Exceptions;
using ALRITRA.Core.Utilities;
using TP.Sdk.Constants.Enums;
using TP.Sdk.Logging;
using TP.Sdk.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Communication.Calling.PhoneCalling
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhoneCallDetailsPage : TPControls.ViewModelContentPage<ViewModels.Communication.PhoneCalling.PhoneCallDetailsPageViewModel>
    {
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

        public PhoneCallDetailsPage()
        {
            InitializeComponent();

            // Reads back the same selector instance that InitializeComponent stored under this
            // key, so the field and the page resources refer to one object.
            TranscriptSegmentTemplateSelector = (TranscriptTemplateSelector)this.Resources["TranscriptSegmentTemplateSelector"];
        }

        /// <inheritdoc />
        protected override async Task OnAppearingAsync()
        {
            await base.OnAppearingAsync().ConfigureAwait(false);

            // we need to setup the swipe gesture recognizer here for the transcript and actions teleborder.
            var gestureRecognizer = new SwipeGestureRecognizer { Direction = SwipeDirection.Up };
            // The transcript list is passed as the parameter so a swipe on the action area can act
            // on the transcript.
            gestureRecognizer.CommandParameter = TranscriptCollectionView;
            gestureRecognizer.Swiped += TranscriptOverlay_Swiped;
            ActionButtonArea.GestureRecognizers.Clear();
            ActionButtonArea.GestureRecognizers.Add(gestureRecognizer);

            // we need to subscribe to this event so we can auto scroll the transcript collection view on message sent.
            MessagingCenter.Subscribe<PhoneCallTranscriptViewModel>(this, Constants.MessengerKeys.PhoneCallTranscriptItemInserted, TranscriptCollectionView_MessageSent);
        }

        #region Layout

        /// <summary>
        /// Builds the page layout: call details, recording player, transcript search, transcript list and action buttons
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Call Details";

            TranscriptSegmentTemplateSelector = new TranscriptTemplateSelector
            {
                LeftSegment = (DataTemplate)Application.Current.Resources["CallingLeftTranscriptSegment"],
                RightSegment = (DataTemplate)Application.Current.Resources["CallingRightTranscriptSegment"],
            };
            Resources.Add("TranscriptSegmentTemplateSelector", TranscriptSegmentTemplateSelector);

            var separatorColor = Color.FromHex("#E2E2E2");
            var headerBackgroundColor = Color.FromHex("#F1F2F4");
            var darkTealColor = Color.FromHex("#096767");
            var actionTealColor = Color.FromHex("#0A6968");

            var rootLayout = new AbsoluteLayout
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            // media player
            BackgroundPlayer = new Xamarin.CommunityToolkit.UI.Views.MediaElement
            {
                IsVisible = true,
                AutoPlay = false,
                IsLooping = false,
                Volume = 1,
                ShowsPlaybackControls = false,
                Background = new SolidColorBrush(Color.Transparent),
                BackgroundColor = Color.Transparent,
            };
            BackgroundPlayer.MediaEnded += BackgroundPlayer_MediaEnded;
            BackgroundPlayer.MediaOpened += BackgroundPlayer_MediaOpened;
            BackgroundPlayer.MediaFailed += BackgroundPlayer_MediaFailed;
            BackgroundPlayer.PropertyChanged += BackgroundPlayer_PropertyChanged;
            FillAbsoluteLayout(BackgroundPlayer);
            rootLayout.Children.Add(BackgroundPlayer);

            // page loading indicator
            LoadingIndicator = new StackLayout
            {
                Padding = new Thickness(10),
                IsVisible = true,
            };
            FillAbsoluteLayout(LoadingIndicator);
            LoadingIndicator.Children.Add(new ActivityIndicator
            {
                IsRunning = true,
                IsVisible = true,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            });
            rootLayout.Children.Add(LoadingIndicator);

            // call details
            CallDetailsView = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 0,
                BackgroundColor = Color.White,
            };
            FillAbsoluteLayout(CallDetailsView);

            CallDirectionLayout = new StackLayout
            {
                Padding = new Thickness(0, 10, 0, 5),
                Spacing = 8,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            CallDirectionIcon = new Image
            {
                HeightRequest = 20,
                WidthRequest = 20,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
            };
            CallDirectionLayout.Children.Add(CallDirectionIcon);
            DisplayName = new Label
            {
                FontSize = 16,
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
            };
            CallDirectionLayout.Children.Add(DisplayName);
            CallDetailsView.Children.Add(CallDirectionLayout);

            CallThreadLayout = new StackLayout
            {
                IsVisible = false,
                Padding = new Thickness(0, 0, 0, 7),
                Spacing = 5,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
            };
            CallThreadLayout.Children.Add(new Image
            {
                Source = "comments_solid_dark_teal.png",
                HeightRequest = 12,
                WidthRequest = 15,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            });
            ThreadSubjectLabel = new Label
            {
                TextColor = darkTealColor,
                FontSize = 11,
            };
            CallThreadLayout.Children.Add(ThreadSubjectLabel);
            CallDetailsView.Children.Add(CallThreadLayout);

            CallDetailsView.Children.Add(CreateSeparator(separatorColor));

            CallInformationLayout = new StackLayout
            {
                Padding = new Thickness(20, 10, 20, 10),
                Spacing = 6,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            CallDateLabel = new Label
            {
                FontSize = 14,
                TextColor = Color.Black,
            };
            CallInformationLayout.Children.Add(CallDateLabel);
            var callTimeLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0),
                Spacing = 0,
            };
            CallTimeLabel = new Label
            {
                FontSize = 11,
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.StartAndExpand,
            };
            callTimeLayout.Children.Add(CallTimeLabel);
            CallDirectionLabel = new Label
            {
                FontSize = 11,
                TextColor = Color.Black,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.EndAndExpand,
            };
            callTimeLayout.Children.Add(CallDirectionLabel);
            CallInformationLayout.Children.Add(callTimeLayout);
            CallDetailsView.Children.Add(CallInformationLayout);

            CallDetailsView.Children.Add(CreateSeparator(separatorColor));

            // recording
            RecordingInformationLayout = new StackLayout
            {
                Padding = new Thickness(20, 10, 20, 10),
                Spacing = 15,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                IsVisible = false,
            };
            var recordingTextLayout = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 5,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            recordingTextLayout.Children.Add(new Label
            {
                Text = "Recording",
                FontSize = 16,
                TextColor = darkTealColor,
                HorizontalOptions = LayoutOptions.Start,
            });
            RecordingLengthLabel = new Label
            {
                FontSize = 11,
                HorizontalOptions = LayoutOptions.Start,
            };
            RecordingLengthLabel.SetDynamicResource(Label.TextColorProperty, "TPBlack");
            recordingTextLayout.Children.Add(RecordingLengthLabel);
            RecordingInformationLayout.Children.Add(recordingTextLayout);

            RestartRecordingButton = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Source = "step_backward_button.png",
                HeightRequest = 28,
                WidthRequest = 28,
            };
            var restartRecordingTap = new TapGestureRecognizer();
            restartRecordingTap.Tapped += RestartRecordingButton_Clicked;
            RestartRecordingButton.GestureRecognizers.Add(restartRecordingTap);
            RecordingInformationLayout.Children.Add(RestartRecordingButton);

            var playRecordingLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(0),
                Spacing = 0,
            };
            var playRecordingTap = new TapGestureRecognizer();
            playRecordingTap.Tapped += PlayRecordingButton_Clicked;
            playRecordingLayout.GestureRecognizers.Add(playRecordingTap);
            PlayStatusImage = new FFImageLoading.Forms.CachedImage
            {
                Source = "play_button_light_green.png",
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 28,
                WidthRequest = 28,
                CacheType = CacheType.None,
            };
            playRecordingLayout.Children.Add(PlayStatusImage);
            RecordingInformationLayout.Children.Add(playRecordingLayout);

            RecordingButton = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Source = "download_circle_dark_teal.png",
                HeightRequest = 28,
                WidthRequest = 28,
            };
            var recordingTap = new TapGestureRecognizer();
            recordingTap.Tapped += RecordingButton_Clicked;
            RecordingButton.GestureRecognizers.Add(recordingTap);
            RecordingInformationLayout.Children.Add(RecordingButton);
            CallDetailsView.Children.Add(RecordingInformationLayout);

            CallDetailsView.Children.Add(CreateSeparator(separatorColor));

            // transcript error
            TranscriptErrorView = new StackLayout
            {
                IsVisible = false,
                Padding = new Thickness(0),
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            var transcriptErrorHeader = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(20, 15, 20, 15),
                Spacing = 15,
                BackgroundColor = headerBackgroundColor,
                Orientation = StackOrientation.Horizontal,
            };
            TranscriptErrorTitle = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
            };
            TranscriptErrorTitle.SetDynamicResource(Label.TextColorProperty, "TPTeal");
            transcriptErrorHeader.Children.Add(TranscriptErrorTitle);
            TranscriptErrorView.Children.Add(transcriptErrorHeader);
            TranscriptErrorView.Children.Add(CreateSeparator(separatorColor));
            var transcriptErrorBody = new StackLayout
            {
                Padding = new Thickness(20),
            };
            TranscriptErrorSubtitle = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
            };
            transcriptErrorBody.Children.Add(TranscriptErrorSubtitle);
            TranscriptErrorView.Children.Add(transcriptErrorBody);
            CallDetailsView.Children.Add(TranscriptErrorView);

            // transcript search
            TranscriptSearchBar = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(20, 7, 20, 7),
                Spacing = 15,
                BackgroundColor = headerBackgroundColor,
                Orientation = StackOrientation.Horizontal,
                IsVisible = false,
            };
            var transcriptLabel = new Label
            {
                Text = "Transcript",
                VerticalOptions = LayoutOptions.Center,
            };
            transcriptLabel.SetDynamicResource(Label.TextColorProperty, "TPTeal");
            TranscriptSearchBar.Children.Add(transcriptLabel);

            var searchFrame = new Frame
            {
                HasShadow = false,
                BorderColor = Color.FromHex("#8E8E93"),
                BackgroundColor = Color.White,
                CornerRadius = 12,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                HeightRequest = 36,
                MinimumHeightRequest = 36,
            };
            var searchLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                Spacing = 5,
                Padding = new Thickness(10, 0, 5, 0),
            };
            searchLayout.Children.Add(new Image
            {
                Source = "v_search.png",
                HeightRequest = 14,
            });
            SearchEntry = new TPEntry
            {
                FontSize = 16,
                Placeholder = "Search",
                ReturnType = ReturnType.Search,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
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
                WidthRequest = 14,
            };
            var clearSearchTap = new TapGestureRecognizer();
            clearSearchTap.Tapped += ClearSearchTapGestureRecognizer_Tapped;
            ClearSearch.GestureRecognizers.Add(clearSearchTap);
            searchLayout.Children.Add(ClearSearch);
            searchFrame.Content = searchLayout;
            TranscriptSearchBar.Children.Add(searchFrame);
            CallDetailsView.Children.Add(TranscriptSearchBar);

            CallDetailsView.Children.Add(CreateSeparator(separatorColor));

            // transcript list
            var transcriptLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
            };
            TranscriptCollectionView = new CollectionView
            {
                SelectionMode = SelectionMode.Single,
                ItemTemplate = TranscriptSegmentTemplateSelector,
            };
            TranscriptCollectionView.SelectionChanged += TranscriptCollectionView_SelectionChanged;
            FillAbsoluteLayout(TranscriptCollectionView);
            transcriptLayout.Children.Add(TranscriptCollectionView);

            TranscriptLoadingIndicator = new StackLayout
            {
                Padding = new Thickness(10),
                BackgroundColor = Color.Transparent,
                IsVisible = false,
            };
            FillAbsoluteLayout(TranscriptLoadingIndicator);
            TranscriptLoadingIndicator.Children.Add(new ActivityIndicator
            {
                IsRunning = true,
                IsVisible = true,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            });
            transcriptLayout.Children.Add(TranscriptLoadingIndicator);
            CallDetailsView.Children.Add(transcriptLayout);

            CallDetailsView.Children.Add(CreateSeparator(separatorColor));

            // actions
            ActionButtonArea = new StackLayout
            {
                Spacing = 10,
                Padding = new Thickness(15),
                Orientation = StackOrientation.Horizontal,
                IsVisible = false,
            };

            ConversationActionButton = new Frame
            {
                BackgroundColor = Color.Transparent,
                BorderColor = actionTealColor,
                HasShadow = false,
                CornerRadius = 7,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 44,
                Padding = new Thickness(0),
            };
            var conversationActionLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 8,
                Padding = new Thickness(10, 2, 10, 2),
            };
            var conversationActionTap = new TapGestureRecognizer();
            conversationActionTap.Tapped += ConversationActionTapped;
            conversationActionLayout.GestureRecognizers.Add(conversationActionTap);
            ConversationActionIcon = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 23,
                WidthRequest = 20,
            };
            conversationActionLayout.Children.Add(ConversationActionIcon);
            ConversationActionLabel = new Label
            {
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
            };
            ConversationActionLabel.SetDynamicResource(Label.TextColorProperty, "TPTeal");
            conversationActionLayout.Children.Add(ConversationActionLabel);
            ConversationActionButton.Content = conversationActionLayout;
            ActionButtonArea.Children.Add(ConversationActionButton);

            var emailRecordButton = new Frame
            {
                BackgroundColor = actionTealColor,
                BorderColor = actionTealColor,
                HasShadow = false,
                CornerRadius = 7,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 44,
                Padding = new Thickness(0),
            };
            var emailRecordLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 8,
                Padding = new Thickness(10, 2, 10, 2),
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
                Source = "email_square_white.png",
            });
            emailRecordLayout.Children.Add(new Label
            {
                FontSize = 16,
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Text = "Email Record",
            });
            emailRecordButton.Content = emailRecordLayout;
            ActionButtonArea.Children.Add(emailRecordButton);
            CallDetailsView.Children.Add(ActionButtonArea);

            rootLayout.Children.Add(CallDetailsView);

            Content = rootLayout;
        }

        /// <summary>
        /// Stretches the given view over the whole of its absolute layout
        /// </summary>
        private static void FillAbsoluteLayout(View view)
        {
            // Proportional bounds (0, 0, 1, 1) with all flags set stretch the view over the whole
            // parent, so overlaid children stack in the order they are added.
            AbsoluteLayout.SetLayoutBounds(view, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(view, AbsoluteLayoutFlags.All);
        }

        /// <summary>
        /// Creates a thin horizontal line between sections
        /// </summary>
        private static BoxView CreateSeparator(Color color)
        {
            return new BoxView
            {
                HeightRequest = 1,
                Color = color,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
        }

        #endregion

        #region CallDetailsView

        /// <summary>
        /// Will playback the recording
        /// if it is already playing it will resume from where playback was stopped
        /// </summary>
        private void PlayRecordingButton_Clicked(object sender, EventArgs e)
        {
            // Any state other than Playing (paused, stopped, opening) starts playback, so one
            // button both resumes and starts.
            if (BackgroundPlayer.State == Xamarin.CommunityToolkit.UI.Views.MediaElementState.Playing)
                BackgroundPlayer.Pause();
            else
                BackgroundPlayer.Play();
        }

        /// <summary>
        /// Will restart playback of the song at the 0 position
        /// </summary>
        private void RestartRecordingButton_Clicked(object sender, EventArgs e)
        {
            // Stopping before moving the position and playing again restarts from zero even when
            // the player is paused or has ended.
            BackgroundPlayer.Stop();
            BackgroundPlayer.Position = new TimeSpan(0, 0, 0);
            BackgroundPlayer.Play();
        }

        /// <summary>
        /// MediaPlayer logic for when failed to play
        /// </summary>
        private void BackgroundPlayer_MediaFailed(object sender, EventArgs eventArgs)
        {
            // AutoPlay is only turned on after a successful download tap, so a failed load is
            // retried with the same URL only for a recording the user asked for.
            if (BackgroundPlayer.AutoPlay)
            {
                BackgroundPlayer.Source = ViewModel.RecordingUrl;
            }
        }

        /// <summary>
        /// MediaPlayer logic to update UI element and transition to beginning of recording when recording has finished playing
        /// </summary>
        private void BackgroundPlayer_MediaEnded(object sender, EventArgs eventArgs)
        {
            PlayStatusImage.Source = "play_button_light_green.png";
            BackgroundPlayer.Position = new TimeSpan(0, 0, 0);
        }

        /// <summary>
        /// MediaPlayer logic to update UI elements on recording that has become available to play
        /// </summary>
        private void BackgroundPlayer_MediaOpened(object sender, EventArgs eventArgs)
        {
            // Only a recording opened after a download tap switches the icon to pause and fills in
            // the length. The initial load only shows the play image.
            if (BackgroundPlayer.AutoPlay)
            {
                PlayStatusImage.Source = "pause_icon_light_green.png";
                RecordingButton.IsVisible = false;
                RecordingInformationLayout.IsVisible = true;
                RecordingButton.Source = "download_circle_dark_teal.png";
                // Duration is read as a value here, so the player must report a duration by the
                // time MediaOpened fires.
                RecordingLengthLabel.Text = ConvertMSToDisplayTime(BackgroundPlayer.Duration.Value.TotalMilliseconds);
            }

            PlayStatusImage.IsVisible = true;
        }

        /// <summary>
        /// Used when initially navigating to the page or when the user wishes to download and cache/save the recording
        /// Uses the AudioRecordingClient to download cache and save the audio
        /// updates UI if the user exits and re enters the page
        /// </summary>
        private async void RecordingButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // When the download or save reports false, the page stays as it is with no alert.
                // Only exceptions reach the alert below.
                if (!AudioRecordingClient.DownloadAndSave(ViewModel.RecordingUrl))
                    return;

                AudioRecordingClient.GetAudioRecording(ViewModel.RecordingUrl);

                // AutoPlay must be set before Play so the MediaOpened and MediaFailed handlers
                // treat this as a user-started recording.
                BackgroundPlayer.AutoPlay = true;
                RecordingButton.IsVisible = false;
                RecordingInformationLayout.IsVisible = true;
                RecordingButton.Source = "download_circle_dark_teal.png";
                PlayStatusImage.Source = "pause_icon_light_green.png";
                BackgroundPlayer.Play();
            }
            catch (Exception ex)
            {
                await this.Log().ErrorAsync($"{Constants.Strings.ErrorGenericAlertTitle} {Constants.Strings.ErrorDownloadMessage}", ex);
                await this.DisplayAlert(Constants.Strings.ErrorGenericAlertTitle, Constants.Strings.ErrorDownloadMessage, Constants.Strings.GenericCancelButtonText);
            }
        }

        #endregion

        #region Transcript

        /// <summary>
        /// Scrolls to the last item in the transcript collection view
        /// </summary>
        private void TranscriptCollectionView_MessageSent(object sender)
        {
            // The index is one less than the item count, so the view scrolls to the last segment
            // and aligns its end.
            TranscriptCollectionView.ScrollTo(TranscriptCollectionView.ItemsSource.Count() - 1, position: ScrollToPosition.End);
        }

        /// <summary>
        /// Shows the loading indicator if it's not visible
        /// Otherwise when the search is cleared, it will show the transcript as usual by calling UpdateTranscriptList
        /// </summary>
        private void ClearSearchTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // While a reload is already running, the tap is ignored so a second clear does not
            // start an overlapping list update.
            if (!TranscriptLoadingIndicator.IsVisible)
            {
                // Setting the text also raises TextChanged, which starts a search for the empty
                // string.
                SearchEntry.Text = "";
                TranscriptLoadingIndicator.IsVisible = true;

                UpdateTranscriptList();
                TranscriptLoadingIndicator.IsVisible = false;
            }
        }

        /// <summary>
        /// Shows the transcript overlay
        /// </summary>
        private void TranscriptOverlay_Swiped(object? sender, SwipedEventArgs e)
        {
            if (sender is CollectionView transcriptCollectionView)
            {
                // ScrollToLast is an extension method defined in Controls/CollectionViewExtensions.cs
                transcriptCollectionView.ScrollToLast(animate: false);
            }

            ToggleVisibility(TranscriptSearchBar);
            ToggleVisibility(ActionButtonArea);
        }

        /// <summary>
        /// Due to a bug in the CollectionView on Android,
        /// we need to modify some of the properties related to the CollectionView.
        /// </summary>
        private void TranscriptCollectionView_SelectionChanged(object? sender, SelectionChangedEventArgs e)
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                // The SelectedItem gets reset to null when the the SelectionChanged is called.
                // This causes the app to crash due to invalid operation unless we set selection mode to None before accessing the SelectedItem.
                if (sender is CollectionView transcriptCollectionView)
                    transcriptCollectionView.SelectionMode = SelectionMode.None;
            }
        }

        #endregion

        #region Transcript Search

        /// <summary>
        /// Kicks off a search task for each key stroke and will display loading indicator while the task continues.
        /// The task will include an api call to fetch the new filtered transcript results and then updates the transcript list.
        /// If there is more than 1 search task in the queue, the first ones will complete but will wait for
        /// the last one to update the transcript list.
        /// addresses queue order problem by dismissing a task in the queue if a new task is in the queue after 250 milliseconds
        /// addresses empty set with new task problem by updating the list after the last task is run
        /// </summary>
        private void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            var thisTask = new Task(async () =>
            {
                // The captured new text no longer matches the entry when the user has typed again,
                // so this keystroke only waits out its 250 ms and does not search.
                if (e.NewTextValue != SearchEntry.Text)
                {
                    AbortTask(await Task.WhenAny(Task.Delay(250), Task.CompletedTask));
                }
                else
                {
                    // Only the keystroke that still matches the entry text searches and then
                    // refreshes the list, so the last keystroke decides what is shown.
                    AbortTask(await Task.WhenAny(Task.Delay(250), ViewModel.SearchTranscriptAsync(SearchEntry.Text.OrEmpty())));
                    UpdateTranscriptList();
                }
            });

            // The task runs on the UI thread's scheduler, and the search itself runs
            // asynchronously for each keystroke.
            thisTask.Start(TaskScheduler.FromCurrentSynchronizationContext());

            // abort task function that checks if the task thisTask completed before the dismiss task and if not it cancels the action
            void AbortTask(Task t)
            {
                switch (t)
                {
                    case Task thisTask when t.Equals(thisTask):
                        this.Log().Info("continue search");
                        break;
                    default:
                        this.Log().Info("abort search");
                        break;
                }
            }
        }

        /// <summary>
        /// Hides the keyboard and starts the transcript search
        /// </summary>
        private async void SearchEntry_CompletedAsync(object? sender, EventArgs e)
        {
            // Unfocus is queued on the main thread before the search starts.
            Device.BeginInvokeOnMainThread(() => SearchEntry.Unfocus());
            await ViewModel.SearchTranscriptAsync(SearchEntry.Text.OrEmpty());
            UpdateTranscriptList();
        }

        #endregion

        #region Conversation Action

        /// <summary>
        /// This method is called when the conversation action has been tapped.
        /// </summary>
        /// <param name="sender">the object that sent the tap event</param>
        /// <param name="e">the arguments for tap event</param>
        private async void ConversationActionTapped(object sender, EventArgs e)
        {
            // The conversation action works only when the view model reports a valid transcript.
            // Otherwise the tap does nothing.
            if (ViewModel.ShouldLoadAndHaveValidTranscript)
            {
                ConversationActionLabel.IsVisible = false;
                ConversationActionIcon.IsVisible = false;

                var activityIndicator = ConversationActionButton.GetFirstDescendantOfType<ActivityIndicator>();
                if (activityIndicator != null)
                    activityIndicator.IsVisible = true;

                // The label and icon stay hidden, with any indicator showing, until the
                // conversation call returns.
                await ViewModel.CreateOrOpenConversationAsync();

                ConversationActionLabel.IsVisible = true;
                ConversationActionIcon.IsVisible = true;
                if (activityIndicator != null)
                    activityIndicator.IsVisible = false;
            }
        }

        #endregion

        #region Transcript Action

        /// <summary>
        /// This method is called when the Generate Transcript Action button hits Tapped event.
        /// </summary>
        /// <param name="sender">the object that sent the tap gesture recognizer</param>
        /// <param name="e">the tap gesture recognizer arguments</param>
        private async void ActionButtonTapped(object sender, EventArgs e)
        {
            // A failed transcript is retried. Otherwise a new transcript is requested.
            if (ViewModel.ShouldRetryTranscript)
            {
                await ViewModel.RetryGenerateTranscriptAsync();
            }
            else
            {
                await ViewModel.RequestCallTranscriptAsync();
            }

            // The action area is hidden after either request, and a swipe on it toggles it back.
            ActionButtonArea.IsVisible = false;
        }

        #endregion

        #region Misc.

        /// <summary>
        /// This method updates the transcript list with new transcript segments.
        /// It will first check if there is data to compare to the new data, adding data to empty list always passes
        /// It then checks the count property of transcript list, this is not sufficient so it then checks
        /// the end member of the transcript list as that is where new segments are appended.
        /// If the actions menu should be visible based on conversation existence and active status the action menu will be toggled
        /// </summary>
        private async void UpdateTranscriptList()
        {
            // The list is replaced when the new list is empty, when the counts differ, or when the
            // last segments differ. New segments are appended at the end, so a count match alone
            // is not enough. For example, a search that returns 5 segments in place of 5 others
            // differs only in content.
            if (ViewModel.CallTranscriptSegmentList.Count == 0 || ViewModel.CallTranscriptSegmentList.Count != TranscriptCollectionView.ItemsSource.Count() || !ViewModel.CallTranscriptSegmentList.LastOrDefault().Equals(TranscriptCollectionView.ItemsSource.Cast<TPCalling.CallTranscriptSegment>().LastOrDefault()))
            {
                TranscriptCollectionView.ItemsSource = ViewModel.CallTranscriptSegmentList;
                TranscriptLoadingIndicator.IsVisible = false;

                // The conversation button is only toggled on when it is hidden, so repeated
                // updates never hide it again.
                if (ViewModel.IsConversationActive && !ConversationActionButton.IsVisible)
                {
                    // The one-second wait delays the button until after the list has been
                    // replaced.
                    await Task.Delay(TimeSpan.FromSeconds(1));
                    ToggleVisibility(ConversationActionButton);
                }
            }
        }

        /// <summary>
        /// Toggles visibility for given <see cref="VisualElement">visual element</see>
        /// </summary>
        /// <param name="visualElement">the visual element to toggle</param>
        private static void ToggleVisibility(VisualElement visualElement)
        {
            visualElement.IsVisible = !visualElement.IsVisible;
        }

        /// <summary>
        /// Method converts double to formatted string for display
        /// </summary>
        /// <param name="milliseconds"></param>
        /// <returns></returns>
        private string ConvertMSToDisplayTime(double milliseconds)
        {
            // Formats as m:ss, or h:mm:ss from one hour up. Examples: 9500 ms gives "0:09", 45000
            // gives "0:45", 125000 gives "2:05", 3725000 gives "1:02:05" and 3600000 gives
            // "1:00:00".
            bool MoreThan60Seconds = milliseconds >= 60000;
            bool MoreThan60Minutes = milliseconds >= 3600000;
            // These flags decide whether a leading zero is written before the seconds or minutes
            // part, because the plain interpolations below do not pad.
            bool otherThanTenSeconds = (int)(milliseconds / 1000) % 60 >= 10;
            bool otherThanTenMinutes = (int)(milliseconds / 60000) % 60 >= 10;

            if (!MoreThan60Seconds && otherThanTenSeconds && !MoreThan60Minutes)
            {
                return $"0:{(int)(milliseconds / 1000) % 60}";
            }
            else if (!MoreThan60Seconds && !otherThanTenSeconds && !MoreThan60Minutes)
            {
                return $"0:0{(int)(milliseconds / 1000) % 60}";
            }
            else if (MoreThan60Seconds && otherThanTenSeconds && !MoreThan60Minutes)
            {
                return $"{(int)(milliseconds / 60000)}:{(int)(milliseconds / 1000) % 60}";
            }
            else if (MoreThan60Minutes && otherThanTenMinutes)
            {
                // Seconds use the :00 format here, so only the minutes part needs the separate
                // ten-minute flag.
                return $"{(int)(milliseconds / 3600000)}:{(int)(milliseconds / 60000) % 60}:{(int)(milliseconds / 1000) % 60:00}";
            }
            else if (MoreThan60Minutes && !otherThanTenMinutes)
            {
                return $"{(int)(milliseconds / 3600000)}:0{(int)(milliseconds / 60000) % 60}:{(int)(milliseconds / 1000) % 60:00}";
            }
            else if (MoreThan60Seconds && !otherThanTenSeconds && !MoreThan60Minutes)
            {
                return $"{(int)(milliseconds / 60000)}:0{(int)(milliseconds / 1000) % 60}";
            }
            else
            {
                // The remaining case covers values below one minute with seconds under ten, giving
                // "0:0s".
                return $"0:0{(int)(milliseconds / 1000) % 60}";
            }
        }

        /// <summary>
        /// Used to let the user know when the current recording being played back has stopped
        /// </summary>
        private void BackgroundPlayer_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            //if player time is 00:00 play button changes back to play
            if (e.PropertyName == nameof(BackgroundPlayer.Position) && BackgroundPlayer.State == Xamarin.CommunityToolkit.UI.Views.MediaElementState.Stopped)
            {
                // Milliseconds are ignored, so any position under one second once the player has
                // stopped counts as back at the start. The button is then reset to play; a
                // playback that starts from the beginning is left playing.
                if (BackgroundPlayer.Position.Hours == 0 && BackgroundPlayer.Position.Minutes == 0 && BackgroundPlayer.Position.Seconds == 0)
                {
                    PlayStatusImage.Source = "play_button_light_green.png";
                    BackgroundPlayer.Position = new TimeSpan(0, 0, 0);
                    BackgroundPlayer.Stop();
                }
            }
        }

        #endregion
    }
}
