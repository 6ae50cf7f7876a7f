/*
 * Builds the agenda page in code: appointment templates and a selector, a header bar, loading and
 * empty states, and a grouped refreshable list.
 */
using System;
using FFImageLoading.Forms;
using JaltaRix.ViewModels.Calendar;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.TPControls;
using JaltaRix.Pages.CalendarV2.TemplateSelectors;

namespace JaltaRix.Pages.CalendarV2
{
    public partial class AgendaPage : ViewModelContentPage<AgendaPageViewModel>
    {
        /// <summary>
        /// Resources are registered first, because the selector and the collection later read them
        /// back by key.
        /// </summary>
        private void InitializeComponent()
        {
            Resources.Add("MyAppointmentTemplate", new DataTemplate(LoadAgendaItemTemplate));
            Resources.Add("MyCanceledAppointmentTemplate", new DataTemplate(new AgendaItemTemplateLoader().LoadDataTemplate));
            Resources.Add("CoparentAppointmentTemplate", new DataTemplate(LoadAgendaItemTemplate));
            Resources.Add("CoparentCanceledAppointmentTemplate", new DataTemplate(new AgendaItemTemplateLoader().LoadDataTemplate));
            Resources.Add("UnseenAppointmentTemplate", LoadDataTemplate());
            Resources.Add("AppointmentTemplateSelector", new AppointmentTemplateSelector
            {
                MyAppointment = (DataTemplate)Resources["MyAppointmentTemplate"],
                MyCanceledAppointment = (DataTemplate)Resources["MyCanceledAppointmentTemplate"],
                CoparentAppointment = (DataTemplate)Resources["CoparentAppointmentTemplate"],
                CoparentCanceledAppointment = (DataTemplate)Resources["CoparentCanceledAppointmentTemplate"],
                UnseenAppointment = (DataTemplate)Resources["UnseenAppointmentTemplate"]
            });
            Resources.Add(new Style(typeof(StackLayout))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = VisualStateManager.VisualStateGroupsProperty,
                        Value = new VisualStateGroupList
                        {
                            new VisualStateGroup
                            {
                                Name = "CommonStates",
                                States =
                                {
                                    new VisualState { Name = "Normal" },
                                    new VisualState
                                    {
                                        Name = "Selected",
                                        Setters =
                                        {
                                            new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.White }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            });

            this.Title = "Calendar";
            NavigationPage.SetHasNavigationBar(this, false);
            this.BackgroundColor = Color.FromHex("#0D6869");

            StackLayout rootLayout = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White
            };

            Grid mainGrid = new Grid
            {
                BackgroundColor = Color.FromHex("#0D6869"),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                HeightRequest = 44,
                MinimumHeightRequest = 44,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(44, GridUnitType.Absolute) }
                }
            };

            TapGestureRecognizer hamburgerTap = new TapGestureRecognizer();
            hamburgerTap.Tapped += Hamburger_Clicked;

            StackLayout hamburgerMenu = new StackLayout
            {
                Padding = new Thickness(20, 0, 0, 0),
                Spacing = 0,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.Transparent,
                Children =
                {
                    new Image
                    {
                            Source = new FileImageSource { File = "bars_regular.png" },
                            WidthRequest = 18,
                            HeightRequest = 18,
                            VerticalOptions = LayoutOptions.CenterAndExpand
                    }
                },
                GestureRecognizers =
                {
                    hamburgerTap
                }
            };
            mainGrid.Children.Add(hamburgerMenu, 0, 0);


            Label calendarLabel = new Label
            {
                Text = "Calendar",
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            mainGrid.Children.Add(calendarLabel, 1, 0);

            NotificationButton = new Image
            {
                Source = new FileImageSource { File = "bell_solid.png" },
                WidthRequest = 20,
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            TapGestureRecognizer notificationsTap = new TapGestureRecognizer();
            notificationsTap.Tapped += Notifications_OnClickedAsync;

            StackLayout rightMenu = new StackLayout
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0),
                Spacing = 0,
                BackgroundColor = Color.Transparent,
                Children =
                {
                    new StackLayout
                    {
                        Padding = new Thickness(10, 0, 10, 0),
                        Spacing = 0,
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.Fill,
                        BackgroundColor = Color.Transparent,
                        Children =
                        {
                            NotificationButton
                        },
                        GestureRecognizers =
                        {
                            notificationsTap
                        }
                    }
                }
            };

            var createEventButton = new Image
            {
                Source = new FileImageSource { File = "plus_regular.png" },
                WidthRequest = 20,
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            TapGestureRecognizer createEventTap = new TapGestureRecognizer();
            createEventTap.Tapped += CreateEvent_OnClickedAsync;

            rightMenu.Children.Add(new StackLayout
            {
                Padding = new Thickness(10, 0, 20, 0),
                Spacing = 0,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.Transparent,
                Children =
                {
                    createEventButton
                },
                GestureRecognizers =
                {
                    createEventTap
                }
            });


            mainGrid.Children.Add(rightMenu, 2, 0);

            rootLayout.Children.Add(mainGrid);

            AgendaMonthLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = (Color)Xamarin.Forms.Application.Current.Resources["TPTeal"],
                FontAttributes = FontAttributes.Bold,
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };

            TapGestureRecognizer navigationTap = new TapGestureRecognizer();
            navigationTap.Tapped += Navigation_Tapped;

            TapGestureRecognizer infoTap = new TapGestureRecognizer();
            infoTap.Tapped += InfoButton_Tapped;

            StackLayout monthHeaderLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Color.FromHex("#F1F2F4"),
                HeightRequest = 40,
                Padding = new Thickness(20, 0, 0, 0),
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        VerticalOptions = LayoutOptions.Fill,
                        Spacing = 5,
                        Padding = new Thickness(0),
                        Orientation = StackOrientation.Horizontal,
                        Children =
                    {
                        AgendaMonthLabel,
                        new CachedImage
                        {
                            Source = new FileImageSource{ File = "arrow_dropdown_teal" },
                            VerticalOptions = LayoutOptions.Center,
                            HeightRequest = 10,
                            WidthRequest = 10
                        }
                    },
                    GestureRecognizers =
                    {
                        navigationTap
                    }
                    },
                    new StackLayout
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions =  LayoutOptions.End,
                        Padding = new Thickness(10, 0, 15, 0),
                        Children =
                        {
                            new CachedImage{Source = new FileImageSource { File = "info_circle_solid.png" }, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand, HeightRequest = 22, WidthRequest = 22}
                        },
                        GestureRecognizers =
                        {
                            infoTap
                        }
                    },
                }
            };

            rootLayout.Children.Add(monthHeaderLayout);

            StackLayout contentLayout = new StackLayout();

            contentLayout.Padding = new Thickness(0);
            contentLayout.Margin = new Thickness(0);
            contentLayout.VerticalOptions = LayoutOptions.FillAndExpand;
            contentLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            contentLayout.BackgroundColor = Color.White;
            LoadingIndicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Color = Color.Blue,
                IsRunning = true,
                IsVisible = true,
                WidthRequest = 20,
                HeightRequest = 20
            };
            contentLayout.Children.Add(LoadingIndicator);

            EmptyMessageTitleLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
            };

            EmptyMessageDescriptionLabel = new Label();

            EmptyMessage = new StackLayout
            {
                Padding = new Thickness(15),
                IsVisible = false,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    new StackLayout
                    {
                        Padding = 5,
                        Orientation = StackOrientation.Horizontal,
                        Spacing = 2.5,
                        VerticalOptions = LayoutOptions.StartAndExpand,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        TranslationX = -8,
                        Children =
                        {
                            new Label
                            {
                                Text = "\uE910",
                                TextColor = (Color)Application.Current.Resources["NavigationAccentColor"],
                                Style = (Style)Application.Current.Resources["FontIcon"],
                                FontSize = 20,
                                HorizontalTextAlignment = TextAlignment.End

                            },
                            EmptyMessageTitleLabel
                        }
                    },
                    new Frame
                    {
                        HasShadow = false,
                        VerticalOptions = LayoutOptions.Start,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        BackgroundColor = Color.FromHex("#EAF2F4"),
                        BorderColor = Color.Transparent,
                        Content = new StackLayout
                        {
                            Padding = 0,
                            Spacing = 10,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            VerticalOptions = LayoutOptions.StartAndExpand,
                             Children =
                            {
                                EmptyMessageDescriptionLabel
                            }
                        },
                    }
                }
            };
            AbsoluteLayout.SetLayoutBounds(EmptyMessage, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(EmptyMessage, AbsoluteLayoutFlags.All);

            contentLayout.Children.Add(EmptyMessage);

            BrandButton emptyViewCreateEventButton = new BrandButton
            {
                Text = "Create Event",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                CornerRadius = 0
            };
            emptyViewCreateEventButton.Clicked += CreateEvent_OnClickedAsync;

            EmptyView = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = 20,
                IsVisible = false,
                Spacing = 15,
                Children =
                {
                    new Label
                    {
                            Text = "There are no events for this month.",
                            HorizontalOptions = LayoutOptions.Center,
                            FontAttributes = FontAttributes.Bold,
                            VerticalOptions = LayoutOptions.Start
                    },
                    emptyViewCreateEventButton
                }
            };

            contentLayout.Children.Add(EmptyView);

            ViewRefresher = new Xamarin.Forms.RefreshView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            ViewRefresher.Refreshing += ViewRefresher_OnRefreshing;

            AgendaCollection = new Xamarin.Forms.CollectionView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsGrouped = true,
                ItemTemplate = (DataTemplate)this.Resources["AppointmentTemplateSelector"],
                ItemSizingStrategy = ItemSizingStrategy.MeasureAllItems,
                IsVisible = true,
                SelectionMode = SelectionMode.Single,
                ItemsUpdatingScrollMode = ItemsUpdatingScrollMode.KeepLastItemInView,
                GroupHeaderTemplate = new DataTemplate(() =>
                {
                    StackLayout navigationLayout = new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        VerticalOptions = LayoutOptions.Fill,
                        Spacing = 5,
                        Padding = new Thickness(0),
                        Orientation = StackOrientation.Horizontal,
                        Children =
                    {
                        new Label
                        {
                            TextColor = (Color)Application.Current.Resources["NavigationAccentColor"],
                            FontAttributes = FontAttributes.Bold,
                            Padding = new Thickness(0),
                            Margin = new Thickness(0),
                            HorizontalOptions = LayoutOptions.Center,
                            VerticalOptions = LayoutOptions.CenterAndExpand
                        },
                        new CachedImage
                        {
                            Source = new FileImageSource{ File = "arrow_dropdown_teal" },
                            VerticalOptions = LayoutOptions.Center,
                            HeightRequest = 10,
                            WidthRequest = 10
                        }
                    },
                        GestureRecognizers =
                    {
                        new TapGestureRecognizer
                        {
                            Command = new Command(() =>
                                                  {
                                                      Navigation_Tapped(this, EventArgs.Empty);
                                                  })
                        }
                    }
                    };
                    ((Label)navigationLayout.Children[0]).SetBinding(Label.TextProperty, "GroupTitle");

                    StackLayout groupHeaderLayout = new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.Fill,
                        BackgroundColor = Color.FromHex("#F1F2F4"),
                        HeightRequest = 40,
                        Padding = new Thickness(20, 0, 0, 0),
                        Spacing = 0,
                        Orientation = StackOrientation.Horizontal,
                        Children =
                    {

                        navigationLayout,
                        new StackLayout
                        {
                            Padding = new Thickness(10, 0, 15, 0),
                            HorizontalOptions = LayoutOptions.End,
                            VerticalOptions = LayoutOptions.Center,
                             Children =
                            {
                                new CachedImage{AutomationId = "InfoButtonImage",Source = new FileImageSource { File = "info_circle_solid.png" }, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand, HeightRequest = 22, WidthRequest = 22}
                            },
                            GestureRecognizers =
                            {
                                new TapGestureRecognizer
                                {
                                    Command = new Command(() =>
                                    {
                                        InfoButton_Tapped(this, EventArgs.Empty);
                                    })
                                }
                            }
                        }
                    }
                    };
                    return groupHeaderLayout;
                })
            };
            AgendaCollection.SelectionChanged += AgendaCollection_SelectionChanged;

            ViewRefresher.Content = AgendaCollection;

            contentLayout.Children.Add(ViewRefresher);

            rootLayout.Children.Add(contentLayout);

            Content = rootLayout;
        }
    }
}
