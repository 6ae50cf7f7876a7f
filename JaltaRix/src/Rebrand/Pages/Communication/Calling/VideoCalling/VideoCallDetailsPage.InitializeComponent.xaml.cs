/*
 * Builds the call details page's controls in code, wires their events and registers each under a
 * lookup name.
 */
using JaltaRix.Rebrand.Xaml.Components;
namespace JaltaRix.Rebrand.Pages.Communication.Calling.VideoCalling
{
    public partial class VideoCallDetailsPage : JaltaRix.Rebrand.Xaml.Controls.BaseSubPage<JaltaRix.ViewModels.Communication.VideoCalling.VideoCallingDetailsPageViewModel>
    {
        /// <summary>
        /// The transcript template selector goes into Resources before the collection view fetches
        /// it by that key.
        /// </summary>
        void InitializeComponent()
        {
            object FindStaticResource(string key) =>
                Resources.TryGetValue(key, out var value) ? value : Xamarin.Forms.Application.Current.Resources[key];

            var rootLayout = new JaltaRix.Rebrand.Xaml.BaseStackLayout();

            var transcriptSegmentTemplateSelector = new JaltaRix.Rebrand.Xaml.TemplateSelectors.TranscriptTemplateSelector();
            transcriptSegmentTemplateSelector.LeftSegment = (Xamarin.Forms.DataTemplate)FindStaticResource("LeftTranscriptSegment");
            transcriptSegmentTemplateSelector.RightSegment = (Xamarin.Forms.DataTemplate)FindStaticResource("RightTranscriptSegment");
            transcriptSegmentTemplateSelector.StandardLeftSegment = (Xamarin.Forms.DataTemplate)FindStaticResource("StandardLeftSegment");
            transcriptSegmentTemplateSelector.StandardRightSegment = (Xamarin.Forms.DataTemplate)FindStaticResource("StandardRightSegment");
            Resources.Add("TranscriptSegmentTemplateSelector", transcriptSegmentTemplateSelector);

            var navHeader = new JaltaRix.Rebrand.Xaml.Components.NavigationHeader();
            navHeader.SetValue(JaltaRix.Rebrand.Xaml.Components.NavigationHeader.TitleProperty, JaltaRix.Resx.AppResources.AccountableCallingDetailsHeader);
            navHeader.SetValue(JaltaRix.Rebrand.Xaml.Components.NavigationHeader.BackButtonIsVisibleProperty, true);
            navHeader.BackButtonEvent += NavHeader_BackButtonEvent;
            navHeader.SetValue(JaltaRix.Rebrand.Xaml.Components.NavigationHeader.InfoIconIsVisibleProperty, false);
            navHeader.SetValue(JaltaRix.Rebrand.Xaml.Components.NavigationHeader.ActionIconsVisibleProperty, true);
            navHeader.SetValue(JaltaRix.Rebrand.Xaml.Components.NavigationHeader.ActionItem2ResourceIdProperty, "ellipsis-purple.svg");
            navHeader.ActionIcon2Event += NavHeader_OptionsSelected;
            rootLayout.Children.Add(navHeader);

            var pageBody = new Xamarin.Forms.AbsoluteLayout();
            pageBody.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.FillAndExpand);
            pageBody.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.FillAndExpand);
            pageBody.BackgroundColor = (Xamarin.Forms.Color)FindStaticResource("DefaultPageBackgroundColor");

