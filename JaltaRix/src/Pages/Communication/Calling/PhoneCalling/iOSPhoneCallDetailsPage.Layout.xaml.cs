/*
 * Builds the call details page in code: a full-page AbsoluteLayout stacks the media player, a
 * loading spinner and the details column, with tap and search handlers wired and several sections
 * starting hidden.
 */
using System;
using System.Linq;
using FFImageLoading.Cache;
using FFImageLoading.Forms;
using JaltaRix.TPControls;
using JaltaRix.XamarinCore.Controls.Custom;
using JaltaRix.ViewModels.Communication.PhoneCalling;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Xamarin.Forms.Shapes;

using RadialGradientBrush = Xamarin.Forms.RadialGradientBrush;
using GradientStop = Xamarin.Forms.GradientStop;
using Image = Xamarin.Forms.Image;

namespace JaltaRix.Pages.Communication.Calling.PhoneCalling
{
    public partial class iOSPhoneCallDetailsPage : ViewModelContentPage<PhoneCallDetailsPageViewModel>
    {
        /// <summary>
        /// The template selector is added to Resources before the transcript list, because that
        /// list fetches it back by key.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Call Details";

            var appResources = Application.Current.Resources;
            var darkTeal = Color.FromRgb(9, 103, 103);
            var dividerColor = Color.FromRgb(226, 226, 226);
            var barBackground = Color.FromRgb(241, 242, 244);
            var actionTeal = Color.FromRgb(10, 105, 104);
            var fullBounds = new Xamarin.Forms.Rectangle(0, 0, 1, 1);

            TranscriptSegmentTemplateSelector = new TranscriptTemplateSelector
            {
                LeftSegment = (DataTemplate)appResources["CallingLeftTranscriptSegment"],
                RightSegment = (DataTemplate)appResources["CallingRightTranscriptSegment"]
            };
            Resources.Add("TranscriptSegmentTemplateSelector", TranscriptSegmentTemplateSelector);

            // Background media player
            BackgroundPlayer = new CustomMediaElement
            {
                IsVisible = true,
                Background = new SolidColorBrush(Color.Transparent),
                BackgroundColor = Color.Transparent
            };
            BackgroundPlayer.SetValue(CustomMediaElement.AutoPlayProperty, false);
            BackgroundPlayer.SetValue(CustomMediaElement.IsLoopingProperty, false);
            BackgroundPlayer.SetValue(CustomMediaElement.VolumeProperty, 1d);
            BackgroundPlayer.SetValue(CustomMediaElement.ShowsPlaybackControlsProperty, false);
            BackgroundPlayer.SetValue(CustomMediaElement.SpeedProperty, 0d);
            BackgroundPlayer.MediaEnded += BackgroundPlayer_MediaEnded;
            BackgroundPlayer.MediaOpened += BackgroundPlayer_MediaOpened;
            BackgroundPlayer.MediaFailed += BackgroundPlayer_MediaFailed;
            BackgroundPlayer.PropertyChanged += BackgroundPlayer_PropertyChanged;
            AbsoluteLayout.SetLayoutBounds(BackgroundPlayer, fullBounds);
            AbsoluteLayout.SetLayoutFlags(BackgroundPlayer, AbsoluteLayoutFlags.All);

            // Page loading indicator
            LoadingIndicator = new StackLayout
            {
                Padding = new Thickness(10),
                IsVisible = true,
                Children =
                {
                    new ActivityIndicator
                    {
                        IsRunning = true,
                        IsVisible = true,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand
                    }
                }
            };
            AbsoluteLayout.SetLayoutBounds(LoadingIndicator, fullBounds);
            AbsoluteLayout.SetLayoutFlags(LoadingIndicator, AbsoluteLayoutFlags.All);

