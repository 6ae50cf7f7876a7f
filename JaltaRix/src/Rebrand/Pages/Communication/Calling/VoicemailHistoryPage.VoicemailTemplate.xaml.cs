/*
 * Builds the row template for a voicemail list as code-based Xamarin.Forms views instead of XAML,
 * and resolves colors from the running application's resource dictionary. LoadVoicemailTemplate
 * returns a DataTemplate whose factory builds a fresh view tree for each row. Its bindings use
 * CallingLogItem member names, so each row's BindingContext must expose those properties.
 * GetColorResource is called while each row is being built, so Application.Current and its color
 * keys must already exist by then.
 */
using Acr.UserDialogs;
using AutoMapper;
using JaltaRix.Helpers;
using JaltaRix.Models;
using JaltaRix.Models.Calling;
using JaltaRix.Resx;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.Helpers;
using JaltaRix.Rebrand.ViewModels;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Labels;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Separators;
using Xamarin.CommunityToolkit.Markup;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Communication.Calling
{
    public partial class VoicemailHistoryPage : BaseSubPage<CallingHistoryPageViewModel>
    {
        #region Views

        /// <summary>
        /// The lambda runs once for every row the list creates, so the local grid and every child
        /// are new per row and never shared between rows. Bindings use nameof, so renaming a
        /// CallingLogItem property updates the path here; removing one leaves a path that no longer
        /// matches.
        /// </summary>
        private DataTemplate LoadVoicemailTemplate() => new DataTemplate(() =>
        {
            // The unseen dot and the avatar share the single cell of this grid. The avatar is
            // added later, so it is drawn over the dot where they overlap. The avatar's initials
            // come from CallerName, and IsCurrentUser is set to false for every row.
            Grid grid = new Grid
            {
                Children =
                {
                    new Ellipse
                    {
                        // A 6×6 red dot, shown only while IsUnseen is true. The -12 left margin
                        // pulls it 12 units to the left of the grid's start, past the avatar's
                        // left edge and into the 16-unit row padding, so it reads as a marker
                        // beside the avatar.
                        HeightRequest = 6,
                        WidthRequest = 6,
                        Fill = (Brush) new BrushTypeConverter().ConvertFromInvariantString("Red"),
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Start,
                        Margin = new Thickness(-12, 0, 0, 0)
                    }.Bind(IsVisibleProperty, nameof(CallingLogItem.IsUnseen)),
                    new UserAvatarNew
                    {
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalOptions = LayoutOptions.Fill
                    }.Bind(UserAvatarNew.InitialsProperty, nameof(CallingLogItem.CallerName))
                    .Invoke(avatar => avatar.IsCurrentUser = false)
                }
            };

            // The outer vertical stack holds the 70-high content row above the separator, with a
            // 71-unit height request and 16 units of horizontal padding. Its minimum height
            // request matches, so the row asks not to shrink below 71.
            return new ListStackLayout
            {
                HeightRequest = 71,
                MinimumHeightRequest = 71,
                Padding = new Thickness(16, 0),
                Children =
                {
                    new ListStackLayout
                    {
                        // Horizontal row of three parts, 16 units apart: the avatar grid, a middle
                        // column with the call length and a detail line, and a right-hand group
                        // with the date and a chevron. The middle column uses StartAndExpand, so
                        // it takes the spare width and pushes the right-hand group to the end.
                        HeightRequest = 70,
                        MinimumHeightRequest = 70,
                        Orientation = StackOrientation.Horizontal,
                        Spacing = 16,
                        Children =
                        {
                            grid,
                            new ListStackLayout
                            {
                                VerticalOptions = LayoutOptions.Center,
                                HorizontalOptions = LayoutOptions.StartAndExpand,
                                Children =
                                {
                                    new BCLabel
                                    {
                                        // Shows CallLength at size 16 with no bold or italic. Its
                                        // text color is set only by the two triggers below. If
                                        // MissedCall matches neither "False" nor "True", neither
                                        // setter applies and the label keeps its default text
                                        // color.
                                        VerticalOptions = LayoutOptions.Center,
                                        HorizontalOptions = LayoutOptions.StartAndExpand
                                    }
                                    .Bind(BCLabel.TextProperty, nameof(CallingLogItem.CallLength))
                                    .Invoke(label => label.FontSize = 16)
                                    .Invoke(label => label.FontAttributes = FontAttributes.None)
                                    .Invoke(label => label.Triggers.Add(new DataTrigger(typeof(Label))
                                    {
                                        Binding = new Binding(nameof(CallingLogItem.MissedCall)),
                                        Value = "False",
                                        Setters =
                                        {
                                            new Setter
                                            {
                                                // The color is read once, when the row is built.
                                                // Color is a struct, so the setter holds a copy, and
                                                // a later change to the resource does not recolor
                                                // existing rows.
                                                Property = Label.TextColorProperty,
                                                Value = GetColorResource("CallingCellTextColor")
                                            }
                                        }
                                    }))
                                    .Invoke(label => label.Triggers.Add(new DataTrigger(typeof(Label))
                                    {
                                        Binding = new Binding(nameof(CallingLogItem.MissedCall)),
                                        Value = "True",
                                        Setters =
                                        {
                                            new Setter
                                            {
                                                // Missed calls get their own resource color, so a
                                                // missed voicemail stands out from the others only
                                                // by the color of its length text.
                                                Property = Label.TextColorProperty,
                                                Value = GetColorResource("CallingCellMissedCallTextColor")
                                            }
                                        }
                                    })),
                                    new ListStackLayout
                                    {
                                        Orientation = StackOrientation.Horizontal,
                                        VerticalOptions = LayoutOptions.Center,
                                        HorizontalOptions = LayoutOptions.StartAndExpand,
                                        Spacing = 4,
                                        Padding = new Thickness(0),
                                        Children =
                                        {
                                            new SVGIcon()
                                                .Invoke(svg => svg.ResourceId = "new-icon-messages.svg")
                                                .Invoke(svg => svg.BrushColor = GetColorResource("PrimaryPurple"))
                                                .Invoke(svg => svg.WidthRequest = 14)
                                                .Invoke(svg => svg.HeightRequest = 14)
                                                .Bind(VisualElement.IsVisibleProperty, nameof(CallingLogItem.HasMessageThread)),
                                            new DetailText
                                            {
                                                Text = "Video",
                                                Margin = new Thickness(0),
                                                FontSize = 12,
                                                FontFamily = "RobotoMedium",
                                                TextColor = GetColorResource("CallingCellDateTextColor")
                                            },
                                        }
                                    }.Invoke(layout => Grid.SetColumn(layout, 1))
                                }
                            },
                            new ListStackLayout
                            {
                                Spacing = 16,
                                Orientation = StackOrientation.Horizontal,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                HorizontalOptions = LayoutOptions.End,
                                Children =
                                {
                                    new BCLabel{
                                        // Right-aligned DisplayDate at size 14 in RobotoMedium,
                                        // followed by a fixed 6×11 gray chevron. This whole group
                                        // uses End alignment, so it stays against the right
                                        // padding however wide the middle column grows.
                                        VerticalOptions = LayoutOptions.Center,
                                        HorizontalOptions = LayoutOptions.End,
                                    }
                                    .Bind(BCLabel.TextProperty, nameof(CallingLogItem.DisplayDate))
                                    .Invoke(label => label.FontSize = 14)
                                    .Invoke(label => label.VerticalOptions = LayoutOptions.Center)
                                    .Invoke(label => label.HorizontalOptions = LayoutOptions.End)
                                    .Invoke(label => label.TextColor = GetColorResource("CallingCellTypeTextColor"))
                                    .Invoke(label => label.FontFamily = "RobotoMedium"),
                                    new SVGIcon()
                                        .Invoke(svg => svg.ResourceId = "chevron-right-gray.svg")
                                        .Invoke(svg => svg.HorizontalOptions = LayoutOptions.End)
                                        .Invoke(svg => svg.VerticalOptions = LayoutOptions.Center)
                                        .Invoke(svg => svg.WidthRequest = 6)
                                        .Invoke(svg => svg.HeightRequest = 11)
                                }
                            }
                        }
                    },
                    new ListViewSeparator
                    {
                        Margin = new Thickness(56,0,0,0)
                    }
                }
            };
        });

        /// <summary>
        /// Looks up the key in the application-level dictionary and casts the result to Color. A
        /// missing key makes the indexer throw, and a non-Color value makes the cast throw, either
        /// one while the row is being built. There is no fallback color.
        /// </summary>
        private static Color GetColorResource(string key) => (Color) Application.Current.Resources[key];

        #endregion
    }
}
