/*
 * Builds the call details page in code: a header, an overlaid body holding a hidden media player,
 * the transcript and play-button view, and error, loading and disconnected panels, then a footer.
 */
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Labels;
using JaltaRix.Rebrand.Xaml.TemplateSelectors;
using JaltaRix.ViewModels.Communication.PhoneCalling;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using JaltaRix.Rebrand.Xaml.Components;

namespace JaltaRix.Rebrand.Pages.Communication.Calling.PhoneCalling
{
    public partial class AndroidCallDetailsPage : BaseSubPage<PhoneCallDetailsPageViewModel>
    {
        /// <summary>
        /// Content is set to the header's stack layout first, because the body and footer are later
        /// appended through its Layout&lt;View&gt; cast; the play button starts disabled.
        /// </summary>
        private void InitializeComponent()
        {
            TranscriptSegmentTemplateSelector = new JaltaRix.Rebrand.Xaml.TemplateSelectors.TranscriptTemplateSelector
            {
                LeftSegment = (DataTemplate)Application.Current.Resources["LeftTranscriptSegment"],
                RightSegment = (DataTemplate)Application.Current.Resources["RightTranscriptSegment"],
                SystemSegment = (DataTemplate)Application.Current.Resources["SystemSegment"],
            };
            this.Resources.Add("TranscriptSegmentTemplateSelector", TranscriptSegmentTemplateSelector);

            #region PageHeader
            this.PageHeader = new Xaml.Components.NavigationHeader
            {
                StyleId = nameof(PageHeader),
                Title = Resx.AppResources.AccountableCallingDetailsHeader,
                BackButtonIsVisible = true,
                InfoIconIsVisible = false,
                ActionIconsVisible = true,
                ActionItem2ResourceId = "ellipsis-purple.svg"
            };
            this.PageHeader.BackButtonEvent += NavHeader_BackButtonEvent;
            this.PageHeader.ActionIcon2Event += NavHeader_OptionsSelected;
            this.Content = new Xaml.BaseStackLayout
            {
                Children =
                {
                    this.PageHeader,
                }
            };
            #endregion

            #region PageBody
            this.PageBody = new AbsoluteLayout
            {
                StyleId = nameof(PageBody)
            };
            (this.Content as Layout<View>).Children.Add(this.PageBody);

            PageBody.HorizontalOptions = LayoutOptions.FillAndExpand;
            PageBody.VerticalOptions = LayoutOptions.FillAndExpand;

            PageBody.BackgroundColor = (Color)Application.Current.Resources["DefaultPageBackgroundColor"];
            #endregion

            #region BackgroundPlayer
            this.BackgroundPlayer = new MediaElement
            {
                StyleId = nameof(BackgroundPlayer),
                IsVisible = false,
                AutoPlay = false,
                IsLooping = false,
                Volume = 1d,
                ShowsPlaybackControls = false
            };
            BackgroundPlayer.MediaEnded += this.BackgroundPlayer_MediaEnded;
            BackgroundPlayer.MediaOpened += this.BackgroundPlayer_MediaOpened;
            BackgroundPlayer.MediaFailed += this.BackgroundPlayer_MediaFailed;
            BackgroundPlayer.PropertyChanged += this.BackgroundPlayer_PropertyChanged;

            BackgroundPlayer.SetValue(AbsoluteLayout.LayoutBoundsProperty, new Rectangle(0, 0, 1, 1));
            BackgroundPlayer.SetValue(AbsoluteLayout.LayoutFlagsProperty, AbsoluteLayoutFlags.All);
            BackgroundPlayer.BackgroundColor = Color.Transparent;
            BackgroundPlayer.SetValue(VisualElement.BackgroundProperty, new SolidColorBrush(Color.Transparent));
            BackgroundPlayer.Speed = 0d;
            PageBody.Children.Add(BackgroundPlayer);
            #endregion

            #region FeatureView
            this.FeatureView = new BaseStackLayout
            {
                StyleId = nameof(FeatureView),
            };
            FeatureView.SetValue(AbsoluteLayout.LayoutBoundsProperty, new Rectangle(0, 0, 1, 1));
            FeatureView.SetValue(AbsoluteLayout.LayoutFlagsProperty, AbsoluteLayoutFlags.All);
            FeatureView.IsVisible = true;
            PageBody.Children.Add(FeatureView);

            FeatureView.SetValue(VisualElement.BackgroundColorProperty, Color.White);

            var headerView = new StackLayout
            {
                Padding = 0,
                Margin = new Thickness(0, 34, 0, 16),
                Spacing = 16,
            };
            headerView.Children.Add(new SVGIcon
            {
                MinimumWidthRequest = 40,
                MinimumHeightRequest = 40,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                ResourceId = "accountable-calling-phone-gradient.svg",
                Margin = new Thickness(0)
            });

            var titleStackLayout = new StackLayout
            {
                Margin = 0,
                Padding = 0,
                Spacing = 10
            };

            CallDetailTitle = new TPPageTitle
            {
                StyleId = nameof(CallDetailTitle),
                FontSize = 20,
                TextColor = (Color)Application.Current.Resources["CallingDetailsTitleTextColor"],
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center
            };
            titleStackLayout.Children.Add(CallDetailTitle);

            CallFailedText = new DetailText
            {
                StyleId = nameof(CallFailedText),
                FontSize = 14,
                Margin = new Thickness(8, 8, 8, 12),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                IsVisible = false,
                Text = Resx.AppResources.AccountableCallingDetailsCallFailedText
            };
            titleStackLayout.Children.Add(CallFailedText);

            MessageThreadView = new StackLayout
            {
                StyleId = nameof(MessageThreadView),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                IsVisible = false,
                Orientation = StackOrientation.Horizontal,
                Spacing = 8,
                Margin = 0
            };
            var viewMessagesTapGestureRecognizer = new TapGestureRecognizer();
            viewMessagesTapGestureRecognizer.Tapped += ViewMessages_Tapped;
            MessageThreadView.GestureRecognizers.Add(viewMessagesTapGestureRecognizer);

            var callingIcon = new SVGIcon
            {
                WidthRequest = 20,
                HeightRequest = 20,
                ResourceId = "new-icon-messages-selected.svg",
                HorizontalOptions = LayoutOptions.Center,
            };
            MessageThreadView.Children.Add(callingIcon);

            CallDetailMessageThreadSubject = new DetailText
            {
                StyleId = nameof(CallDetailMessageThreadSubject),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                FontSize = 16,
                Margin = 0,
                Text = Resx.AppResources.CallDetailsViewMessage
            };
            MessageThreadView.Children.Add(CallDetailMessageThreadSubject);

            titleStackLayout.Children.Add(MessageThreadView);
            headerView.Children.Add(titleStackLayout);

            CallDetailDateTime = new DetailText
            {
                StyleId = nameof(CallDetailDateTime),
                VerticalOptions = LayoutOptions.Center,
                Margin = 0,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 16,
                TextColor = (Color)Application.Current.Resources["NeutralsDarkGray"],
            };
            headerView.Children.Add(CallDetailDateTime);
            FeatureView.Children.Add(headerView);

            CallDetailDuration = new DetailText
            {
                StyleId = nameof(CallDetailDuration),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                FontSize = 16,
                Margin = new Thickness(0, 16),
                TextColor = (Color)Application.Current.Resources["NeutralsDarkGray"],
            };

            UpgradeText = new DetailText
            {
                StyleId = nameof(UpgradeText),
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                FontSize = 14,
                Margin = new Thickness(0, 16, 0, 12),
                Text = Resx.AppResources.AccountableCallingDetailsUpgradeText
            };

            btnUpgradePlan = new PrimaryButton
            {
                StyleId = nameof(btnUpgradePlan),
                Text = "Upgrade plan",
                HorizontalOptions = LayoutOptions.Center
            };
            btnUpgradePlan.Clicked += btnUpgradePlan_Clicked;

            UpgradeView = new BaseStackLayout
            {
                StyleId = nameof(UpgradeView),
                IsVisible = false,
                Children =
                {
                    CallDetailDuration,
                    UpgradeText,
                    btnUpgradePlan,
                }
            };
            FeatureView.Children.Add(UpgradeView);

            TranscriptView = new BaseStackLayout
            {
                StyleId = nameof(TranscriptView),
                Spacing = 10
            };
            TranscriptView.Children.Add(new Separator { Margin = 0 });
            var titleBar = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.Start,
                Padding = 0,
                Margin = new Thickness(16, 0)
            };
            var leftStackLayout = new StackLayout
            {
                Spacing = 2,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(16, 0),
            };