            // Call direction
            CallDirectionIcon = new Image
            {
                HeightRequest = 20,
                WidthRequest = 20,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            DisplayName = new Label
            {
                FontSize = 16,
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            CallDirectionLayout = new StackLayout
            {
                Padding = new Thickness(0, 10, 0, 5),
                Spacing = 8,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { CallDirectionIcon, DisplayName }
            };

            // Call thread
            ThreadSubjectLabel = new Label
            {
                TextColor = darkTeal,
                FontSize = 11
            };
            CallThreadLayout = new StackLayout
            {
                IsVisible = false,
                Padding = new Thickness(0, 0, 0, 7),
                Spacing = 5,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Children =
                {
                    new Image
                    {
                        Source = "comments_solid_dark_teal.png",
                        HeightRequest = 12,
                        WidthRequest = 15,
                        VerticalOptions = LayoutOptions.CenterAndExpand
                    },
                    ThreadSubjectLabel
                }
            };

            // Call information
            CallDateLabel = new Label
            {
                FontSize = 14,
                TextColor = Color.Black
            };
            CallTimeLabel = new Label
            {
                FontSize = 11,
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            CallDirectionLabel = new Label
            {
                FontSize = 11,
                TextColor = Color.Black,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            CallInformationLayout = new StackLayout
            {
                Padding = new Thickness(20, 10, 20, 10),
                Spacing = 6,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    CallDateLabel,
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Padding = new Thickness(0),
                        Spacing = 0,
                        Children = { CallTimeLabel, CallDirectionLabel }
                    }
                }
            };

            // Recording information
            RecordingLengthLabel = new Label
            {
                FontSize = 11,
                TextColor = (Color)appResources["TPBlack"],
                HorizontalOptions = LayoutOptions.Start
            };

            RestartRecordingButton = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Source = "step_backward_button.png",
                HeightRequest = 28,
                WidthRequest = 28
            };
            var restartRecordingTap = new TapGestureRecognizer();
            restartRecordingTap.Tapped += RestartRecordingButton_Clicked;
            RestartRecordingButton.GestureRecognizers.Add(restartRecordingTap);

            PlayStatusImage = new CachedImage
            {
                Source = "play_button_light_green.png",
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 28,
                WidthRequest = 28,
                CacheType = FFImageLoading.Cache.CacheType.None
            };
            var playRecordingLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(0),
                Spacing = 0,
                Children = { PlayStatusImage }
            };
            var playRecordingTap = new TapGestureRecognizer();
            playRecordingTap.Tapped += PlayRecordingButton_Clicked;
            playRecordingLayout.GestureRecognizers.Add(playRecordingTap);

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

            RecordingInformationLayout = new StackLayout
            {
                Padding = new Thickness(20, 10, 20, 10),
                Spacing = 15,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                IsVisible = false,
                Children =
                {
                    new StackLayout
                    {
                        Padding = new Thickness(0),
                        Spacing = 5,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Children =
                        {
                            new Label
                            {
                                Text = "Recording",
                                FontSize = 16,
                                TextColor = darkTeal,
                                HorizontalOptions = LayoutOptions.Start
                            },
                            RecordingLengthLabel
                        }
                    },
                    RestartRecordingButton,
                    playRecordingLayout,
                    RecordingButton
                }
            };

