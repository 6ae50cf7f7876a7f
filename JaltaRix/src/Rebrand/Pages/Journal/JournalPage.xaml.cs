/*
 * Builds the journal page's layout in code: a searchable, refreshable entry list with a count
 * footer, plus hidden empty, welcome, disconnected, error and loading overlays.
 */
using System;
using System.Linq;
using Acr.UserDialogs;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.ViewModels.Features.Journal;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.TemplateSelectors;
using JaltaRix.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Rebrand.Xaml.Components;

namespace JaltaRix.Rebrand.Pages.Journal;

public partial class JournalPage : BasePage<JournalPageViewModel>
{
	/// <summary>
	/// The two entry templates are added to Resources before the selector, because the selector
	/// reads them back by key.
	/// </summary>
	private void InitializeComponent()
	{
		PageLayout = new Xaml.PageStackLayout();
		PageHeader = new Xaml.Components.NavigationHeader();
		PageBody = new Xaml.BodyAbsoluteLayout();
		FeatureView = new Xaml.BaseStackLayout();
		PageFooter = new Xaml.Components.NavigationFooter();

		this.Title = "Journal";
		this.BackgroundColor = (Color) App.Current.Resources["BasePageColor"];
		NavigationPage.SetHasNavigationBar(this, false);
		
		// LoadDataTemplate (JournalPage.EntryTemplate.xaml.cs) reads its colours and converter from the page's own Resources.
		this.Resources.MergedDictionaries.Add(new DraneVelTheme());
		this.Resources.Add("JournalUtcToLocalDateConverter", new JournalUtcToLocalDateConverter());
		
		this.Resources.Add("JournalEntryTemplate", new DataTemplate(LoadDataTemplate));
		
		this.Resources.Add("JournalEntryWithAttachmentsTemplate", new DataTemplate(new JournalItemTemplate { parentValues = new object[] { this } }.LoadDataTemplate));
		
		this.Resources.Add("JournalTemplateSelector", new JaltaRix.Rebrand.Xaml.TemplateSelectors.JournalTemplateSelector
		{
			JournalEntryTemplate = (DataTemplate)Resources["JournalEntryTemplate"],
			JournalEntryWithAttachmentsTemplate = (DataTemplate)Resources["JournalEntryWithAttachmentsTemplate"]
		});
		
		PageHeader.Title = AppResources.JournalNavHeaderTitle;
		PageHeader.BackButtonIsVisible = false;
		
		PageHeader.InfoIconIsVisible = false;
		PageHeader.InfoIconEvent += PageHeader_InfoIconEvent;
		
		PageHeader.ActionIconsVisible = false;
		PageHeader.ActionItem2ResourceId = "add-new-purple.svg";
		PageHeader.ActionIcon2Event += NewEntryBtn_ClickedAsync;
		PageLayout.Children.Add(PageHeader);
		FeatureView.SetValue(AbsoluteLayout.LayoutBoundsProperty, new Rectangle(0,0,1,1));
		FeatureView.SetValue(AbsoluteLayout.LayoutFlagsProperty, AbsoluteLayoutFlags.All);
		FeatureView.IsVisible = true;
		
		
		var listLayout = new Xaml.ListStackLayout()
		{
			Padding = new Thickness(17, 12, 17, 12)
		};
		
		//Search functionality
		JournalHistorySearchBar = new Xaml.Components.SearchBar
		{
			PlaceholderText = AppResources.JournalSearchPlaceholderText
		};
		JournalHistorySearchBar.OnSearchComplete += JournalHistorySearchBar_OnSearchComplete;
		JournalHistorySearchBar.OnSearchClear += JournalHistorySearchBar_OnSearchClear;
		JournalHistorySearchBar.IsVisible = true;
		listLayout.Children.Add(JournalHistorySearchBar);

		NoResultsLabel = new Xaml.CenteredLabel()
		{
			FontSize = 14,
			TextColor = (Color) Application.Current.Resources["NeutralsCharcoal"],
			HorizontalTextAlignment = TextAlignment.Start,
			HorizontalOptions = LayoutOptions.Start,
			Margin = new Thickness(0, 30, 16, 0),
			IsVisible = false
		};
		
		SearchKeywordLabel = new Span
		{
			FontSize = 14, 
			FontFamily = "RobotoMedium",
		};
		
		var FormattedString = new FormattedString()
		{
			Spans = 
			{ 
				new Span
				{
					Text = "No matching search results for ",
					FontSize = 14, 
				},
				SearchKeywordLabel,
				new Span
				{
					Text = ".",
					FontSize = 14,
				}
			}
		};
		
		NoResultsLabel.FormattedText = FormattedString;
		
		listLayout.Children.Add(NoResultsLabel);
		FeatureView.Children.Add(listLayout);

		JournalListViewRefresher = new Xamarin.Forms.RefreshView
		{
			VerticalOptions = LayoutOptions.FillAndExpand,
			HorizontalOptions = LayoutOptions.FillAndExpand
		};
		JournalListViewRefresher.Refreshing += RefreshView_Refreshing;
		JournalListCollectionView = new Xamarin.Forms.CollectionView()
		{
			VerticalOptions = LayoutOptions.FillAndExpand,
			HorizontalOptions = LayoutOptions.FillAndExpand,
			ItemTemplate = (DataTemplate)this.Resources["JournalTemplateSelector"],
			SelectionMode = SelectionMode.Single,
		};
		JournalListCollectionView.SelectionChanged += JournalListView_SelectionChangedAsync;
		
		var JournalListFooterLayout = new StackLayout
		{
			Padding = new Thickness(0),
			Margin = new Thickness(0)
		};
		
		EntriesCountLabel = new Xaml.BCLabel
		{
			HorizontalOptions = LayoutOptions.Center,
			HorizontalTextAlignment = TextAlignment.Center,
			TextColor = (Color) App.Current.Resources["NeutralsCharcoal"],
			FontSize = 16,
			FontFamily = "RobotoMedium",
			Padding = new Thickness(0, 32, 0, 102),
			Margin = new Thickness(0)
		};
		
		JournalListFooterLayout.Children.Add(EntriesCountLabel);
		
		JournalListCollectionView.Footer = JournalListFooterLayout;

		JournalListViewRefresher.Content = JournalListCollectionView;
		
		FeatureView.Children.Add(JournalListViewRefresher);

		PageBody.Children.Add(FeatureView);
		
		NoEntriesView = new Xaml.BaseStackLayout
		{
			IsVisible = false,
			Spacing = 30,
			Padding = new Thickness(0,88,0,0)
		};

		var NoEntriesIconsStack = new Grid();
		NoEntriesIconsStack.Children.Add(new Xaml.Controls.Simples.Images.CircleBgTemplate());

		NoEntriesIconsStack.Children.Add(new Xaml.Controls.Simples.Images.MainPageIcon
		{
			ResourceId = "journal-dark-gray.svg",
			HeightRequest = 109,
			WidthRequest = 111,
		});
		NoEntriesView.Children.Add(NoEntriesIconsStack);
		
		NoEntriesView.Children.Add(new Xaml.Controls.Simples.Labels.TPPageTitle
		{
			Text = AppResources.NoJournalEntriesTitle,
			FontSize = 20,
			Margin = new Thickness(0),
			HorizontalTextAlignment = TextAlignment.Center
		});
		
		
		NoEntriesView.Children.Add(new Xaml.PrimaryButton()
		{
			Text = AppResources.NewJournalEntryBtnLabel,
			WidthRequest = 160,
			HorizontalOptions = LayoutOptions.Center,
			FontFamily = "RobotoMedium"
		});
		((Xaml.PrimaryButton)NoEntriesView.Children.Last()).Clicked += NewEntryBtn_ClickedAsync;

		PageBody.Children.Add(NoEntriesView);
		
		WelcomeView = new Xaml.Components.FeatureWelcomeView()
		{
			WelcomeTitleText = "Welcome to Personal Journal!",
			WelcomeDescriptionText = AppResources.JournalWelcomeDescriptionText,
			WelcomeVideoUrl = "https://media.example/app-video/2023/Journal.mp4",
			IsVisible = false
		};
		WelcomeView.GetStartedButtonClicked += FeatureWelcomeView_OnGetStartedClicked;

		PageBody.Children.Add(WelcomeView);

		DisconnectedView = new Xaml.Components.DisconnectedView
		{
			ShowRefreshButton = false,
			IsVisible = false
		};
		
		PageBody.Children.Add(DisconnectedView);
		
		ErrorView = new Xaml.Components.ErrorView
		{
			IsVisible = false
		};

		PageBody.Children.Add(ErrorView);
		
		LoadingView = new Xaml.Components.LoadingView
		{
			IsVisible = false
		};

		PageBody.Children.Add(LoadingView);
		
		PageLayout.Children.Add(PageBody);
		
		PageFooter.SelectedTab = NavigationFooterTabEnum.Menu;
		PageLayout.Children.Add(PageFooter);

		Content = PageLayout;
	}
}
