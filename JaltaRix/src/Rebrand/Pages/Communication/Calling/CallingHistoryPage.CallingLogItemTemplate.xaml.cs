/*
 * Builds, in code, the view tree for one row of the call-history list and binds it to a
 * CallingLogItem. LoadDataTemplate creates an avatar, a status label, a message row, a date label
 * and a chevron, then nests them in stack layouts with a separator below. Colors come from
 * application-wide resources through FindResource, so those keys must already be in
 * Application.Current.Resources when a row is built. Each binding resolves against the binding
 * context the list gives the returned root.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using JaltaRix.Models.Calling;
using JaltaRix.Rebrand.ViewModels;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Labels;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Separators;
using JaltaRix.Rebrand.Xaml.TemplateSelectors;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Communication.Calling
{
    public partial class CallingHistoryPage : BasePage<CallingHistoryPageViewModel>
    {
        private sealed partial class CallingLogItemTemplate
        {
            /// <summary>
            /// Each call builds a new, independent set of views, so rows never share controls. The
            /// object return type fits the Func&lt;object&gt; loader shape a Xamarin.Forms
            /// DataTemplate uses.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var avatar = new UserAvatarNew()
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.Fill
                };
                // The initials property receives the caller name unchanged, with no converter.
                // IsCurrentUser is fixed to false for every row.
                avatar.SetBinding(UserAvatarNew.InitialsProperty, new Binding(nameof(CallingLogItem.CallerName)));
                avatar.IsCurrentUser = false;

                var statusLabel = new BCLabel()
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                statusLabel.SetBinding(Label.TextProperty, new Binding(nameof(CallingLogItem.CallStatus)));
                statusLabel.FontSize = 16;
                statusLabel.FontAttributes = FontAttributes.None;
                // These two triggers choose the status color from MissedCall: false gives
                // CallingCellTextColor and true gives CallingCellMissedCallTextColor. If
                // MissedCall is null or absent on the item, neither trigger fires and the label
                // keeps its default color. The path is a plain string rather than nameof, so the
                // compiler will not catch a rename.
                statusLabel.Triggers.Add(new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("MissedCall"),
                    Value = false,
                    Setters =
                    {
                        new Setter()
                        {
                            // The resource is looked up once, when the row is built, not when the
                            // trigger fires.
                            Property = Label.TextColorProperty,
                            Value = FindResource("CallingCellTextColor")
                        }
                    }
                });
                statusLabel.Triggers.Add(new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("MissedCall"),
                    Value = true,
                    Setters =
                    {
                        new Setter()
                        {
                            Property = Label.TextColorProperty,
                            Value = FindResource("CallingCellMissedCallTextColor")
                        }
                    }
                });

                // FindResource returns object, so this cast throws if the PrimaryPurple resource
                // is not a Color. A missing key fails in the dictionary lookup before the cast is
                // reached.
                var messageIcon = new SVGIcon()
                {
                    ResourceId = "new-icon-messages.svg",
                    WidthRequest = 14,
                    HeightRequest = 14,
                    BrushColor = (Color)FindResource("PrimaryPurple")
                };
                // Only the icon follows HasMessageThread. The "Phone" text beside it shows on
                // every row, so a row without a thread still keeps its second line.
                messageIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(CallingLogItem.HasMessageThread)));

                var messageRow = new ListStackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Spacing = 4,
                    Padding = 0,
                    Children =
                    {
                        messageIcon,
                        new DetailText()
                        {
                            Text = "Phone",
                            Margin = new Thickness(0,0,0,0),
                            FontSize = 12,
                            TextColor = (Color)FindResource("CallingCellDateTextColor")
                        }
                    }
                };
                Grid.SetColumn(messageRow, 1);

                var dateLabel = new BCLabel();
                // The date text is shown exactly as DisplayDate gives it, since this binding sets
                // no converter or string format.
                dateLabel.SetBinding(Label.TextProperty, new Binding(nameof(CallingLogItem.DisplayDate)));
                dateLabel.VerticalOptions = LayoutOptions.Center;
                dateLabel.HorizontalOptions = LayoutOptions.End;
                dateLabel.FontSize = 14;
                // Like the other resource casts, this one needs CallingCellTypeTextColor to be a
                // Color, or building the row fails.
                dateLabel.TextColor = (Color)FindResource("CallingCellTypeTextColor");
                dateLabel.FontFamily = "RobotoMedium";

                // The outer height of 71 sits one unit above the inner row's 70, leaving room for
                // the separator beneath it. Thickness(16, 0) pads 16 on the left and right and
                // nothing above or below. Inside, the middle column uses StartAndExpand to take
                // the leftover width. The date and chevron stay pinned to the end. The separator's
                // left margin of 56 offsets it from the row's left edge.
                var stackLayout = new ListStackLayout()
                {
                    HeightRequest = 71,
                    MinimumHeightRequest = 71,
                    Padding = new Thickness(16, 0),
                    Children =
                    {
                        new ListStackLayout()
                        {
                            HeightRequest = 70,
                            MinimumHeightRequest = 70,
                            Orientation = StackOrientation.Horizontal,
                            Spacing = 16,
                            Children =
                            {
                                avatar,
                                new ListStackLayout()
                                {
                                    VerticalOptions = LayoutOptions.Center,
                                    HorizontalOptions = LayoutOptions.StartAndExpand,
                                    Spacing = 4,
                                    Children =
                                    {
                                        statusLabel,
                                        messageRow
                                    },
                                },
                                new ListStackLayout()
                                {
                                    Spacing = 16,
                                    HorizontalOptions = LayoutOptions.End,
                                    VerticalOptions = LayoutOptions.CenterAndExpand,
                                    Orientation = StackOrientation.Horizontal,
                                    Children =
                                    {
                                        dateLabel,
                                        new SVGIcon()
                                        {
                                            ResourceId = "chevron-right-gray.svg",
                                            HorizontalOptions = LayoutOptions.End,
                                            VerticalOptions = LayoutOptions.Center,
                                            WidthRequest = 6,
                                            HeightRequest = 11
                                        },
                                    }
                                }
                            }
                        },
                        new ListViewSeparator()
                        {
                            Margin = new Thickness(56, 0, 0, 0)
                        }
                    }
                };
                // The outer stack is the root view, so it carries the row's binding context down
                // to every binding set above.
                return stackLayout;
            }

            /// <summary>
            /// The indexer is used directly, so a missing key throws rather than returning null.
            /// Application.Current must also be set before any row is built.
            /// </summary>
            private static object FindResource(string key)
            {
                return Application.Current.Resources[key];
            }
        }
    }
}
