/*
 * Builds the InfoLibrary page's view tree in code. It registers a theme and a converter as page
 * resources, then creates five card templates whose content is built on demand by loader objects,
 * plus a selector that chooses among them for each card. It then nests a header, a body and a
 * footer into the page content. The body is an AbsoluteLayout that stacks the feature, welcome,
 * error, loading and disconnected views. All of them start hidden, so the body shows none until
 * one is made visible.
 */
namespace JaltaRix.Rebrand.Pages.InfoLibrary
{
    using System;
    using System.Linq;

    using JaltaRix.Resx;
    using JaltaRix.Rebrand;
    using JaltaRix.Rebrand.Enums;
    using JaltaRix.Rebrand.ViewModels.Features.InfoLibrary;
    using JaltaRix.Rebrand.Xaml;
    using JaltaRix.Rebrand.Xaml.Components;
    using JaltaRix.Rebrand.Xaml.Controls;
    using JaltaRix.Rebrand.Xaml.Controls.Simples.Pickers;
    using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
    using JaltaRix.Rebrand.Xaml.TemplateSelectors;

    using Xamarin.Forms;

    public partial class InfoLibraryPage : BasePage<InfoLibraryPageViewModel>
    {
        private NavigationHeader PageHeader;
        private AbsoluteLayout PageBody;
        private BaseStackLayout FeatureView;
        private StackLayout TabDropDownLayout;
        private GrayDropDown InfoLibraryTabDropdown;
        private SVGIconButton btnEllipsis;
        private BCLabel InfoLibraryTabLabel;
        private PageStackLayout EmptyView;
        private BCLabelBold EmptyViewLabel;
        private BaseStackLayout InfoLibraryView;
        private ActionBar actionBar;
        private BaseStackLayout FilterAndSortLayout;
        private StackLayout FilterLayout;
        private Span AppliedFilterLabel;
        private StackLayout SortingLayout;
        private Span AppliedSortLabel;
        private PageStackLayout EmptySearchView;
        private BCLabel EmptySearchLabel;
        private Span SearchKeywordLabel;
        private Span SearchTabPrefix;
        private Span SearchTab;
        private BCLabel EmptyFilterResultLabel;
        private BaseStackLayout InfoLibraryLoadingView;
        private RefreshView ViewRefresher;
        private CollectionView InfoLibraryCardCollection;
        private StackLayout ActionButtonArea;
        private PrimaryButton btnAddNewTab;
        private PrimaryButton btnAddNewCard;
        private FeatureWelcomeView WelcomeView;
        private ErrorView ErrorView;
        private LoadingView LoadingView;
        private BaseStackLayout DisconnectedView;

