/*
 * Builds the payments page's view tree in code: a header, a body whose absolute layout holds the
 * feature view plus disconnected, error and loading views, and a footer. Resources are added first
 * because the list view reads the template selector from them by key. Of the body's views, only
 * the loading view starts visible.
 */
using System;
using System.Collections.Generic;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.ViewModels.Features.Payments;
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

namespace JaltaRix.Rebrand.Pages.Payments
{
	public partial class PaymentsPage : BasePage<PaymentsPageViewModel>
	{
		/// <summary>
		/// The implicit StackLayout style gives the Selected state a transparent background.
		/// </summary>
		private void InitializeComponent()
		{
			Resources.Add("PaymentsTemplateSelector", new PaymentsTemplateSelector());

			var normalState = new VisualState { Name = "Normal" };
			var selectedState = new VisualState { Name = "Selected" };
			selectedState.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent });
			var commonStates = new VisualStateGroup { Name = "CommonStates" };
			commonStates.States.Add(normalState);
			commonStates.States.Add(selectedState);
			var stateGroups = new VisualStateGroupList();
			stateGroups.Add(commonStates);
			var stackLayoutStyle = new Style(typeof(StackLayout));
			stackLayoutStyle.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = stateGroups });
			Resources.Add(stackLayoutStyle);

			PageLayout = new PageStackLayout();

			PageHeader = new NavigationHeader();
			PageHeader.SetValue(NavigationHeader.TitleProperty, "Accountable Payments");
			PageHeader.SetValue(NavigationHeader.BackButtonIsVisibleProperty, false);
			PageHeader.SetValue(NavigationHeader.InfoIconIsVisibleProperty, true);
			PageHeader.InfoIconEvent += PageHeader_InfoIconEvent;
			PageHeader.SetValue(NavigationHeader.ActionIconsVisibleProperty, true);
			PageHeader.SetValue(NavigationHeader.ActionItem2ResourceIdProperty, "icons-fa-purple-bank.svg");
			PageHeader.ActionIcon2Event += PageHeader_ActionIcon1Event;
			PageHeader.SetValue(NavigationHeader.ActionItem2HeightProperty, 21);
			PageHeader.SetValue(NavigationHeader.ActionItem2WidthProperty, 21);
			PageLayout.Children.Add(PageHeader);

			PageBody = new BodyAbsoluteLayout();

			FeatureView = new BaseStackLayout();
			AbsoluteLayout.SetLayoutBounds(FeatureView, new Rectangle(0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags(FeatureView, AbsoluteLayoutFlags.All);
			FeatureView.IsVisible = false;

			MainLayout = new BaseStackLayout();
			MainLayout.IsVisible = false;

			var paymentActivityLabel = new BCLabel();
			paymentActivityLabel.Text = "Payment activity";
			paymentActivityLabel.FontSize = 22;
			paymentActivityLabel.TextColor = FindStaticResource<Color>("NeutralsCharcoal");
			paymentActivityLabel.Margin = new Thickness(16, 32, 16, 16);
			MainLayout.Children.Add(paymentActivityLabel);

			ScheduledPaymentNotification = new Frame();
			ScheduledPaymentNotification.HasShadow = false;
			ScheduledPaymentNotification.BackgroundColor = FindStaticResource<Color>("SecondaryLightBlue");
			ScheduledPaymentNotification.CornerRadius = 13f;
			ScheduledPaymentNotification.MinimumHeightRequest = 54;
			ScheduledPaymentNotification.Padding = new Thickness(16, 6, 16, 6);
			ScheduledPaymentNotification.Margin = new Thickness(16, 0, 16, 16);
			ScheduledPaymentNotification.IsVisible = false;
			var notificationTap = new TapGestureRecognizer();
			notificationTap.Tapped += ScheduledPaymentNotification_OnTapped;
			ScheduledPaymentNotification.GestureRecognizers.Add(notificationTap);

			var notificationLayout = new BaseStackLayout();
			notificationLayout.Spacing = 0;
			notificationLayout.Orientation = StackOrientation.Horizontal;
			notificationLayout.VerticalOptions = LayoutOptions.FillAndExpand;

			var bellIcon = new SVGIcon();
			bellIcon.SetValue(SVGIcon.ResourceIdProperty, "bell-on.svg");
			bellIcon.WidthRequest = 20;
			bellIcon.HeightRequest = 20;
			bellIcon.MinimumWidthRequest = 20;
			bellIcon.MinimumHeightRequest = 20;
			notificationLayout.Children.Add(bellIcon);

			EntryTitleLabel = new BCLabel();
			EntryTitleLabel.TextColor = FindStaticResource<Color>("NeutralsCharcoal");
			EntryTitleLabel.Text = "Reminder: you have an upcoming payment scheduled.";
			EntryTitleLabel.FontSize = 14;
			EntryTitleLabel.FontFamily = "RobotoMedium";
			EntryTitleLabel.VerticalOptions = LayoutOptions.FillAndExpand;
			EntryTitleLabel.VerticalTextAlignment = TextAlignment.Center;
			EntryTitleLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
			EntryTitleLabel.Margin = new Thickness(6, 0, 0, 0);
			EntryTitleLabel.Padding = new Thickness(0);
			notificationLayout.Children.Add(EntryTitleLabel);

			var chevronIcon = new SVGIcon();
			chevronIcon.SetValue(SVGIcon.ResourceIdProperty, "chevron-right-gray.svg");
			chevronIcon.WidthRequest = 6;
			chevronIcon.HeightRequest = 11;
			chevronIcon.MinimumWidthRequest = 6;
			chevronIcon.MinimumHeightRequest = 11;
			chevronIcon.IsVisible = true;
			chevronIcon.HorizontalOptions = LayoutOptions.End;
			notificationLayout.Children.Add(chevronIcon);

			ScheduledPaymentNotification.Content = notificationLayout;
			MainLayout.Children.Add(ScheduledPaymentNotification);

			PaymentsActionBar = new ActionBar();
			PaymentsActionBar.SetValue(ActionBar.PlaceholderTextProperty, "Search payments");
			PaymentsActionBar.SetValue(ActionBar.ActionIconsVisibleProperty, true);
			PaymentsActionBar.MinimumHeightRequest = 40;
			PaymentsActionBar.OnSearchComplete += SearchEntry_Completed;
			PaymentsActionBar.OnSeachClear += ClearSearchEntry_Clicked;
			PaymentsActionBar.SetValue(ActionBar.ActionItem1ResourceIdProperty, "icons-fa-filter-slider.svg");
			PaymentsActionBar.SetValue(ActionBar.ActionItem1HeightProperty, 20);
			PaymentsActionBar.SetValue(ActionBar.ActionItem1WidthProperty, 20);
			PaymentsActionBar.ActionIcon1Event += FilterAction_Clicked;
			PaymentsActionBar.SetValue(ActionBar.ActionItem1IsVisibleProperty, true);
			PaymentsActionBar.SetValue(ActionBar.ActionItem2ResourceIdProperty, "bc-icons-features-calendar-dark-gray.svg");
			PaymentsActionBar.SetValue(ActionBar.ActionItem2HeightProperty, 24);
			PaymentsActionBar.SetValue(ActionBar.ActionItem2WidthProperty, 24);
			PaymentsActionBar.ActionIcon2Event += DateRangeFilter_Clicked;
			PaymentsActionBar.SetValue(ActionBar.ActionItem2IsVisibleProperty, true);
			PaymentsActionBar.SetValue(ActionBar.ActionItem3ResourceIdProperty, "sorting-descending-purple.svg");
			PaymentsActionBar.SetValue(ActionBar.ActionItem3HeightProperty, 18);
			PaymentsActionBar.SetValue(ActionBar.ActionItem3WidthProperty, 16);
			PaymentsActionBar.ActionIcon3Event += SortingAction_Clicked;
			PaymentsActionBar.SetValue(ActionBar.ActionItem3IsVisibleProperty, true);
			PaymentsActionBar.Margin = new Thickness(16, 0);
			MainLayout.Children.Add(PaymentsActionBar);

			var filtersRow = new ListStackLayout();
			filtersRow.Orientation = StackOrientation.Horizontal;
			filtersRow.Margin = new Thickness(16, 4);

			var filterLabels = new ListStackLayout();
			filterLabels.HorizontalOptions = LayoutOptions.FillAndExpand;

			FilterByTypeLabel = new BCLabel();
			FilterByTypeLabel.TextColor = FindStaticResource<Color>("NeutralsCharcoal");
			FilterByTypeLabel.FontSize = 14;
			FilterByTypeLabel.LineBreakMode = LineBreakMode.WordWrap;
			var filterByText = new FormattedString();
			filterByText.Spans.Add(new Span { Text = "Filtering by: ", FontSize = 14 });
			FilterTypeLabel = new Span { FontFamily = "RobotoMedium", FontSize = 14 };
			filterByText.Spans.Add(FilterTypeLabel);
			FilterByTypeLabel.FormattedText = filterByText;
			filterLabels.Children.Add(FilterByTypeLabel);

			SortByTypeLabel = new BCLabel();
			SortByTypeLabel.TextColor = FindStaticResource<Color>("NeutralsCharcoal");
			SortByTypeLabel.FontSize = 14;
			SortByTypeLabel.LineBreakMode = LineBreakMode.WordWrap;
			var sortByText = new FormattedString();
			sortByText.Spans.Add(new Span { Text = "Sort by: ", FontSize = 14 });
			SortTypeLabel = new Span { FontFamily = "RobotoMedium", FontSize = 14 };
			sortByText.Spans.Add(SortTypeLabel);
			SortByTypeLabel.FormattedText = sortByText;
			filterLabels.Children.Add(SortByTypeLabel);

			DateRangeLabel = new BCLabel();
			DateRangeLabel.TextColor = FindStaticResource<Color>("NeutralsCharcoal");
			DateRangeLabel.FontSize = 14;
			DateRangeLabel.LineBreakMode = LineBreakMode.WordWrap;
			DateRangeLabel.IsVisible = false;
			var dateRangeText = new FormattedString();
			dateRangeText.Spans.Add(new Span { Text = "Date range: ", FontSize = 14 });
			DateRangeFilterLabel = new Span { FontFamily = "RobotoMedium", FontSize = 14 };
			dateRangeText.Spans.Add(DateRangeFilterLabel);
			DateRangeLabel.FormattedText = dateRangeText;
			filterLabels.Children.Add(DateRangeLabel);

			filtersRow.Children.Add(filterLabels);

			ClearAllButton = new ListStackLayout();
			ClearAllButton.Orientation = StackOrientation.Horizontal;
			ClearAllButton.HorizontalOptions = LayoutOptions.End;
			var clearAllTap = new TapGestureRecognizer();
			clearAllTap.Tapped += OnClearAllTapped_Async;
			ClearAllButton.GestureRecognizers.Add(clearAllTap);

			ClearAllLabel = new BCLabel();
			ClearAllLabel.TextColor = FindStaticResource<Color>("PrimaryPurple");
			ClearAllLabel.FontSize = 14;
			ClearAllLabel.LineBreakMode = LineBreakMode.WordWrap;
			ClearAllLabel.IsVisible = true;
			ClearAllLabel.TextDecorations = TextDecorations.Underline;
			ClearAllLabel.Text = "Clear all";
			ClearAllButton.Children.Add(ClearAllLabel);

			filtersRow.Children.Add(ClearAllButton);
			MainLayout.Children.Add(filtersRow);

			SearchBarNoResultsLabel = new BCLabel();
			SearchBarNoResultsLabel.TextColor = FindStaticResource<Color>("NeutralsCharcoal");
			SearchBarNoResultsLabel.FontSize = 14;
			SearchBarNoResultsLabel.LineBreakMode = LineBreakMode.WordWrap;
			SearchBarNoResultsLabel.IsVisible = false;
			SearchBarNoResultsLabel.Margin = new Thickness(16, 0);
			var searchNoResultsText = new FormattedString();
			searchNoResultsText.Spans.Add(new Span { Text = "No matching search results for ", FontSize = 14 });
			SearchTermLabel = new Span();
			SearchTermLabel.SetBinding(Span.TextProperty, nameof(PaymentsPageViewModel.SearchFilterTerm));
			SearchTermLabel.FontFamily = "RobotoMedium";
			SearchTermLabel.FontSize = 14;
			searchNoResultsText.Spans.Add(SearchTermLabel);
			searchNoResultsText.Spans.Add(new Span { Text = ".", FontSize = 14 });
			SearchBarNoResultsLabel.FormattedText = searchNoResultsText;
			MainLayout.Children.Add(SearchBarNoResultsLabel);

			FilterNoResultsLabel = new BCLabel();
			FilterNoResultsLabel.TextColor = FindStaticResource<Color>("NeutralsCharcoal");
			FilterNoResultsLabel.FontSize = 14;
			FilterNoResultsLabel.LineBreakMode = LineBreakMode.WordWrap;
			FilterNoResultsLabel.IsVisible = false;
			FilterNoResultsLabel.Margin = new Thickness(16, 0);
			var filterNoResultsText = new FormattedString();
			filterNoResultsText.Spans.Add(new Span { Text = "No results matching filter.", FontSize = 14 });
			FilterNoResultsLabel.FormattedText = filterNoResultsText;
			MainLayout.Children.Add(FilterNoResultsLabel);

			PaymentsCollectionView = new ListView(ListViewCachingStrategy.RetainElement);
			PaymentsCollectionView.HasUnevenRows = true;
			PaymentsCollectionView.SeparatorVisibility = SeparatorVisibility.None;
			PaymentsCollectionView.VerticalOptions = LayoutOptions.FillAndExpand;
			PaymentsCollectionView.HorizontalOptions = LayoutOptions.FillAndExpand;
			PaymentsCollectionView.ItemTemplate = FindStaticResource<DataTemplate>("PaymentsTemplateSelector");
			PaymentsCollectionView.SelectionMode = ListViewSelectionMode.Single;
			PaymentsCollectionView.SetBinding(ListView.ItemsSourceProperty, nameof(PaymentsPageViewModel.CollectionViewSource));
			PaymentsCollectionView.ItemSelected += PaymentsCollectionView_ItemSelected;
			PaymentsCollectionView.IsPullToRefreshEnabled = true;
			PaymentsCollectionView.Refreshing += RefreshView_Refreshing;
			PaymentsCollectionView.BackgroundColor = FindStaticResource<Color>("DefaultPageBackgroundColor");
			MainLayout.Children.Add(PaymentsCollectionView);

			FeatureView.Children.Add(MainLayout);

			NoPaymentActivityLayout = new BaseStackLayout();
			NoPaymentActivityLayout.IsVisible = false;
			NoPaymentActivityLayout.Spacing = 30;
			NoPaymentActivityLayout.Padding = new Thickness(0, 75, 0, 0);

			var noPaymentActivityContent = new ListStackLayout();
			noPaymentActivityContent.VerticalOptions = LayoutOptions.CenterAndExpand;
			noPaymentActivityContent.Spacing = 32;
			noPaymentActivityContent.Margin = new Thickness(0);

			var noPaymentActivityIconGrid = new Grid();
			noPaymentActivityIconGrid.VerticalOptions = LayoutOptions.Center;
			noPaymentActivityIconGrid.Children.Add(new EmptyCircleBackground());
			var paymentsIcon = new MainPageIcon();
			paymentsIcon.SetValue(SVGIcon.ResourceIdProperty, "payments-icon-gray.svg");
			paymentsIcon.HeightRequest = 112;
			paymentsIcon.WidthRequest = 108;
			paymentsIcon.SetValue(SVGIcon.BrushColorProperty, Color.FromRgb(147, 148, 160));
			noPaymentActivityIconGrid.Children.Add(paymentsIcon);
			noPaymentActivityContent.Children.Add(noPaymentActivityIconGrid);

			var noPaymentActivityTitle = new TPPageTitle();
			noPaymentActivityTitle.Text = AppResources.PaymentsNoPaymentActivity;
			noPaymentActivityTitle.FontSize = 18;
			noPaymentActivityTitle.Margin = new Thickness(0);
			noPaymentActivityTitle.VerticalOptions = LayoutOptions.Center;
			noPaymentActivityTitle.HorizontalTextAlignment = TextAlignment.Center;
			noPaymentActivityContent.Children.Add(noPaymentActivityTitle);

			NoPaymentActivityLayout.Children.Add(noPaymentActivityContent);
			FeatureView.Children.Add(NoPaymentActivityLayout);

			ActionButtons = new ListStackLayout();
			ActionButtons.VerticalOptions = LayoutOptions.EndAndExpand;
			ActionButtons.HeightRequest = 74;
			ActionButtons.MinimumHeightRequest = 74;
			ActionButtons.Spacing = 0;
			ActionButtons.Children.Add(new ListViewSeparator());

			var actionButtonsGrid = new BaseGrid();
			actionButtonsGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
			actionButtonsGrid.ColumnDefinitions = new ColumnDefinitionCollection
			{
				new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) },
				new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) }
			};
			actionButtonsGrid.RowDefinitions = new RowDefinitionCollection
			{
				new RowDefinition { Height = new GridLength(74) }
			};
			actionButtonsGrid.ColumnSpacing = 8;
			actionButtonsGrid.Padding = new Thickness(28, 0, 28, 0);

			RequestPaymentButton = new PrimaryButton();
			RequestPaymentButton.Text = AppResources.PaymentsRequest;
			RequestPaymentButton.HeightRequest = 40;
			RequestPaymentButton.WidthRequest = 172;
			RequestPaymentButton.VerticalOptions = LayoutOptions.Center;
			RequestPaymentButton.Padding = new Thickness(20, 10);
			RequestPaymentButton.SetValue(PrimaryButton.IsEnabledProperty, true);
			Grid.SetColumn(RequestPaymentButton, 0);
			RequestPaymentButton.Clicked += RequestPaymentButton_Clicked;
			actionButtonsGrid.Children.Add(RequestPaymentButton);

			PayButton = new PrimaryButton();
			PayButton.Text = AppResources.PaymentsPay;
			PayButton.HeightRequest = 40;
			PayButton.WidthRequest = 172;
			PayButton.VerticalOptions = LayoutOptions.Center;
			PayButton.Padding = new Thickness(20, 10);
			PayButton.SetValue(PrimaryButton.IsEnabledProperty, true);
			Grid.SetColumn(PayButton, 1);
			PayButton.Clicked += PayButton_Clicked;
			actionButtonsGrid.Children.Add(PayButton);

			ActionButtons.Children.Add(actionButtonsGrid);
			FeatureView.Children.Add(ActionButtons);

			PageBody.Children.Add(FeatureView);

			DisconnectedView = new DisconnectedView();
			AbsoluteLayout.SetLayoutBounds(DisconnectedView, new Rectangle(0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags(DisconnectedView, AbsoluteLayoutFlags.All);
			DisconnectedView.RefreshEvent += RefreshView_Refreshing;
			DisconnectedView.IsVisible = false;
			PageBody.Children.Add(DisconnectedView);

			ErrorView = new ErrorView();
			ErrorView.IsVisible = false;
			PageBody.Children.Add(ErrorView);

			LoadingView = new LoadingView();
			LoadingView.IsVisible = true;
			PageBody.Children.Add(LoadingView);

			PageLayout.Children.Add(PageBody);

			PageFooter = new NavigationFooter();
			PageFooter.SelectedTab = NavigationFooterTabEnum.Payments;
			PageLayout.Children.Add(PageFooter);

			Content = PageLayout;
		}

		private T FindStaticResource<T>(string key)
		{
			// Keys are looked up in the page's resources first, then the application's, if one
			// exists.
			if (Resources.TryGetValue(key, out var value)
				|| (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value)))
			{
				// A stored value of another type makes this cast throw.
				return (T)value;
			}

			// A key missing from both dictionaries throws rather than returning a default.
			throw new KeyNotFoundException($"StaticResource not found for key {key}");
		}
	}
}