            // Transcript error
            TranscriptErrorTitle = new Label
            {
                TextColor = (Color)appResources["TPTeal"],
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            };
            TranscriptErrorSubtitle = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            };
            TranscriptErrorView = new StackLayout
            {
                IsVisible = false,
                Padding = new Thickness(0),
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Padding = new Thickness(20, 15, 20, 15),
                        Spacing = 15,
                        BackgroundColor = barBackground,
                        Orientation = StackOrientation.Horizontal,
                        Children = { TranscriptErrorTitle }
                    },
                    new BoxView
                    {
                        HeightRequest = 1,
                        Color = dividerColor,
                        HorizontalOptions = LayoutOptions.FillAndExpand
                    },
                    new StackLayout
                    {
                        Padding = new Thickness(20),
                        Children = { TranscriptErrorSubtitle }
                    }
                }
            };

            // Transcript search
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

            TranscriptSearchBar = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(20, 7, 20, 7),
                Spacing = 15,
                BackgroundColor = barBackground,
                Orientation = StackOrientation.Horizontal,
                IsVisible = false,
                Children =
                {
                    new Label
                    {
                        Text = "Transcript",
                        TextColor = (Color)appResources["TPTeal"],
                        VerticalOptions = LayoutOptions.Center
                    },
                    new Frame
                    {
                        HasShadow = false,
                        BorderColor = Color.FromRgb(142, 142, 147),
                        BackgroundColor = Color.White,
                        CornerRadius = 12,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Padding = new Thickness(0),
                        HeightRequest = 36,
                        MinimumHeightRequest = 36,
                        Content = new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            VerticalOptions = LayoutOptions.Fill,
                            HorizontalOptions = LayoutOptions.Fill,
                            Spacing = 5,
                            Padding = new Thickness(10, 0, 5, 0),
                            Children =
                            {
                                new Image
                                {
                                    Source = "v_search.png",
                                    HeightRequest = 14
                                },
                                SearchEntry,
                                ClearSearch
                            }
                        }
                    }
                }
            };

            // Transcript list
            TranscriptCollectionView = new CollectionView
            {
                SelectionMode = SelectionMode.Single,
                ItemTemplate = (DataTemplate)Resources["TranscriptSegmentTemplateSelector"]
            };
            TranscriptCollectionView.SelectionChanged += TranscriptCollectionView_SelectionChanged;
            AbsoluteLayout.SetLayoutFlags(TranscriptCollectionView, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(TranscriptCollectionView, fullBounds);

            TranscriptLoadingIndicator = new StackLayout
            {
                Padding = new Thickness(10),
                BackgroundColor = Color.Transparent,
                IsVisible = false,
                Children =
                {
                    new ActivityIndicator
                    {
                        IsRunning = true,
                        IsVisible = true,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand
                    }
                }
            };
            AbsoluteLayout.SetLayoutFlags(TranscriptLoadingIndicator, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(TranscriptLoadingIndicator, fullBounds);

            var transcriptLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Children = { TranscriptCollectionView, TranscriptLoadingIndicator }
            };

            // Action buttons
            ConversationActionIcon = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 23,
                WidthRequest = 20
            };
            ConversationActionLabel = new Label
            {
                FontSize = 16,
                TextColor = (Color)appResources["TPTeal"],
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            var conversationActionLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 8,
                Padding = new Thickness(10, 2, 10, 2),
                Children = { ConversationActionIcon, ConversationActionLabel }
            };
            var conversationActionTap = new TapGestureRecognizer();
            conversationActionTap.Tapped += GotoConversation_Clicked;
            conversationActionLayout.GestureRecognizers.Add(conversationActionTap);

            ConversationActionButton = new Frame
            {
                BackgroundColor = Color.Transparent,
                BorderColor = actionTeal,
                HasShadow = false,
                CornerRadius = 7,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 44,
                Padding = new Thickness(0),
                Content = conversationActionLayout
            };

            var emailRecordLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 8,
                Padding = new Thickness(10, 2, 10, 2),
                Children =
                {
                    new Image
                    {
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        HeightRequest = 17,
                        WidthRequest = 17,
                        Source = "email_square_white.png"
                    },
                    new Label
                    {
                        FontSize = 16,
                        TextColor = Color.White,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        Text = "Email Record"
                    }
                }
            };
            var emailRecordTap = new TapGestureRecognizer();
            emailRecordTap.Tapped += ActionButtonTapped;
            emailRecordLayout.GestureRecognizers.Add(emailRecordTap);

            ActionButtonArea = new StackLayout
            {
                Spacing = 10,
                Padding = new Thickness(15),
                Orientation = StackOrientation.Horizontal,
                IsVisible = false,
                Children =
                {
                    ConversationActionButton,
                    new Frame
                    {
                        BackgroundColor = actionTeal,
                        BorderColor = actionTeal,
                        HasShadow = false,
                        CornerRadius = 7,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.Start,
                        HeightRequest = 44,
                        Padding = new Thickness(0),
                        Content = emailRecordLayout
                    }
                }
            };

            // Call details
            CallDetailsView = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 0,
                BackgroundColor = Color.White,
                Children =
                {
                    CallDirectionLayout,
                    CallThreadLayout,
                    new BoxView { HeightRequest = 1, Color = dividerColor, HorizontalOptions = LayoutOptions.FillAndExpand },
                    CallInformationLayout,
                    new BoxView { HeightRequest = 1, Color = dividerColor, HorizontalOptions = LayoutOptions.FillAndExpand },
                    RecordingInformationLayout,
                    new BoxView { HeightRequest = 1, Color = dividerColor, HorizontalOptions = LayoutOptions.FillAndExpand },
                    TranscriptErrorView,
                    TranscriptSearchBar,
                    new BoxView { HeightRequest = 1, Color = dividerColor, HorizontalOptions = LayoutOptions.FillAndExpand },
                    transcriptLayout,
                    new BoxView { HeightRequest = 1, Color = dividerColor, HorizontalOptions = LayoutOptions.FillAndExpand },
                    ActionButtonArea
                }
            };
            AbsoluteLayout.SetLayoutBounds(CallDetailsView, fullBounds);
            AbsoluteLayout.SetLayoutFlags(CallDetailsView, AbsoluteLayoutFlags.All);

            Content = new AbsoluteLayout
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { BackgroundPlayer, LoadingIndicator, CallDetailsView }
            };
        }
    }
}