            var title = new TPPageHeader()
            {
                Text = Resx.AppResources.CallDetailsTranscript,
                FontSize = 16,
                Margin = 0,
                Padding = 0,
                FontFamily = "RobotoMedium",
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.NoWrap,
            };
            leftStackLayout.Children.Add(title);

            CallDetailTranscriptDuration = new DetailText()
            {
                StyleId = nameof(CallDetailTranscriptDuration),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 14,
                Margin = 0,
            };
            leftStackLayout.Children.Add(CallDetailTranscriptDuration);
            titleBar.Children.Add(leftStackLayout);
            TranscriptView.Children.Add(titleBar);

            TranscriptSearchBar = new Xaml.Components.SearchBar
            {
                StyleId = nameof(TranscriptSearchBar),
                MinimumHeightRequest = 40,
                Margin = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                PlaceholderText = "Search",
                IsVisible = true,
            };
            TranscriptSearchBar.OnSearchComplete += TranscriptsSearchBar_OnSearchComplete;
            TranscriptSearchBar.OnSearchClear += TranscriptsSearchBar_OnSearchClear;
            titleBar.Children.Add(TranscriptSearchBar);

            var transcriptArea = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };

            #region TranscriptCollectionView
            TranscriptCollectionView = new CollectionView
            {
                StyleId = nameof(TranscriptCollectionView),
                SelectionMode = SelectionMode.Single,
                ItemTemplate = TranscriptSegmentTemplateSelector
            };
            TranscriptCollectionView.SelectionChanged += TranscriptCollectionView_SelectionChanged;
            TranscriptCollectionView.SetValue(AbsoluteLayout.LayoutFlagsProperty, AbsoluteLayoutFlags.All);
            TranscriptCollectionView.SetValue(AbsoluteLayout.LayoutBoundsProperty, new Rectangle(0, 0, 1, 1));
            transcriptArea.Children.Add(TranscriptCollectionView);
            #endregion