            var featureView = new JaltaRix.Rebrand.Xaml.BaseStackLayout();
            featureView.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutBoundsProperty, new Xamarin.Forms.Rectangle(0d, 0d, 1d, 1d));
            featureView.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutFlagsProperty, Xamarin.Forms.AbsoluteLayoutFlags.All);
            featureView.SetValue(Xamarin.Forms.VisualElement.IsVisibleProperty, false);
            featureView.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.FillAndExpand);
            featureView.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Xamarin.Forms.Thickness(0d));

            var callSummaryLayout = new Xamarin.Forms.StackLayout();
            callSummaryLayout.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Xamarin.Forms.Thickness(0d));
            callSummaryLayout.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0, 32, 0, 16));
            callSummaryLayout.SetValue(Xamarin.Forms.StackLayout.SpacingProperty, 16d);

            var headerIcon = new JaltaRix.Rebrand.Xaml.Controls.Simples.Images.SVGIcon();
            headerIcon.SetValue(Xamarin.Forms.VisualElement.WidthRequestProperty, 60d);
            headerIcon.SetValue(Xamarin.Forms.VisualElement.MinimumWidthRequestProperty, 60d);
            headerIcon.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 40d);
            headerIcon.SetValue(Xamarin.Forms.VisualElement.MinimumHeightRequestProperty, 40d);
            headerIcon.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.CenterAndExpand);
            headerIcon.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.Start);
            headerIcon.SetValue(JaltaRix.Rebrand.Xaml.Controls.Simples.Images.SVGIcon.ResourceIdProperty, "accountable-calling-video-gradient.svg");
            callSummaryLayout.Children.Add(headerIcon);

            var callDetailTextLayout = new Xamarin.Forms.StackLayout();
            callDetailTextLayout.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Xamarin.Forms.Thickness(16, 0));
            callDetailTextLayout.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0));
            callDetailTextLayout.SetValue(Xamarin.Forms.StackLayout.SpacingProperty, 8d);

            var callDetailTitle = new JaltaRix.Rebrand.Xaml.Controls.Simples.Labels.TPPageTitle();
            callDetailTitle.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.Start);
            callDetailTitle.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.CenterAndExpand);
            callDetailTitle.SetValue(Xamarin.Forms.Label.FontSizeProperty, 20d);
            callDetailTitle.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0d));
            callDetailTextLayout.Children.Add(callDetailTitle);

            var callFailedText = new JaltaRix.Rebrand.Xaml.Controls.Simples.Labels.DetailText();
            callFailedText.SetValue(Xamarin.Forms.Label.FontSizeProperty, 14d);
            callFailedText.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
            callFailedText.SetValue(Xamarin.Forms.Label.HorizontalTextAlignmentProperty, Xamarin.Forms.TextAlignment.Center);
            callFailedText.SetValue(Xamarin.Forms.VisualElement.IsVisibleProperty, false);
            callFailedText.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0, 8, 0, 0));
            callFailedText.SetValue(Xamarin.Forms.Label.TextProperty, JaltaRix.Resx.AppResources.AccountableCallingDetailsCallFailedText);
            callDetailTextLayout.Children.Add(callFailedText);

            var messageThreadView = new Xamarin.Forms.StackLayout();
            messageThreadView.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.CenterAndExpand);
            messageThreadView.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
            messageThreadView.SetValue(Xamarin.Forms.VisualElement.IsVisibleProperty, false);
            messageThreadView.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0d));
            messageThreadView.SetValue(Xamarin.Forms.StackLayout.OrientationProperty, Xamarin.Forms.StackOrientation.Horizontal);
            messageThreadView.SetValue(Xamarin.Forms.StackLayout.SpacingProperty, 8d);
            var messagesTapGesture = new Xamarin.Forms.TapGestureRecognizer();
            messagesTapGesture.Tapped += MessagesLayout_Tapped;
            messageThreadView.GestureRecognizers.Add(messagesTapGesture);

            var mtMessageIcon = new JaltaRix.Rebrand.Xaml.Controls.Simples.Images.SVGIcon();
            mtMessageIcon.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
            mtMessageIcon.SetValue(Xamarin.Forms.VisualElement.MinimumWidthRequestProperty, 20d);
            mtMessageIcon.SetValue(Xamarin.Forms.VisualElement.MinimumHeightRequestProperty, 20d);
            mtMessageIcon.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 20d);
            mtMessageIcon.SetValue(Xamarin.Forms.VisualElement.WidthRequestProperty, 20d);
            mtMessageIcon.SetValue(JaltaRix.Rebrand.Xaml.Controls.Simples.Images.SVGIcon.ResourceIdProperty, "new-icon-messages-selected.svg");
            messageThreadView.Children.Add(mtMessageIcon);

            var callDetailMessageThreadSubject = new JaltaRix.Rebrand.Xaml.Controls.Simples.Labels.DetailText();
            callDetailMessageThreadSubject.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
            callDetailMessageThreadSubject.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
            callDetailMessageThreadSubject.SetValue(Xamarin.Forms.Label.FontSizeProperty, 16d);
            callDetailMessageThreadSubject.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0d));
            callDetailMessageThreadSubject.SetValue(Xamarin.Forms.Label.TextProperty, JaltaRix.Resx.AppResources.CallDetailsViewMessage);
            messageThreadView.Children.Add(callDetailMessageThreadSubject);
            callDetailTextLayout.Children.Add(messageThreadView);

            var callDetailDateTime = new JaltaRix.Rebrand.Xaml.Controls.Simples.Labels.DetailText();
            callDetailDateTime.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.Start);
            callDetailDateTime.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0d));
            callDetailDateTime.SetValue(Xamarin.Forms.Label.PaddingProperty, new Xamarin.Forms.Thickness(0d));
            callDetailDateTime.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.CenterAndExpand);
            callDetailDateTime.SetValue(Xamarin.Forms.Label.FontSizeProperty, 16d);
            callDetailDateTime.TextColor = (Xamarin.Forms.Color)FindStaticResource("NeutralsDarkGray");
            callDetailTextLayout.Children.Add(callDetailDateTime);
            callSummaryLayout.Children.Add(callDetailTextLayout);
            featureView.Children.Add(callSummaryLayout);

            var upgradeView = new JaltaRix.Rebrand.Xaml.BaseStackLayout();
            upgradeView.SetValue(Xamarin.Forms.VisualElement.IsVisibleProperty, false);

            var callDetailDuration = new JaltaRix.Rebrand.Xaml.Controls.Simples.Labels.DetailText();
            callDetailDuration.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.Start);
            callDetailDuration.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.CenterAndExpand);
            callDetailDuration.SetValue(Xamarin.Forms.Label.HorizontalTextAlignmentProperty, Xamarin.Forms.TextAlignment.Center);
            callDetailDuration.SetValue(Xamarin.Forms.Label.FontSizeProperty, 16d);
            callDetailDuration.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0d, 16d));
            callDetailDuration.TextColor = (Xamarin.Forms.Color)FindStaticResource("NeutralsDarkGray");
            upgradeView.Children.Add(callDetailDuration);

            var upgradeText = new JaltaRix.Rebrand.Xaml.Controls.Simples.Labels.DetailText();
            upgradeText.SetValue(Xamarin.Forms.Label.HorizontalTextAlignmentProperty, Xamarin.Forms.TextAlignment.Center);
            upgradeText.SetValue(Xamarin.Forms.Label.FontSizeProperty, 14d);
            upgradeText.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0d, 16d));
            upgradeText.SetValue(Xamarin.Forms.Label.TextProperty, JaltaRix.Resx.AppResources.AccountableCallingDetailsUpgradeText);
            upgradeView.Children.Add(upgradeText);

            var upgradePlanButton = new JaltaRix.Rebrand.Xaml.PrimaryButton();
            upgradePlanButton.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
            upgradePlanButton.SetValue(Xamarin.Forms.Button.TextProperty, JaltaRix.Resx.AppResources.CallingUpgradePlanButton);
            upgradePlanButton.Clicked += btnUpgradePlan_Clicked;
            upgradeView.Children.Add(upgradePlanButton);
            featureView.Children.Add(upgradeView);

            var transcriptView = new JaltaRix.Rebrand.Xaml.BaseStackLayout();
            var transcriptSeparator = new JaltaRix.Rebrand.Xaml.Controls.Simples.Separators.ListViewSeparator();
            transcriptSeparator.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0d));
            transcriptView.Children.Add(transcriptSeparator);

            var transcriptInformationLayout = new Xamarin.Forms.StackLayout();
            transcriptInformationLayout.SetValue(Xamarin.Forms.StackLayout.OrientationProperty, Xamarin.Forms.StackOrientation.Horizontal);
            transcriptInformationLayout.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 40d);
            transcriptInformationLayout.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.Start);
            transcriptInformationLayout.SetValue(Xamarin.Forms.VisualElement.IsVisibleProperty, false);
            transcriptInformationLayout.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Xamarin.Forms.Thickness(0d));
            transcriptInformationLayout.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(16, 10, 16, 0));

            var transcriptTitleLayout = new Xamarin.Forms.StackLayout();
            transcriptTitleLayout.SetValue(Xamarin.Forms.StackLayout.SpacingProperty, 2d);
            transcriptTitleLayout.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Start);
            transcriptTitleLayout.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.Start);
            transcriptTitleLayout.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(16, 0));

            var transcriptHeader = new JaltaRix.Rebrand.Xaml.Controls.Simples.Labels.TPPageHeader();
            transcriptHeader.SetValue(Xamarin.Forms.Label.TextProperty, JaltaRix.Resx.AppResources.CallDetailsTranscript);
            transcriptHeader.SetValue(Xamarin.Forms.Label.FontSizeProperty, 16d);
            transcriptHeader.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0d));
            transcriptHeader.SetValue(Xamarin.Forms.Label.PaddingProperty, new Xamarin.Forms.Thickness(0d));
            transcriptHeader.SetValue(Xamarin.Forms.Label.FontFamilyProperty, "RobotoMedium");
            transcriptHeader.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.Start);
            transcriptHeader.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Start);
            transcriptHeader.SetValue(Xamarin.Forms.Label.LineBreakModeProperty, Xamarin.Forms.LineBreakMode.NoWrap);
            transcriptTitleLayout.Children.Add(transcriptHeader);

            var callDetailTranscriptDuration = new JaltaRix.Rebrand.Xaml.Controls.Simples.Labels.DetailText();
            callDetailTranscriptDuration.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.Start);
            callDetailTranscriptDuration.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Start);
            callDetailTranscriptDuration.SetValue(Xamarin.Forms.Label.FontSizeProperty, 14d);
            callDetailTranscriptDuration.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0d));
            transcriptTitleLayout.Children.Add(callDetailTranscriptDuration);
            transcriptInformationLayout.Children.Add(transcriptTitleLayout);

            var transcriptSearchBar = new JaltaRix.Rebrand.Xaml.Components.SearchBar();
            transcriptSearchBar.SetValue(JaltaRix.Rebrand.Xaml.Components.SearchBar.PlaceholderTextProperty, JaltaRix.Resx.AppResources.CommonSearchText);
            transcriptSearchBar.OnSearchComplete += TranscriptsSearchBar_OnSearchComplete;
            transcriptSearchBar.OnSearchClear += TranscriptsSearchBar_OnSearchClear;
            transcriptSearchBar.SetValue(Xamarin.Forms.VisualElement.MinimumHeightRequestProperty, 40d);
            transcriptSearchBar.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 40d);
            transcriptSearchBar.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0d));
            transcriptSearchBar.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.FillAndExpand);
            transcriptInformationLayout.Children.Add(transcriptSearchBar);
            transcriptView.Children.Add(transcriptInformationLayout);

            var absoluteLayout = new Xamarin.Forms.AbsoluteLayout();
            absoluteLayout.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Fill);
            absoluteLayout.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.Fill);
            absoluteLayout.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0d));

            var transcriptCollectionView = new Xamarin.Forms.CollectionView();
            transcriptCollectionView.SetValue(Xamarin.Forms.SelectableItemsView.SelectionModeProperty, Xamarin.Forms.SelectionMode.Single);
            transcriptCollectionView.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0d, 8));
            transcriptCollectionView.SetValue(Xamarin.Forms.ItemsView.ItemsUpdatingScrollModeProperty, Xamarin.Forms.ItemsUpdatingScrollMode.KeepScrollOffset);
            transcriptCollectionView.ItemTemplate = (Xamarin.Forms.DataTemplate)FindStaticResource("TranscriptSegmentTemplateSelector");
            transcriptCollectionView.SelectionChanged += TranscriptCollectionView_SelectionChanged;
            transcriptCollectionView.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutFlagsProperty, Xamarin.Forms.AbsoluteLayoutFlags.All);
            transcriptCollectionView.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutBoundsProperty, new Xamarin.Forms.Rectangle(0d, 0d, 1d, 1d));
            absoluteLayout.Children.Add(transcriptCollectionView);

            var processingLayout = new Xamarin.Forms.StackLayout();
            processingLayout.SetValue(Xamarin.Forms.VisualElement.IsVisibleProperty, false);
            processingLayout.SetValue(Xamarin.Forms.StackLayout.SpacingProperty, 32d);
            processingLayout.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.StartAndExpand);
            processingLayout.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0, 16, 0, 0));
            var processingIconGrid = new Xamarin.Forms.Grid();
            processingIconGrid.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.Start);
            processingIconGrid.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0d));
            var processingIconBackground = new JaltaRix.Rebrand.Xaml.Controls.Simples.Images.CircleBgTemplate();
            processingIconBackground.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0d));
            processingIconGrid.Children.Add(processingIconBackground);
            var processingIcon = new JaltaRix.Rebrand.Xaml.Controls.Simples.Images.MainPageIcon();
            processingIcon.SetValue(JaltaRix.Rebrand.Xaml.Controls.Simples.Images.SVGIcon.ResourceIdProperty, "sync-gray.svg");
            processingIcon.SetValue(Xamarin.Forms.VisualElement.WidthRequestProperty, 111d);
            processingIcon.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 111d);
            processingIcon.SetValue(JaltaRix.Rebrand.Xaml.Controls.Simples.Images.SVGIcon.BrushColorProperty, new Xamarin.Forms.Color(0.5764706134796143, 0.5803921818733215, 0.6235294342041016, 1));
            processingIconGrid.Children.Add(processingIcon);
            processingLayout.Children.Add(processingIconGrid);

            var processingLabel = new JaltaRix.Rebrand.Xaml.BCLabel();
            processingLabel.SetValue(Xamarin.Forms.Label.HorizontalTextAlignmentProperty, Xamarin.Forms.TextAlignment.Center);
            processingLabel.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
            processingLabel.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.Start);
            processingLabel.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(16, 0));
            processingLabel.SetValue(Xamarin.Forms.Label.TextProperty, JaltaRix.Resx.AppResources.AccountableCallingDetailsTranscriptProcessingText);
            processingLabel.SetValue(Xamarin.Forms.Label.FontSizeProperty, 16d);
            processingLabel.SetValue(Xamarin.Forms.Label.FontFamilyProperty, "RobotoMedium");
            processingLayout.Children.Add(processingLabel);
            absoluteLayout.Children.Add(processingLayout);

            var processingErrorLayout = new Xamarin.Forms.StackLayout();
            processingErrorLayout.SetValue(Xamarin.Forms.VisualElement.IsVisibleProperty, false);
            processingErrorLayout.SetValue(Xamarin.Forms.StackLayout.SpacingProperty, 32d);
            processingErrorLayout.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.StartAndExpand);
            processingErrorLayout.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0, 16, 0, 0));
            var errorIconGrid = new Xamarin.Forms.Grid();
            errorIconGrid.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.Start);
            errorIconGrid.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0d));
            var errorIconBackground = new JaltaRix.Rebrand.Xaml.Controls.Simples.Images.CircleBgTemplate();
            errorIconBackground.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0d));
            errorIconGrid.Children.Add(errorIconBackground);
            var errorIcon = new JaltaRix.Rebrand.Xaml.Controls.Simples.Images.MainPageIcon();
            errorIcon.SetValue(JaltaRix.Rebrand.Xaml.Controls.Simples.Images.SVGIcon.ResourceIdProperty, "bc-icons-fa-error.svg");
            errorIcon.SetValue(Xamarin.Forms.VisualElement.WidthRequestProperty, 112d);
            errorIcon.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 112d);
            errorIcon.SetValue(JaltaRix.Rebrand.Xaml.Controls.Simples.Images.SVGIcon.BrushColorProperty, new Xamarin.Forms.Color(0.5764706134796143, 0.5803921818733215, 0.6235294342041016, 1));
            errorIconGrid.Children.Add(errorIcon);
            processingErrorLayout.Children.Add(errorIconGrid);

            var processingErrorLabel = new JaltaRix.Rebrand.Xaml.BCLabel();
            processingErrorLabel.SetValue(Xamarin.Forms.Label.HorizontalTextAlignmentProperty, Xamarin.Forms.TextAlignment.Center);
            processingErrorLabel.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
            processingErrorLabel.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.Start);
            processingErrorLabel.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(16, 0));
            processingErrorLabel.SetValue(Xamarin.Forms.Label.TextProperty, JaltaRix.Resx.AppResources.AccountableCallingDetailsTranscriptProcessingErrorText);
            processingErrorLabel.SetValue(Xamarin.Forms.Label.FontSizeProperty, 18d);
            processingErrorLabel.SetValue(Xamarin.Forms.Label.FontFamilyProperty, "RobotoMedium");
            processingErrorLayout.Children.Add(processingErrorLabel);
            absoluteLayout.Children.Add(processingErrorLayout);
            transcriptView.Children.Add(absoluteLayout);
            featureView.Children.Add(transcriptView);

            var actionButtonArea = new JaltaRix.Rebrand.Xaml.BaseStackLayout();
            actionButtonArea.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.EndAndExpand);
            actionButtonArea.SetValue(Xamarin.Forms.VisualElement.IsVisibleProperty, true);
            actionButtonArea.BackgroundColor = (Xamarin.Forms.Color)FindStaticResource("DefaultPageBackgroundColor");
            var uriSeparator = new JaltaRix.Rebrand.Xaml.Separator();
            uriSeparator.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0d));
            uriSeparator.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 1d);
            uriSeparator.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.Start);
            actionButtonArea.Children.Add(uriSeparator);
            var playButton = new JaltaRix.Rebrand.Xaml.PrimaryButton();
            playButton.SetValue(Xamarin.Forms.Button.TextProperty, JaltaRix.Resx.AppResources.CallDetailsPlayVideo);
            playButton.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
            playButton.SetValue(JaltaRix.Rebrand.Xaml.PrimaryButton.IsEnabledProperty, false);
            playButton.SetValue(Xamarin.Forms.VisualElement.MinimumHeightRequestProperty, 40d);
            playButton.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 40d);
            playButton.Clicked += PlayVideoButton_Tapped;
            playButton.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0, 15));
            actionButtonArea.Children.Add(playButton);
            featureView.Children.Add(actionButtonArea);
            pageBody.Children.Add(featureView);

            var errorView = new JaltaRix.Rebrand.Xaml.Components.ErrorView();
            errorView.SetValue(Xamarin.Forms.VisualElement.IsVisibleProperty, false);
            pageBody.Children.Add(errorView);

            var disconnectedLayout = new JaltaRix.Rebrand.Xaml.BaseStackLayout();
            disconnectedLayout.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutBoundsProperty, new Xamarin.Forms.Rectangle(0d, 0d, 1d, 1d));
            disconnectedLayout.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutFlagsProperty, Xamarin.Forms.AbsoluteLayoutFlags.All);
            disconnectedLayout.SetValue(Xamarin.Forms.VisualElement.IsVisibleProperty, false);
            var disconnectedContent = new JaltaRix.Rebrand.Xaml.Components.DisconnectedView();
            disconnectedContent.RefreshEvent += DisconnectedView_RefreshEvent;
            disconnectedLayout.Children.Add(disconnectedContent);
            pageBody.Children.Add(disconnectedLayout);

            var loadingView = new JaltaRix.Rebrand.Xaml.Components.LoadingView();
            loadingView.SetValue(Xamarin.Forms.VisualElement.IsVisibleProperty, true);
            pageBody.Children.Add(loadingView);
            rootLayout.Children.Add(pageBody);

            var pageFooter = new JaltaRix.Rebrand.Xaml.Components.NavigationFooter();
            pageFooter.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.End);
            pageFooter.SelectedTab = JaltaRix.Rebrand.Enums.NavigationFooterTabEnum.Calling;
            rootLayout.Children.Add(pageFooter);

            var nameScope = Xamarin.Forms.Internals.NameScope.GetNameScope(this) ?? new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("TranscriptSegmentTemplateSelector", transcriptSegmentTemplateSelector);
            nameScope.RegisterName("PageHeader", navHeader);
            nameScope.RegisterName("PageBody", pageBody);
            nameScope.RegisterName("FeatureView", featureView);
            nameScope.RegisterName("IconHeader", headerIcon);
            nameScope.RegisterName("CallDetailTitle", callDetailTitle);
            nameScope.RegisterName("CallFailedText", callFailedText);
            nameScope.RegisterName("MessageThreadView", messageThreadView);
            nameScope.RegisterName("CallDetailMessageThreadSubject", callDetailMessageThreadSubject);
            nameScope.RegisterName("CallDetailDateTime", callDetailDateTime);
            nameScope.RegisterName("UpgradeView", upgradeView);
            nameScope.RegisterName("CallDetailDuration", callDetailDuration);
            nameScope.RegisterName("UpgradeText", upgradeText);
            nameScope.RegisterName("btnUpgradePlan", upgradePlanButton);
            nameScope.RegisterName("TranscriptView", transcriptView);
            nameScope.RegisterName("TranscriptInformationLayout", transcriptInformationLayout);
            nameScope.RegisterName("CallDetailTranscriptDuration", callDetailTranscriptDuration);
            nameScope.RegisterName("TranscriptSearchBar", transcriptSearchBar);
            nameScope.RegisterName("TranscriptCollectionView", transcriptCollectionView);
            nameScope.RegisterName("ProcessingLayout", processingLayout);
            nameScope.RegisterName("ProcessingLabel", processingLabel);
            nameScope.RegisterName("ProcessingErrorLayout", processingErrorLayout);
            nameScope.RegisterName("ProcessingErrorLabel", processingErrorLabel);
            nameScope.RegisterName("ActionButtonArea", actionButtonArea);
            nameScope.RegisterName("btnPlay", playButton);
            nameScope.RegisterName("ErrorView", errorView);
            nameScope.RegisterName("DisconnectedView", disconnectedLayout);
            nameScope.RegisterName("LoadingView", loadingView);
            nameScope.RegisterName("PageFooter", pageFooter);

            TranscriptSegmentTemplateSelector = transcriptSegmentTemplateSelector;
            PageHeader = navHeader;
            PageBody = pageBody;
            FeatureView = featureView;
            IconHeader = headerIcon;
            CallDetailTitle = callDetailTitle;
            CallFailedText = callFailedText;
            MessageThreadView = messageThreadView;
            CallDetailMessageThreadSubject = callDetailMessageThreadSubject;
            CallDetailDateTime = callDetailDateTime;
            UpgradeView = upgradeView;
            CallDetailDuration = callDetailDuration;
            UpgradeText = upgradeText;
            btnUpgradePlan = upgradePlanButton;
            TranscriptView = transcriptView;
            TranscriptInformationLayout = transcriptInformationLayout;
            CallDetailTranscriptDuration = callDetailTranscriptDuration;
            TranscriptSearchBar = transcriptSearchBar;
            TranscriptCollectionView = transcriptCollectionView;
            ProcessingLayout = processingLayout;
            ProcessingLabel = processingLabel;
            ProcessingErrorLayout = processingErrorLayout;
            ProcessingErrorLabel = processingErrorLabel;
            ActionButtonArea = actionButtonArea;
            btnPlay = playButton;
            ErrorView = errorView;
            DisconnectedView = disconnectedLayout;
            LoadingView = loadingView;
            PageFooter = pageFooter;

            this.SetValue(Xamarin.Forms.ContentPage.ContentProperty, rootLayout);
        }
    }
}
