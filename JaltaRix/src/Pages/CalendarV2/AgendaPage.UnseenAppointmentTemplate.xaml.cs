/*
 * Builds, in code rather than XAML, the row template that AgendaPage uses to announce a new event
 * or update. Each row is a rounded card with a horizontal teal gradient that holds three parts: a
 * circular badge showing the owner's initials with a small red dot, a fixed message, and a
 * right-pointing chevron. The only data-bound value is the initials text, which comes from the row
 * item's OwnerID through a converter taken from the application's resources.
 */
using JaltaRix.ViewModels.Calendar;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.CalendarV2 {

    public partial class AgendaPage : TPControls.ViewModelContentPage<AgendaPageViewModel> {
        /// <summary>
        /// The factory lambda runs once for each cell the list creates, so every row gets its own
        /// view tree and its own initialsLabel instead of sharing one instance.
        /// </summary>
        public DataTemplate LoadDataTemplate() {
            return new DataTemplate(() => {
                var initialsLabel = new Label {
                    FontSize = 12,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.White,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // The path resolves against each row's BindingContext. If the resource is not an
                // IValueConverter, the `as` cast yields null and the binding shows OwnerID without
                // conversion.
                initialsLabel.SetBinding(Label.TextProperty, new Binding("OwnerID", converter: (Application.Current.Resources["UserToInitialsConverter"] as IValueConverter)));
                // The outer padding of 20 on the left and right and 10 at the bottom makes the
                // vertical gap between stacked cards.
                return new StackLayout {
                    Padding = new Thickness(20, 0, 20, 10),
                    Spacing = 0,
                    Children = {
                        new Frame {
                            // Zero padding lets the gradient reach the rounded corners. Because
                            // the second stop sits at 0.8, the last 20% of the width is solid dark
                            // teal.
                            Padding = new Thickness(0),
                            BorderColor = Color.Transparent,
                            CornerRadius = 4,
                            HasShadow = false,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Background = new LinearGradientBrush {
                                StartPoint = new Point(0, 0),
                                EndPoint = new Point(1, 0),
                                GradientStops = {
                                    new GradientStop { Color = Color.FromRgba(104, 196, 164, 255), Offset = 0.0f },
                                    new GradientStop { Color = Color.FromRgba(10, 105, 104, 255), Offset = 0.8f },
                                }
                            },
                            Content = new StackLayout {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.Center,
                                Padding = new Thickness(16, 10, 0, 10),
                                Orientation = StackOrientation.Horizontal,
                                Spacing = 10,
                                Children = {
                                    new Grid {
                                        // The Grid has no row or column definitions, and all three
                                        // children sit in cell 0,0, so they overlap. Later
                                        // children draw on top, which puts the label over the
                                        // circle and the dot over both.
                                        HorizontalOptions = LayoutOptions.Start,
                                        Padding = new Thickness(0),
                                        Children = {
                                            { new BoxView { // Background
                                                // A 32 by 32 box with a corner radius of 16 (half
                                                // its side) renders as a circle. It uses the same
                                                // colour as the gradient's end stop.
                                                BackgroundColor = Color.FromRgba(10, 105, 104, 255),
                                                HeightRequest = 32,
                                                WidthRequest = 32,
                                                HorizontalOptions = LayoutOptions.Center,
                                                VerticalOptions = LayoutOptions.Center,
                                                CornerRadius = 16
                                            }, 0, 0 },
                                            { initialsLabel, 0, 0 },
                                            { new BoxView { // Update Indicator
                                                // The 7 by 7 box with radius 4 rounds into a dot.
                                                // End/Start alignment pins it to the top-right of
                                                // the 32-unit cell, so it overlaps the circle's
                                                // edge.
                                                BackgroundColor = Color.FromRgba(214, 57, 39, 255),
                                                HeightRequest = 7,
                                                WidthRequest = 7,
                                                HorizontalOptions = LayoutOptions.End,
                                                VerticalOptions = LayoutOptions.Start,
                                                CornerRadius = 4
                                            }, 0, 0 }
                                        }
                                    },
                                    new StackLayout {
                                        Padding = new Thickness(0),
                                        Spacing = 0,
                                        HorizontalOptions = LayoutOptions.FillAndExpand,
                                        VerticalOptions = LayoutOptions.Center,
                                        Children = {
                                            new Label {
                                                // The text is fixed and not bound, so every row
                                                // shows the same message. Its font size is 14 on iOS
                                                // and 11 on other platforms.
                                                Text = "New Event/Update!",
                                                TextColor = Color.White,
                                                FontAttributes = FontAttributes.Bold,
                                                FontSize = ((Device.RuntimePlatform == Device.iOS) ? 14 : 11),
                                                VerticalOptions = LayoutOptions.Center
                                            }
                                        }
                                    },
                                    new StackLayout {
                                        Padding = new Thickness(0, 0, 20, 0),
                                        Spacing = 0,
                                        HorizontalOptions = LayoutOptions.End,
                                        VerticalOptions = LayoutOptions.FillAndExpand,
                                        Children =  {
                                            new Image {
                                                // The 6 by 10 chevron uses CenterAndExpand inside a
                                                // stack that fills the card's height, which centres
                                                // it vertically. The stack's right padding of 20
                                                // keeps it away from the card's edge.
                                                Source = "chevron_right_regular_white",
                                                HeightRequest = 10,
                                                WidthRequest = 6,
                                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                };
            });        
        }
    }
}