            ProcessingLabel = new BCLabel
            {
                StyleId = nameof(ProcessingLabel),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                FontFamily = "RobotoMedium",
                Margin = new Thickness(16, 0),
                Text = Resx.AppResources.AccountableCallingDetailsTranscriptProcessingText,
                FontSize = 18,
            };

            ProcessingLayout = new StackLayout
            {
                StyleId = nameof(ProcessingLayout),
                IsVisible = false,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Spacing = 32,
                Margin = 0,
                Children =
                {
                    new Grid
                    {
                        VerticalOptions = LayoutOptions.Start,
                        Margin = 0,
                        Children =
                        {
                            new CircleBgTemplate
                            {
                                Margin = 0
                            },
                            new MainPageIcon
                            {
                                ResourceId = "sync-gray.svg",
                                WidthRequest = 111,
                                HeightRequest = 111,
                                BrushColor = Color.FromRgb(147, 148, 159)
                            }
                        },
                    },
                    ProcessingLabel
                }
            };
            transcriptArea.Children.Add(ProcessingLayout);

            ProcessingErrorLabel = new BCLabel
            {
                StyleId = nameof(ProcessingErrorLabel),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                FontFamily = "RobotoMedium",
                Margin = new Thickness(16, 0),
                Text = Resx.AppResources.AccountableCallingDetailsTranscriptProcessingErrorText,
                FontSize = 18
            };

            ProcessingErrorLayout = new StackLayout
            {
                StyleId = nameof(ProcessingErrorLayout),
                IsVisible = false,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Spacing = 32,
                Margin = 0,
                Children =
                {
                    new Grid
                    {
                        VerticalOptions = LayoutOptions.Start,
                        Margin = 0,
                        Children =
                        {
                            new CircleBgTemplate
                            {
                                Margin = 0
                            },
                            new MainPageIcon
                            {
                                ResourceId = "bc-icons-fa-error.svg",
                                WidthRequest = 112,
                                HeightRequest = 112,
                                BrushColor = Color.FromRgb(147, 148, 159)
                            }
                        },
                    },
                    ProcessingErrorLabel
                }
            };
            transcriptArea.Children.Add(ProcessingErrorLayout);

            TranscriptView.Children.Add(transcriptArea);
            FeatureView.Children.Add(TranscriptView);
            #endregion

            #region ActionButtonArea
            btnPlay = new PrimaryButton
            {
                StyleId = nameof(btnPlay),
                Text = Resx.AppResources.CallDetailsPlayRecording,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 172,
                MinimumWidthRequest = 172,
                HeightRequest = 40,
                MinimumHeightRequest = 40,
                Margin = new Thickness(0, 15)
            };
            btnPlay.Clicked += PlayRecordingButton_Clicked;
            btnPlay.SetValue(PrimaryButton.IsEnabledProperty, false);

            this.ActionButtonArea = new BaseStackLayout
            {
                StyleId = nameof(ActionButtonArea),
                VerticalOptions = LayoutOptions.End,
                BackgroundColor = (Color)Application.Current.Resources["DefaultPageBackgroundColor"],
                Children =
                {
                    new Separator
                    {
                        Margin = 0,
                        HeightRequest = 1
                    },
                    btnPlay,
                },
            };
            FeatureView.Children.Add(this.ActionButtonArea);
            #endregion

            #region Error View
            this.ErrorView = new Xaml.Components.ErrorView
            {
                StyleId = nameof(ErrorView),
                IsVisible = false
            };
            this.PageBody.Children.Add(this.ErrorView);

            this.LoadingView = new Xaml.Components.LoadingView
            {
                StyleId = nameof(LoadingView),
                IsVisible = false
            };
            this.PageBody.Children.Add(this.LoadingView);

            var disconnectedContent = new Xaml.Components.DisconnectedView();
            disconnectedContent.RefreshEvent += DisconnectedView_RefreshEvent;
            this.DisconnectedView = new BaseStackLayout
            {
                StyleId = nameof(DisconnectedView),
                IsVisible = false,
                Children =
                {
                    disconnectedContent
                }
            };
            this.DisconnectedView.SetValue(AbsoluteLayout.LayoutBoundsProperty, new Rectangle(0, 0, 1, 1));
            this.DisconnectedView.SetValue(AbsoluteLayout.LayoutFlagsProperty, AbsoluteLayoutFlags.All);
            this.PageBody.Children.Add(this.DisconnectedView);
            #endregion

            #region PageFooter
            this.PageFooter = new Xaml.Components.NavigationFooter
            {
                StyleId = nameof(PageFooter),
                SelectedTab = NavigationFooterTabEnum.Calling,
                VerticalOptions = LayoutOptions.End
            };
            (this.Content as Layout<View>).Children.Add(this.PageFooter);
            #endregion
        }
    }
}
