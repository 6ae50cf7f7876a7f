/*
 * Builds the Info Library page in code: a tab bar, a search, filter and sort bar, a loading
 * spinner, an empty-state panel and a pull-to-refresh card list. Each card's template is chosen by
 * a CardTemplateSelector from three templates. The constructor builds the layout first and then
 * adds a plus toolbar item. The control fields keep references so other members of the class can
 * change their text and visibility.
 */
using JaltaRix.Classes.Caching;
using JaltaRix.Classes.ECCMembers;
using JaltaRix.Classes.InfoLibrary;
using JaltaRix.ViewModels.InfoLibrary;

using System;
using System.Linq;
using Xamarin.Forms.Xaml;
using JaltaRix.TPControls;
using Xamarin.Forms;
using JaltaRix.Pages.CreateCard.ChildNickname;
using JaltaRix.ViewModels.CreateCard.ChildNickname;
using JaltaRix.ViewModels.Subscription;
using JaltaRix.ViewModels.Subscription.PurchaseConfirmation;
using JaltaRix.ViewModels.Subscription.PurchaseComplete;
using Rg.Plugins.Popup.Services;

using JaltaRix.Classes.Enums.TPNavigation;
using JaltaRix.Classes.TemplateSelectors;
using JaltaRix.TPCommon;

