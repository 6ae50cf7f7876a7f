/*
 * Builds the voicemail history page's view tree in code. Two item templates go into page resources
 * and feed a selector that the collection view uses. A header, a body and a footer stack
 * vertically, and the body overlays feature, error, loading and disconnected views, all hidden at
 * first, so other code must set their visibility.
 */
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.ViewModels;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Labels;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Separators;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Shapes;
using JaltaRix.Rebrand.Xaml.TemplateSelectors;
using JaltaRix.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SearchBar = JaltaRix.Rebrand.Xaml.Components.SearchBar;

namespace JaltaRix.Rebrand.Pages.Communication.Calling
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VoicemailHistoryPage : BaseSubPage<CallingHistoryPageViewModel>
    {
        private NavigationHeader PageHeader;
        private AbsoluteLayout PageBody;
        private BaseStackLayout FeatureView;
        private BaseStackLayout NoVoicemailsView;
        private WarningFrame lblNoVoicemailsPermissionsNotification;
        private BaseStackLayout VoicemailsView;
        private SearchBar VoicemailSearchbar;
        private WarningFrame lblPermissionsNotification;
        private BaseStackLayout EmptySearchResultsView;
        /// <summary>
        /// Middle span of the empty-result sentence; setting its Text puts the search term before
        /// the period.
        /// </summary>
        private Span lblSearchTerm;
        private RefreshView VoicemailCollectionViewRefresher;
        private CollectionView VoicemailCollectionView;
        /// <summary>
        /// Both call buttons start disabled, so code elsewhere must enable them.
        /// </summary>
        private PrimaryButton btnPhoneCall;
        private PrimaryButton btnVideoCall;
        private ErrorView ErrorView;
        private LoadingView LoadingView;
        private BaseStackLayout DisconnectedView;
        private NavigationFooter PageFooter;

        private static T GetStaticResource<T>(string key)
        {
            // Reads app-wide resources, not this page's; the cast throws if the value isn't a T.
            return (T)Application.Current.Resources[key];
        }

        private void InitializeComponent()
        {
            var voicemailTemplate = LoadVoicemailTemplate();
            Resources.Add("VoicemailTemplate", voicemailTemplate);

            var coparentVoicemailTemplate = LoadCoparentVoicemailTemplate();
            Resources.Add("CoparentVoicemailTemplate", coparentVoicemailTemplate);

            var voicemailHistoryTemplateSelector = new VoicemailHistoryTemplateSelector
            {
                VoicemailTemplate = voicemailTemplate,
                CoparentVoicemailTemplate = coparentVoicemailTemplate
            };
            Resources.Add("VoicemailHistoryTemplateSelector", voicemailHistoryTemplateSelector);

            var pageLayout = new PageStackLayout();

            PageHeader = new NavigationHeader();
            PageHeader.SetValue(NavigationHeader.TitleProperty, AppResources.AccountableCallingVoicemailHeader);
            PageHeader.SetValue(NavigationHeader.BackButtonIsVisibleProperty, true);
            PageHeader.BackButtonEvent += NavHeader_BackButtonEvent;
            PageHeader.SetValue(NavigationHeader.InfoIconIsVisibleProperty, false);
            PageHeader.SetValue(NavigationHeader.ActionIconsVisibleProperty, true);
            PageHeader.SetValue(NavigationHeader.ActionItem2ResourceIdProperty, "settings-purple.svg");
            PageHeader.SetValue(NavigationHeader.ActionItem2HeightProperty, 22);
            PageHeader.SetValue(NavigationHeader.ActionItem2WidthProperty, 22);
            PageHeader.ActionIcon2Event += NavHeader_SettingsIconClicked;
            pageLayout.Children.Add(PageHeader);

            PageBody = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = GetStaticResource<Color>("DefaultPageBackgroundColor")
            };

            FeatureView = new BaseStackLayout
            {
                IsVisible = false
            };
            AbsoluteLayout.SetLayoutBounds(FeatureView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(FeatureView, AbsoluteLayoutFlags.All);

            NoVoicemailsView = new BaseStackLayout
            {
                Margin = new Thickness(0, 153, 0, 0),
                IsVisible = false,
                Spacing = 32,
                BackgroundColor = Color.White
            };

            lblNoVoicemailsPermissionsNotification = new WarningFrame
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Start
            };
            NoVoicemailsView.Children.Add(lblNoVoicemailsPermissionsNotification);

            var iconGrid = new Grid();
            iconGrid.Children.Add(new EmptyCircleBackground());
            var callingIcon = new MainPageIcon
            {
                HeightRequest = 128,
                WidthRequest = 128,
                BrushColor = GetStaticResource<Color>("CommonDarkGray")
            };
            callingIcon.SetValue(SVGIcon.ResourceIdProperty, "accountable-calling-dark-gray.svg");
            iconGrid.Children.Add(callingIcon);
            NoVoicemailsView.Children.Add(iconGrid);

            var noVoicemailsTitle = new TPPageTitle
            {
                Text = "No voicemails",
                FontSize = 20,
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Center
            };
            NoVoicemailsView.Children.Add(noVoicemailsTitle);
            FeatureView.Children.Add(NoVoicemailsView);

            VoicemailsView = new BaseStackLayout
            {
                Padding = new Thickness(0),
                Spacing = 0
            };

            var searchLayout = new ListStackLayout
            {
                Margin = new Thickness(16, 16, 16, 0),
                Spacing = 20,
                VerticalOptions = LayoutOptions.StartAndExpand
            };

            VoicemailSearchbar = new SearchBar();
            VoicemailSearchbar.SetValue(SearchBar.PlaceholderTextProperty, "Search");
            VoicemailSearchbar.OnSearchClear += SearchEntry_OnSearchClear;
            VoicemailSearchbar.OnSearchComplete += SearchBar_OnSearchEntryComplete;
            searchLayout.Children.Add(VoicemailSearchbar);

            lblPermissionsNotification = new WarningFrame
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };
            searchLayout.Children.Add(lblPermissionsNotification);
            VoicemailsView.Children.Add(searchLayout);

            EmptySearchResultsView = new BaseStackLayout
            {
                Padding = new Thickness(20),
                IsVisible = false,
                BackgroundColor = Color.White
            };
            AbsoluteLayout.SetLayoutBounds(EmptySearchResultsView, new Rectangle(0, 0, 1, 0.5));
            AbsoluteLayout.SetLayoutFlags(EmptySearchResultsView, AbsoluteLayoutFlags.All);

            lblSearchTerm = new Span
            {
                FontFamily = "RobotoMedium"
            };
            var emptySearchText = new FormattedString();
            emptySearchText.Spans.Add(new Span { Text = "No matching search results for " });
            emptySearchText.Spans.Add(lblSearchTerm);
            emptySearchText.Spans.Add(new Span { Text = "." });

            var emptySearchLabel = new BCLabel
            {
                TextColor = GetStaticResource<Color>("NeutralsCharcoal"),
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Start,
                FormattedText = emptySearchText
            };
            EmptySearchResultsView.Children.Add(emptySearchLabel);
            VoicemailsView.Children.Add(EmptySearchResultsView);

            VoicemailCollectionViewRefresher = new RefreshView
            {
                IsVisible = true,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            VoicemailCollectionViewRefresher.Refreshing += RefreshView_Refreshing;
            AbsoluteLayout.SetLayoutBounds(VoicemailCollectionViewRefresher, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(VoicemailCollectionViewRefresher, AbsoluteLayoutFlags.All);

            VoicemailCollectionView = new CollectionView
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = voicemailHistoryTemplateSelector
            };
            VoicemailCollectionView.SelectionChanged += VoicemailCollectionView_SelectionChanged;
            VoicemailCollectionView.RemainingItemsThreshold = 5;
            VoicemailCollectionView.SelectionMode = SelectionMode.Single;
            VoicemailCollectionView.ItemsUpdatingScrollMode = ItemsUpdatingScrollMode.KeepScrollOffset;
            VoicemailCollectionView.ItemSizingStrategy = ItemSizingStrategy.MeasureFirstItem;

            VoicemailCollectionViewRefresher.Content = VoicemailCollectionView;
            VoicemailsView.Children.Add(VoicemailCollectionViewRefresher);
            FeatureView.Children.Add(VoicemailsView);

            FeatureView.Children.Add(new ListViewSeparator());

            var callButtonsLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.End,
                Spacing = 8,
                HeightRequest = 75
            };

            btnPhoneCall = new PrimaryButton
            {
                Text = AppResources.StartPhoneCallCTA,
                HeightRequest = 40,
                WidthRequest = 172,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(20, 10)
            };
            btnPhoneCall.SetValue(PrimaryButton.IsEnabledProperty, false);
            btnPhoneCall.Clicked += btnStartPhoneCall_Clicked;
            callButtonsLayout.Children.Add(btnPhoneCall);

            btnVideoCall = new PrimaryButton
            {
                Text = AppResources.StartVideoCallCTA,
                HeightRequest = 40,
                WidthRequest = 172,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(20, 10)
            };
            btnVideoCall.SetValue(PrimaryButton.IsEnabledProperty, false);
            btnVideoCall.Clicked += btnStartVideoCall_Clicked;
            callButtonsLayout.Children.Add(btnVideoCall);

            FeatureView.Children.Add(callButtonsLayout);
            PageBody.Children.Add(FeatureView);

            ErrorView = new ErrorView
            {
                IsVisible = false
            };
            PageBody.Children.Add(ErrorView);

            LoadingView = new LoadingView
            {
                IsVisible = false
            };
            PageBody.Children.Add(LoadingView);

            DisconnectedView = new BaseStackLayout
            {
                IsVisible = false
            };
            AbsoluteLayout.SetLayoutBounds(DisconnectedView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(DisconnectedView, AbsoluteLayoutFlags.All);
            var disconnectedContent = new DisconnectedView();
            disconnectedContent.RefreshEvent += DisconnectedView_RefreshEvent;
            DisconnectedView.Children.Add(disconnectedContent);
            PageBody.Children.Add(DisconnectedView);

            pageLayout.Children.Add(PageBody);

            PageFooter = new NavigationFooter
            {
                SelectedTab = NavigationFooterTabEnum.Calling
            };
            pageLayout.Children.Add(PageFooter);

            Content = pageLayout;
        }
    }
}