        /// <summary>
        /// Assigns every field above, so they stay null until this method runs. The group header
        /// loader receives its chain of parents, from the collection view up to the page itself.
        /// </summary>
        private void InitializeComponent()
        {
            // LoadDataTemplate (InfoLibraryPage.PrivateCardTemplate.xaml.cs) reads its colours and converter from the page's own Resources.
            Resources.MergedDictionaries.Add(new DraneVelTheme());
            Resources.Add("UserToInitialsConverter", new UserToInitialsConverter());

            var sharingCardTemplate = new DataTemplate();
            ((Xamarin.Forms.Internals.IDataTemplate)sharingCardTemplate).LoadTemplate = new SharingCardTemplateLoader
            {
                parentValues = new object[] { sharingCardTemplate, this },
                root = this
            }.LoadDataTemplate;
            Resources.Add("SharingCardTemplate", sharingCardTemplate);

            var privateCardTemplate = new DataTemplate();
            ((Xamarin.Forms.Internals.IDataTemplate)privateCardTemplate).LoadTemplate = new PrivateCardTemplateLoader
            {
                parentValues = new object[] { privateCardTemplate, this },
                root = this
            }.LoadDataTemplate;
            Resources.Add("PrivateCardTemplate", privateCardTemplate);

            var sharedCardTemplate = new DataTemplate();
            ((Xamarin.Forms.Internals.IDataTemplate)sharedCardTemplate).LoadTemplate = new SharedCardTemplateLoader
            {
                parentValues = new object[] { sharedCardTemplate, this },
                root = this
            }.LoadDataTemplate;
            Resources.Add("SharedCardTemplate", sharedCardTemplate);

            var sharedNewCardTemplate = new DataTemplate();
            ((Xamarin.Forms.Internals.IDataTemplate)sharedNewCardTemplate).LoadTemplate = new SharedNewCardTemplateLoader
            {
                parentValues = new object[] { sharedNewCardTemplate, this },
                root = this
            }.LoadDataTemplate;
            Resources.Add("SharedNewCardTemplate", sharedNewCardTemplate);

            var sharedUpdatedCardTemplate = new DataTemplate();
            ((Xamarin.Forms.Internals.IDataTemplate)sharedUpdatedCardTemplate).LoadTemplate = new SharedUpdatedCardTemplateLoader
            {
                parentValues = new object[] { sharedUpdatedCardTemplate, this },
                root = this
            }.LoadDataTemplate;
            Resources.Add("SharedUpdatedCardTemplate", sharedUpdatedCardTemplate);

            var cardTemplateSelector = new CardTemplateSelector
            {
                SharingCard = sharingCardTemplate,
                PrivateCard = privateCardTemplate,
                SharedCard = sharedCardTemplate,
                SharedNewCard = sharedNewCardTemplate,
                SharedUpdatedCard = sharedUpdatedCardTemplate
            };
            Resources.Add("CardTemplateSelector", cardTemplateSelector);

            var pageLayout = new BaseStackLayout();

            PageHeader = new NavigationHeader();
            PageHeader.SetValue(NavigationHeader.TitleProperty, AppResources.InfoLibraryNavMenuTitle);
            PageHeader.SetValue(NavigationHeader.BackButtonIsVisibleProperty, false);
            PageHeader.SetValue(NavigationHeader.ActionIconsVisibleProperty, true);
            PageHeader.SetValue(NavigationHeader.InfoIconIsVisibleProperty, false);
            PageHeader.InfoIconEvent += InfoButton_TappedAsync;
            pageLayout.Children.Add(PageHeader);

            PageBody = new AbsoluteLayout();
            PageBody.HorizontalOptions = LayoutOptions.FillAndExpand;
            PageBody.VerticalOptions = LayoutOptions.FillAndExpand;

            FeatureView = new BaseStackLayout();
            AbsoluteLayout.SetLayoutBounds(FeatureView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(FeatureView, AbsoluteLayoutFlags.All);
            FeatureView.IsVisible = false;
            FeatureView.BackgroundColor = (Color)Application.Current.Resources["DefaultPageBackgroundColor"];

            var AddNewTabLayout = new StackLayout();
            AddNewTabLayout.Spacing = 16;
            AddNewTabLayout.Margin = new Thickness(16, 16, 16, 12);

            TabDropDownLayout = new StackLayout();
            TabDropDownLayout.Orientation = StackOrientation.Horizontal;
            TabDropDownLayout.Spacing = 4;
            TabDropDownLayout.Margin = new Thickness(0);
            TabDropDownLayout.WidthRequest = 175;
            TabDropDownLayout.HorizontalOptions = LayoutOptions.Start;

            InfoLibraryTabDropdown = new GrayDropDown();
            InfoLibraryTabDropdown.HorizontalOptions = LayoutOptions.Start;
            TabDropDownLayout.Children.Add(InfoLibraryTabDropdown);

            btnEllipsis = new SVGIconButton();
            btnEllipsis.SetValue(SVGIcon.ResourceIdProperty, "ellipsis-vertical-purple.svg");
            btnEllipsis.WidthRequest = 18;
            btnEllipsis.HeightRequest = 18;
            btnEllipsis.Padding = new Thickness(4);
            btnEllipsis.VerticalOptions = LayoutOptions.Center;
            btnEllipsis.HorizontalOptions = LayoutOptions.Start;
            btnEllipsis.SVGIconClickedEvent += TabOptions_Clicked;
            TabDropDownLayout.Children.Add(btnEllipsis);

            AddNewTabLayout.Children.Add(TabDropDownLayout);

            InfoLibraryTabLabel = new BCLabel();
            InfoLibraryTabLabel.FontSize = 22;
            InfoLibraryTabLabel.Margin = new Thickness(0);
            InfoLibraryTabLabel.TextColor = (Color)Application.Current.Resources["NeutralsCharcoal"];
            AddNewTabLayout.Children.Add(InfoLibraryTabLabel);

            FeatureView.Children.Add(AddNewTabLayout);

            EmptyView = new PageStackLayout();
            EmptyView.HorizontalOptions = LayoutOptions.FillAndExpand;
            EmptyView.VerticalOptions = LayoutOptions.CenterAndExpand;
            EmptyView.IsVisible = false;
            EmptyView.Margin = new Thickness(0, -40, 0, 0);

            var EmptyViewNoCards = new BaseStackLayout();
            EmptyViewNoCards.VerticalOptions = LayoutOptions.Center;
            EmptyViewNoCards.Spacing = 32;

            var EmptyViewNoCardsImageLayout = new Grid();
            EmptyViewNoCardsImageLayout.Margin = new Thickness(0);

            var circleBackground = new CircleBgTemplate();
            circleBackground.Margin = new Thickness(0);
            EmptyViewNoCardsImageLayout.Children.Add(circleBackground);

            var GetStartedIcon = new MainPageIcon();
            GetStartedIcon.SetValue(SVGIcon.ResourceIdProperty, "bc-icons-features-info-library-dark-gray.svg");
            GetStartedIcon.HeightRequest = 113;
            GetStartedIcon.WidthRequest = 108;
            GetStartedIcon.Opacity = 0.5;
            EmptyViewNoCardsImageLayout.Children.Add(GetStartedIcon);

            EmptyViewNoCards.Children.Add(EmptyViewNoCardsImageLayout);

            EmptyViewLabel = new BCLabelBold();
            EmptyViewLabel.Margin = new Thickness(0);
            EmptyViewLabel.Text = AppResources.InfoLibraryNoCardsText;
            EmptyViewLabel.TextColor = (Color)Application.Current.Resources["NeutralsCharcoal"];
            EmptyViewLabel.HorizontalOptions = LayoutOptions.Center;
            EmptyViewLabel.HorizontalTextAlignment = TextAlignment.Center;
            EmptyViewLabel.FontSize = 18;

            EmptyViewNoCards.Children.Add(EmptyViewLabel);
            EmptyView.Children.Add(EmptyViewNoCards);
            FeatureView.Children.Add(EmptyView);

            InfoLibraryView = new BaseStackLayout();
            InfoLibraryView.Spacing = 16;

            var ActionBarLayout = new BaseStackLayout();
            ActionBarLayout.Spacing = 8;
            ActionBarLayout.Margin = new Thickness(16, 0);

            actionBar = new ActionBar();
            actionBar.SetValue(ActionBar.ActionIconsVisibleProperty, true);
            actionBar.MinimumHeightRequest = 40;
            actionBar.OnSearchComplete += SearchEntry_Completed;
            actionBar.OnSeachClear += ClearSearchEntry_Clicked;
            actionBar.SetValue(ActionBar.ActionItem1ResourceIdProperty, "filter-slider-purple.svg");
            actionBar.SetValue(ActionBar.ActionItem1HeightProperty, 20);
            actionBar.SetValue(ActionBar.ActionItem1WidthProperty, 20);
            actionBar.ActionIcon1Event += FilterAction_Clicked;
            actionBar.SetValue(ActionBar.ActionItem1IsVisibleProperty, true);
            actionBar.SetValue(ActionBar.ActionItem3ResourceIdProperty, "sorting-descending-purple.svg");
            actionBar.SetValue(ActionBar.ActionItem3HeightProperty, 18);
            actionBar.SetValue(ActionBar.ActionItem3WidthProperty, 16);
            actionBar.ActionIcon3Event += SortingAction_Clicked;
            actionBar.SetValue(ActionBar.ActionItem3IsVisibleProperty, true);

            ActionBarLayout.Children.Add(actionBar);

            FilterAndSortLayout = new BaseStackLayout();
            FilterAndSortLayout.Orientation = StackOrientation.Horizontal;
            FilterAndSortLayout.IsVisible = false;

            var AppliedOptionsLayout = new BaseStackLayout();
            AppliedOptionsLayout.Spacing = 4;

            FilterLayout = new StackLayout();
            FilterLayout.Orientation = StackOrientation.Horizontal;
            FilterLayout.IsVisible = false;
            FilterLayout.Padding = new Thickness(0);
            FilterLayout.Spacing = 8;

            var InfoLibraryLabelWithBold = new BCLabel();
            InfoLibraryLabelWithBold.FontSize = 14;
            InfoLibraryLabelWithBold.Padding = new Thickness(0);
            InfoLibraryLabelWithBold.Margin = new Thickness(0);
            InfoLibraryLabelWithBold.HorizontalOptions = LayoutOptions.StartAndExpand;
            InfoLibraryLabelWithBold.TextColor = (Color)Application.Current.Resources["PageTextFontColor"];

            var FilterTextLabel = new FormattedString();

            var FilterKeywordLabel = new Span();
            FilterKeywordLabel.Text = AppResources.InfoLibraryFilterText;
            FilterTextLabel.Spans.Add(FilterKeywordLabel);

            AppliedFilterLabel = new Span();
            AppliedFilterLabel.FontAttributes = FontAttributes.Bold;
            AppliedFilterLabel.FontSize = 14;
            FilterTextLabel.Spans.Add(AppliedFilterLabel);

            InfoLibraryLabelWithBold.FormattedText = FilterTextLabel;
            FilterLayout.Children.Add(InfoLibraryLabelWithBold);
            AppliedOptionsLayout.Children.Add(FilterLayout);

            SortingLayout = new StackLayout();
            SortingLayout.Orientation = StackOrientation.Horizontal;
            SortingLayout.IsVisible = false;
            SortingLayout.Padding = new Thickness(0);

            var InfoLibraryLabelWithSort = new BCLabel();
            InfoLibraryLabelWithSort.FontSize = 14;
            InfoLibraryLabelWithSort.Padding = new Thickness(0);
            InfoLibraryLabelWithSort.Margin = new Thickness(0);
            InfoLibraryLabelWithSort.HorizontalOptions = LayoutOptions.StartAndExpand;
            InfoLibraryLabelWithSort.TextColor = (Color)Application.Current.Resources["PageTextFontColor"];

            var SortTextLabel = new FormattedString();

            var SortKeywordLabel = new Span();
            SortKeywordLabel.Text = AppResources.InfoLibrarySortText;
            SortTextLabel.Spans.Add(SortKeywordLabel);

            AppliedSortLabel = new Span();
            AppliedSortLabel.FontAttributes = FontAttributes.Bold;
            AppliedSortLabel.FontSize = 14;
            SortTextLabel.Spans.Add(AppliedSortLabel);

            InfoLibraryLabelWithSort.FormattedText = SortTextLabel;
            SortingLayout.Children.Add(InfoLibraryLabelWithSort);
            AppliedOptionsLayout.Children.Add(SortingLayout);

            FilterAndSortLayout.Children.Add(AppliedOptionsLayout);

            var ClearFilterLayout = new StackLayout();
            ClearFilterLayout.Margin = new Thickness(0);
            ClearFilterLayout.Padding = new Thickness(0);
            ClearFilterLayout.HorizontalOptions = LayoutOptions.End;
            ClearFilterLayout.VerticalOptions = LayoutOptions.Start;

            var ClearFilterLabel = new BCLabel();
            ClearFilterLabel.FontSize = 14;
            ClearFilterLabel.Padding = new Thickness(0);
            ClearFilterLabel.Margin = new Thickness(0);
            ClearFilterLabel.HorizontalOptions = LayoutOptions.End;
            ClearFilterLabel.Text = AppResources.InfoLibraryClearFilterText;
            ClearFilterLabel.TextColor = (Color)Application.Current.Resources["PrimaryPurple"];
            ClearFilterLabel.TextDecorations = TextDecorations.Underline;

            var clearFilterTap = new TapGestureRecognizer();
            clearFilterTap.Tapped += ClearAllFilters;
            ClearFilterLabel.GestureRecognizers.Add(clearFilterTap);

            ClearFilterLayout.Children.Add(ClearFilterLabel);
            FilterAndSortLayout.Children.Add(ClearFilterLayout);

            ActionBarLayout.Children.Add(FilterAndSortLayout);
            InfoLibraryView.Children.Add(ActionBarLayout);

            EmptySearchView = new PageStackLayout();
            EmptySearchView.VerticalOptions = LayoutOptions.Start;
            EmptySearchView.IsVisible = false;
            EmptySearchView.Margin = new Thickness(16, 0);

            EmptySearchLabel = new BCLabel();
            EmptySearchLabel.Margin = new Thickness(0);
            EmptySearchLabel.TextColor = (Color)Application.Current.Resources["NeutralsCharcoal"];
            EmptySearchLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            EmptySearchLabel.VerticalOptions = LayoutOptions.Start;
            EmptySearchLabel.FontSize = 16;

            var SearchResultsLabel = new FormattedString();

            var SearchLabel = new Span();
            SearchLabel.Text = AppResources.InfoLibraryEmptySearchResults;
            SearchResultsLabel.Spans.Add(SearchLabel);

            SearchKeywordLabel = new Span();
            SearchKeywordLabel.FontAttributes = FontAttributes.Bold;
            SearchResultsLabel.Spans.Add(SearchKeywordLabel);

            SearchTabPrefix = new Span();
            SearchTabPrefix.Text = " in ";
            SearchResultsLabel.Spans.Add(SearchTabPrefix);

            SearchTab = new Span();
            SearchTab.FontAttributes = FontAttributes.Bold;
            SearchResultsLabel.Spans.Add(SearchTab);

            var EndEmptySearchLabel = new Span();
            EndEmptySearchLabel.Text = ".";
            SearchResultsLabel.Spans.Add(EndEmptySearchLabel);

            EmptySearchLabel.FormattedText = SearchResultsLabel;
            EmptySearchView.Children.Add(EmptySearchLabel);

            EmptyFilterResultLabel = new BCLabel();
            EmptyFilterResultLabel.Margin = new Thickness(0);
            EmptyFilterResultLabel.IsVisible = false;
            EmptyFilterResultLabel.TextColor = (Color)Application.Current.Resources["NeutralsCharcoal"];
            EmptyFilterResultLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            EmptyFilterResultLabel.VerticalOptions = LayoutOptions.Start;
            EmptyFilterResultLabel.Text = AppResources.InfoLibraryEmptyFilterResults;
            EmptyFilterResultLabel.FontSize = 16;
            EmptySearchView.Children.Add(EmptyFilterResultLabel);

            InfoLibraryView.Children.Add(EmptySearchView);

            InfoLibraryLoadingView = new BaseStackLayout();
            InfoLibraryLoadingView.IsVisible = false;

            var NoResultsLoadingView = new LoadingView();
            NoResultsLoadingView.IsVisible = true;
            NoResultsLoadingView.VerticalOptions = LayoutOptions.CenterAndExpand;
            InfoLibraryLoadingView.Children.Add(NoResultsLoadingView);
            InfoLibraryView.Children.Add(InfoLibraryLoadingView);

            ViewRefresher = new RefreshView();
            ViewRefresher.VerticalOptions = LayoutOptions.FillAndExpand;
            ViewRefresher.HorizontalOptions = LayoutOptions.FillAndExpand;
            ViewRefresher.Refreshing += ViewRefresher_OnRefreshing;

            InfoLibraryCardCollection = new CollectionView();
            InfoLibraryCardCollection.HorizontalOptions = LayoutOptions.FillAndExpand;
            InfoLibraryCardCollection.VerticalOptions = LayoutOptions.FillAndExpand;
            InfoLibraryCardCollection.IsGrouped = false;
            InfoLibraryCardCollection.ItemTemplate = cardTemplateSelector;
            InfoLibraryCardCollection.ItemSizingStrategy = ItemSizingStrategy.MeasureAllItems;
            InfoLibraryCardCollection.IsVisible = true;
            InfoLibraryCardCollection.SelectionMode = SelectionMode.Single;
            InfoLibraryCardCollection.ItemsUpdatingScrollMode = ItemsUpdatingScrollMode.KeepLastItemInView;
            InfoLibraryCardCollection.SelectionChanged += InfoLibraryCardCollection_SelectionChanged;
            InfoLibraryCardCollection.BackgroundColor = (Color)Application.Current.Resources["DefaultPageBackgroundColor"];

            var groupHeaderTemplate = new DataTemplate();
            ((Xamarin.Forms.Internals.IDataTemplate)groupHeaderTemplate).LoadTemplate = new CardGroupHeaderTemplateLoader
            {
                parentValues = new object[]
                {
                    groupHeaderTemplate,
                    InfoLibraryCardCollection,
                    ViewRefresher,
                    InfoLibraryView,
                    FeatureView,
                    PageBody,
                    pageLayout,
                    this
                },
                root = this
            }.LoadDataTemplate;
            InfoLibraryCardCollection.GroupHeaderTemplate = groupHeaderTemplate;

            ViewRefresher.Content = InfoLibraryCardCollection;

            InfoLibraryView.Children.Add(ViewRefresher);
            FeatureView.Children.Add(InfoLibraryView);

            ActionButtonArea = new StackLayout();
            ActionButtonArea.Padding = new Thickness(0);
            ActionButtonArea.Margin = new Thickness(0);
            ActionButtonArea.Spacing = 0;
            ActionButtonArea.VerticalOptions = LayoutOptions.End;

            var horizontalSeparator = new Separator();
            horizontalSeparator.Margin = new Thickness(0);
            horizontalSeparator.HeightRequest = 1;

            ActionButtonArea.Children.Add(horizontalSeparator);

            var btnAddNewTabLayout = new StackLayout();
            btnAddNewTabLayout.HorizontalOptions = LayoutOptions.Center;
            btnAddNewTabLayout.VerticalOptions = LayoutOptions.End;
            btnAddNewTabLayout.IsVisible = true;
            btnAddNewTabLayout.Margin = new Thickness(0);
            btnAddNewTabLayout.Padding = new Thickness(0, 16);
            btnAddNewTabLayout.Orientation = StackOrientation.Horizontal;
            btnAddNewTabLayout.Spacing = 8;

            btnAddNewTab = new PrimaryButton();
            btnAddNewTab.Text = AppResources.InfoLibraryNewTabCTA;
            btnAddNewTab.HeightRequest = 40;
            btnAddNewTab.WidthRequest = 172;
            btnAddNewTab.VerticalOptions = LayoutOptions.Center;
            btnAddNewTab.Padding = new Thickness(0, 10);
            btnAddNewTab.Clicked += AddNewTabAsync;
            btnAddNewTab.Margin = new Thickness(0);
            btnAddNewTab.FontSize = 16;

            btnAddNewTabLayout.Children.Add(btnAddNewTab);

            btnAddNewCard = new PrimaryButton();
            btnAddNewCard.Text = AppResources.InfoLibraryNewCardCTA;
            btnAddNewCard.HeightRequest = 40;
            btnAddNewCard.WidthRequest = 172;
            btnAddNewCard.VerticalOptions = LayoutOptions.Center;
            btnAddNewCard.Padding = new Thickness(0, 10);
            btnAddNewCard.Clicked += AddNewCardAsync;
            btnAddNewCard.Margin = new Thickness(0);
            btnAddNewCard.FontSize = 16;

            btnAddNewTabLayout.Children.Add(btnAddNewCard);

            ActionButtonArea.Children.Add(btnAddNewTabLayout);

            FeatureView.Children.Add(ActionButtonArea);
            PageBody.Children.Add(FeatureView);

            WelcomeView = new FeatureWelcomeView();
            WelcomeView.SetValue(FeatureWelcomeView.WelcomeTitleTextProperty, AppResources.InfoLibraryWelcomeTitle);
            WelcomeView.SetValue(FeatureWelcomeView.WelcomeDescriptionTextProperty, AppResources.InfoLibraryWelcomeDescription);
            WelcomeView.SetValue(FeatureWelcomeView.FirstBulletpointTextProperty, AppResources.InfoLibraryWelcomePointOne);
            WelcomeView.SetValue(FeatureWelcomeView.SecondBulletpointTextProperty, AppResources.InfoLibraryWelcomePointTwo);
            WelcomeView.SetValue(FeatureWelcomeView.ThirdBulletpointTextProperty, AppResources.InfoLibraryWelcomePointThree);
            WelcomeView.SetValue(FeatureWelcomeView.FourthBulletpointTextProperty, AppResources.InfoLibraryWelcomePointFour);
            WelcomeView.SetValue(FeatureWelcomeView.FifthBulletpointTextProperty, AppResources.InfoLibraryWelcomePointFive);
            WelcomeView.GetStartedButtonClicked += GetStartedClicked;
            WelcomeView.SetValue(FeatureWelcomeView.WelcomeVideoUrlProperty, "https://media.example/app-video/2023/InfoLibrary.mp4");
            WelcomeView.IsVisible = false;

            PageBody.Children.Add(WelcomeView);

            ErrorView = new ErrorView();
            ErrorView.IsVisible = false;
            PageBody.Children.Add(ErrorView);

            LoadingView = new LoadingView();
            LoadingView.IsVisible = false;
            PageBody.Children.Add(LoadingView);

            DisconnectedView = new BaseStackLayout();
            AbsoluteLayout.SetLayoutBounds(DisconnectedView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(DisconnectedView, AbsoluteLayoutFlags.All);
            DisconnectedView.IsVisible = false;

            var disconnectedContent = new DisconnectedView();
            disconnectedContent.RefreshEvent += DisconnectedView_RefreshEvent;

            DisconnectedView.Children.Add(disconnectedContent);

            PageBody.Children.Add(DisconnectedView);
            pageLayout.Children.Add(PageBody);

            var navigationFooter = new NavigationFooter();
            navigationFooter.SelectedTab = NavigationFooterTabEnum.Menu;
            pageLayout.Children.Add(navigationFooter);

            Content = pageLayout;
        }
    }
}