namespace JaltaRix.Pages.InfoLibrary
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoLibraryPage : ViewModelContentPage<InfoLibraryPageViewModel>
    {
        #region Controls
        /// <summary>
        /// These fields stay null until InitializeComponent assigns them.
        /// </summary>
        private Label TabTitleLabel;
        private StackLayout OptionsBarLayout;
        private StackLayout SearchBar;
        private TPEntry SearchEntry;
        private ImageButton ClearSearchEntry;
        private FFImageLoading.Forms.CachedImage SearchIcon;
        private Frame FilterByButton;
        private Frame SortByButton;
        private ActivityIndicator LoadingIndicator;
        private StackLayout EmptyView;
        private Label EmptyViewLabel;
        private Label EmptySearchLabel;
        private BrandButton EmptyViewAddCardButton;
        private RefreshView ViewRefresher;
        private CollectionView InfoLibraryCardCollection;
        #endregion

        #region Constructor
        public InfoLibraryPage()
        {
            // This has to run first, because it creates every control field and the page content.
            InitializeComponent();

            //ToolbarItems
            ToolbarItem ci = new ToolbarItem();
            // The icon is loaded from its file name through ImageSourceConverter.
            ci.SetValue(MenuItem.IconImageSourceProperty, new ImageSourceConverter().ConvertFromInvariantString("plus_regular.png"));
            ci.Priority = 1;
            // The "Add a card" empty-state button uses this same handler, so both start the same
            // action.
            ci.Clicked += CreateToolBarItem_OnClickedAsync;
            
            this.ToolbarItems.Add(ci);
        }
        #endregion

        #region Layout
        /// <summary>
        /// The style has no key, so it applies to every StackLayout on the page and keeps selected
        /// card rows white.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Info Library";

            // Card templates
            DataTemplate sharingCardTemplate = new DataTemplate(LoadSharingCardTemplate);
            Resources.Add("SharingCardTemplate", sharingCardTemplate);
            DataTemplate privateCardTemplate = new DataTemplate(LoadPrivateCardTemplate);
            Resources.Add("PrivateCardTemplate", privateCardTemplate);
            DataTemplate sharedCardTemplate = new DataTemplate(LoadSharedCardTemplate);
            Resources.Add("SharedCardTemplate", sharedCardTemplate);

            CardTemplateSelector cardTemplateSelector = new CardTemplateSelector
            {
                SharingCard = sharingCardTemplate,
                PrivateCard = privateCardTemplate,
                SharedCard = sharedCardTemplate
            };
            Resources.Add("CardTemplateSelector", cardTemplateSelector);

            // Selected items keep a white background
            VisualState normalState = new VisualState { Name = "Normal" };
            VisualState selectedState = new VisualState { Name = "Selected" };
            selectedState.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.White });
            VisualStateGroup commonStates = new VisualStateGroup { Name = "CommonStates" };
            commonStates.States.Add(normalState);
            commonStates.States.Add(selectedState);
            VisualStateGroupList stateGroups = new VisualStateGroupList();
            stateGroups.Add(commonStates);
            Style stackLayoutStyle = new Style(typeof(StackLayout));
            stackLayoutStyle.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = stateGroups });
            Resources.Add(stackLayoutStyle);

            Color tealColor = (Color)Application.Current.Resources["TPTeal"];
            Color backgroundColor = Color.FromHex("#F1F2F4");

            StackLayout rootLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // Tabs bar
            StackLayout tabsBar = new StackLayout
            {
                BackgroundColor = backgroundColor,
                Padding = new Thickness(15, 0, 15, 0),
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 40,
                MinimumHeightRequest = 40,
                Orientation = StackOrientation.Horizontal
            };

            StackLayout tabsButton = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.Transparent,
                Spacing = 4,
                Padding = new Thickness(0, 10, 0, 10)
            };
            TapGestureRecognizer tabsTap = new TapGestureRecognizer();
            tabsTap.Tapped += TabsButton_Clicked;
            tabsButton.GestureRecognizers.Add(tabsTap);
            tabsButton.Children.Add(new FFImageLoading.Forms.CachedImage
            {
                Source = "v_folder",
                VerticalOptions = LayoutOptions.Center
            });
            TabTitleLabel = new Label
            {
                Text = "View All Tabs",
                TextColor = tealColor,
                VerticalOptions = LayoutOptions.Center
            };
            tabsButton.Children.Add(TabTitleLabel);
            tabsButton.Children.Add(new FFImageLoading.Forms.CachedImage
            {
                Source = "arrow_dropdown_teal",
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 10,
                WidthRequest = 10
            });
            tabsBar.Children.Add(tabsButton);

            StackLayout infoButton = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                Padding = new Thickness(10, 0, 0, 0)
            };
            Grid.SetColumn(infoButton, 0);
            TapGestureRecognizer infoTap = new TapGestureRecognizer();
            infoTap.Tapped += InfoButton_Tapped;
            infoButton.GestureRecognizers.Add(infoTap);
            infoButton.Children.Add(new FFImageLoading.Forms.CachedImage
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Source = "info_circle_solid.png",
                HeightRequest = 22,
                WidthRequest = 22
            });
            tabsBar.Children.Add(infoButton);
            rootLayout.Children.Add(tabsBar);

            // Content
            StackLayout contentLayout = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            OptionsBarLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Padding = new Thickness(15, 0, 10, 5),
                Spacing = 3,
                HeightRequest = 38,
                MinimumHeightRequest = 38
            };

            SearchBar = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 38,
                MinimumHeightRequest = 38,
                Padding = new Thickness(0),
                Spacing = 0
            };
            StackLayout searchRow = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            SearchEntry = new TPEntry
            {
                Placeholder = "Search",
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            SearchEntry.Completed += SearchEntry_Completed;
            searchRow.Children.Add(SearchEntry);
            ClearSearchEntry = new ImageButton
            {
                Source = "clear_dark_teal.png",
                Padding = new Thickness(0),
                IsVisible = false,
                BackgroundColor = Color.Transparent,
                HeightRequest = 20,
                WidthRequest = 20
            };
            ClearSearchEntry.Clicked += ClearSearchEntry_Clicked;
            searchRow.Children.Add(ClearSearchEntry);
            SearchIcon = new FFImageLoading.Forms.CachedImage
            {
                Source = "search_dark_teal.png",
                HeightRequest = 20,
                WidthRequest = 20,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                IsVisible = true
            };
            searchRow.Children.Add(SearchIcon);
            SearchBar.Children.Add(searchRow);
            SearchBar.Children.Add(new BoxView
            {
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                BackgroundColor = Color.FromHex("#E2E2E2")
            });
            OptionsBarLayout.Children.Add(SearchBar);

            FilterByButton = new Frame
            {
                Padding = new Thickness(0),
                HasShadow = false,
                HeightRequest = 36,
                WidthRequest = 36,
                MinimumHeightRequest = 36,
                MinimumWidthRequest = 36,
                HorizontalOptions = LayoutOptions.Fill,
                CornerRadius = 18
            };
            TapGestureRecognizer filterTap = new TapGestureRecognizer();
            filterTap.Tapped += FilterByButton_Clicked;
            FilterByButton.GestureRecognizers.Add(filterTap);
            StackLayout filterLayout = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 0,
                HeightRequest = 34,
                WidthRequest = 34,
                MinimumHeightRequest = 34,
                MinimumWidthRequest = 34,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            filterLayout.Children.Add(new FFImageLoading.Forms.CachedImage
            {
                Source = "filter_dark_teal.png",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 20,
                WidthRequest = 20,
                MinimumHeightRequest = 20,
                MinimumWidthRequest = 20
            });
            FilterByButton.Content = filterLayout;
            OptionsBarLayout.Children.Add(FilterByButton);

            SortByButton = new Frame
            {
                Padding = new Thickness(0),
                HasShadow = false,
                HeightRequest = 34,
                WidthRequest = 34,
                MinimumHeightRequest = 34,
                MinimumWidthRequest = 34,
                HorizontalOptions = LayoutOptions.Fill,
                CornerRadius = 18
            };
            TapGestureRecognizer sortTap = new TapGestureRecognizer();
            sortTap.Tapped += SortByButton_Clicked;
            SortByButton.GestureRecognizers.Add(sortTap);
            StackLayout sortLayout = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 0,
                HeightRequest = 36,
                WidthRequest = 36,
                MinimumHeightRequest = 36,
                MinimumWidthRequest = 36,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            sortLayout.Children.Add(new FFImageLoading.Forms.CachedImage
            {
                Source = "unfold_more_dark_teal.png",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 20,
                WidthRequest = 20,
                MinimumHeightRequest = 20,
                MinimumWidthRequest = 20
            });
            SortByButton.Content = sortLayout;
            OptionsBarLayout.Children.Add(SortByButton);
            contentLayout.Children.Add(OptionsBarLayout);

            LoadingIndicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Color = tealColor,
                IsRunning = true,
                IsVisible = true,
                WidthRequest = 20,
                HeightRequest = 20,
                BackgroundColor = Color.Transparent
            };
            contentLayout.Children.Add(LoadingIndicator);

            EmptyView = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(20),
                IsVisible = false,
                Spacing = 15
            };
            EmptyViewLabel = new Label
            {
                Text = "There are no cards in this tab.",
                HorizontalOptions = LayoutOptions.Center,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Start
            };
            EmptyView.Children.Add(EmptyViewLabel);
            EmptySearchLabel = new Label
            {
                Text = "No matching cards",
                HorizontalOptions = LayoutOptions.Center,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Start,
                IsVisible = false
            };
            EmptyView.Children.Add(EmptySearchLabel);
            EmptyViewAddCardButton = new BrandButton
            {
                Text = "Add a card",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                CornerRadius = 0
            };
            EmptyViewAddCardButton.Clicked += CreateToolBarItem_OnClickedAsync;
            EmptyView.Children.Add(EmptyViewAddCardButton);
            contentLayout.Children.Add(EmptyView);

            ViewRefresher = new RefreshView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            ViewRefresher.Refreshing += ViewRefresher_OnRefreshing;

            InfoLibraryCardCollection = new CollectionView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsGrouped = false,
                ItemTemplate = cardTemplateSelector,
                ItemSizingStrategy = ItemSizingStrategy.MeasureAllItems,
                IsVisible = true,
                SelectionMode = SelectionMode.Single,
                ItemsUpdatingScrollMode = ItemsUpdatingScrollMode.KeepLastItemInView,
                BackgroundColor = backgroundColor
            };
            InfoLibraryCardCollection.SelectionChanged += InfoLibraryCardCollection_SelectionChanged;
            InfoLibraryCardCollection.GroupHeaderTemplate = new DataTemplate(LoadGroupHeaderTemplate);
            ViewRefresher.Content = InfoLibraryCardCollection;
            contentLayout.Children.Add(ViewRefresher);
            rootLayout.Children.Add(contentLayout);

            Content = rootLayout;
        }
        #endregion
    }
}
