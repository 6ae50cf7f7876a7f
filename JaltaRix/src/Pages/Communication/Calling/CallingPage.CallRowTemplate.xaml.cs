/*
 * Builds the view for one call row in code rather than XAML, and returns it as a plain object.
 * Each row is a 70-unit-high vertical stack. It holds a horizontal content row and, under it, a
 * one-unit divider line. Every binding has no explicit source, so it resolves against the row's
 * inherited BindingContext (Direction, IsMissedCall, UserID, ThreadSubject and CreatedWhen).
 * Colours and converters are read from the page's Resources at build time, so those entries must
 * exist before LoadDataTemplate runs. A visual state group switches the row background between
 * Selected and Normal.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.ViewModels;
using ALRITRA.Core.Services;
using JaltaRix.TPControls;
using ALRITRA.Core.Models.Calling;
using JaltaRix.ViewModels.VideoCalling;

namespace JaltaRix.Pages.Communication.Calling
{
    public partial class CallingPage : ViewModelContentPage<CallingPageViewModel>
    {

        #region --View Template--

        /// <summary>
        /// Applies a binding and hands back the same instance, so a bound view can be written
        /// inline inside a collection initializer. Calls can be nested to attach two bindings, as
        /// the subject label does for Text and IsVisible. Keeping T as the concrete type lets the
        /// result be added straight to Children.
        /// </summary>
        static T WithBinding<T>(T view, BindableProperty property, BindingBase binding) where T : BindableObject
        {
            // With no Source on the binding, the path resolves against this view's BindingContext,
            // which it inherits from the row.
            view.SetBinding(property, binding);
            return view;
        }

        /// <summary>
        /// Builds a fresh view tree on every call, so rows never share controls. Each Resources
        /// lookup uses the dictionary indexer, which throws if a key is missing. Each converter is
        /// fetched with "as", so an entry of the wrong type becomes a null converter and the raw
        /// bound value is shown.
        /// </summary>
        object LoadDataTemplate()
        {
            // The left padding of 30 indents the whole row. HeightRequest and MinimumHeightRequest
            // are both 70, which holds the row at that height. The inner content row expands to
            // fill the space, and the divider rectangle sits at the bottom through VerticalOptions
            // End.
            var template = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(30, 0, 0, 0),
                HeightRequest = 70,
                MinimumHeightRequest = 70,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,

                Children =
                {
                    new StackLayout
                    {
                        // Children run left to right: the direction icon, the name-and-subject
                        // column, the date label and the chevron. The date label gets CreatedWhen
                        // through UtcToCallDateConverter, and EndAndExpand pushes it and the
                        // chevron to the right edge.
                        Orientation = StackOrientation.Horizontal,
                        Spacing = 10,

                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Padding = new Thickness(0, 10, 20, 10),

                        Children =
                        {
                            //Icon
                            new Image
                            {
                                // No default Source is set, so the icon is blank unless a trigger
                                // below matches. A Direction value other than Incoming or Outgoing
                                // leaves the image empty.
                                HeightRequest = 12,
                                WidthRequest = 18,
                                HorizontalOptions = LayoutOptions.Fill,
                                VerticalOptions = LayoutOptions.Center,

                                Triggers =
                                {
                                    new DataTrigger(typeof(Image))
                                    {
                                        // The trigger compares the bound Direction with
                                        // CallDirection.Incoming. While they are equal, the setter
                                        // swaps in the light-green incoming image. When they stop
                                        // matching, the setter is undone.
                                        Binding = new Binding("Direction"),
                                        Value = CallDirection.Incoming,
                                        Setters =
                                        {
                                            new Setter
                                            {
                                                // The string value is converted to an ImageSource
                                                // for the Source property, as it would be in XAML.
                                                Property = Image.SourceProperty,
                                                Value = "call_incoming_lightgreen_faded.png"
                                            }
                                        }
                                    },

                                    new DataTrigger(typeof(Image))
                                    {
                                        Binding = new Binding("Direction"),
                                        Value = CallDirection.Outgoing,
                                        Setters =
                                        {
                                            new Setter
                                            {
                                                // Outgoing calls take this gray image. Both triggers
                                                // are mutually exclusive on the same enum, so at
                                                // most one is active at a time.
                                                Property = Image.SourceProperty,
                                                Value = "call_missed_gray.png"
                                            }
                                        }
                                    }
                                }
                            },

                            new StackLayout
                            {
                                HorizontalOptions = LayoutOptions.Fill,
                                VerticalOptions = LayoutOptions.Center,
                                Spacing = 3,
                                Padding = new Thickness(0),

                                Children =
                                {
                                    //CoparentName
                                    WithBinding(new Label
                                    {
                                        FontSize = 18,
                                        VerticalOptions = LayoutOptions.Center,

                                        Triggers =
                                        {
                                            new DataTrigger (typeof(Label))
                                            {
                                                // The two triggers on IsMissedCall override the
                                                // TextColor set below. If neither matches, for
                                                // example when the value is null, the label keeps
                                                // the TPBlack resource colour.
                                                Binding = new Binding("IsMissedCall"),
                                                Value = "False",
                                                Setters =
                                                {
                                                    new Setter
                                                    {
                                                        // A non-missed call shows near-black text.
                                                        Property = Label.TextColorProperty,
                                                        Value = Color.FromHex("#1e1e1e")
                                                    }
                                                }
                                            },
                                            new DataTrigger (typeof(Label))
                                            {
                                                Binding = new Binding("IsMissedCall"),
                                                Value = "True",
                                                Setters =
                                                {
                                                    new Setter
                                                    {
                                                        // A missed call turns the coparent name red. The
                                                        // text itself comes from UserID through
                                                        // CoparentNameConverter.
                                                        Property = Label.TextColorProperty,
                                                        Value = Color.Red
                                                    }
                                                }
                                            }
                                        },

                                        TextColor = (Color)Resources["TPBlack"]
                                    }, Label.TextProperty, new Binding("UserID", converter: Resources["CoparentNameConverter"] as IValueConverter)),

                                    WithBinding(new StackLayout
                                    {
                                        Padding = new Thickness(0),
                                        Spacing = 5,
                                        Orientation = StackOrientation.Horizontal,

                                        Children =
                                        {
                                            new Image
                                            {
                                                // This icon sits in the subject row. That whole row,
                                                // and its label too, bind IsVisible to ThreadSubject
                                                // through EmptyStringTrueConverter, so the row shows
                                                // or hides based on the subject text. The label
                                                // truncates at the tail and takes the TPTeal colour.
                                                Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("comments_solid_dark_gray"),
                                                HeightRequest = 12,
                                                WidthRequest = 16,
                                            },
                                            
                                            WithBinding(WithBinding(new Label
                                            {
                                                FontSize = 12,
                                                VerticalOptions = LayoutOptions.Center,
                                                TextColor = (Color)Resources["TPTeal"],

                                                LineBreakMode = LineBreakMode.TailTruncation
                                            }, Label.TextProperty, new Binding("ThreadSubject")),
                                            VisualElement.IsVisibleProperty, new Binding("ThreadSubject", converter: Resources["EmptyStringTrueConverter"] as IValueConverter))
                                        }
                                    }, VisualElement.IsVisibleProperty, new Binding("ThreadSubject", converter: Resources["EmptyStringTrueConverter"] as IValueConverter))
                                },
                            },
                            
                            //DateTime
                            WithBinding(new Label
                            {
                                FontSize = 11,
                                TextColor = new Color(111/255.0, 111/255.0, 111/255.0),
                                
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                HorizontalOptions = LayoutOptions.EndAndExpand,
                                HorizontalTextAlignment = TextAlignment.End,
                                MaxLines = 1
                            }, Label.TextProperty, new Binding("CreatedWhen", converter: Resources["UtcToCallDateConverter"] as IValueConverter)),

                            new Image
                            {
                                Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("v_right.png"),
                                HeightRequest = 10,
                                WidthRequest = 6,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                            }
                        }
                    },
                    
                    new Xamarin.Forms.Shapes.Rectangle
                    {
                        Stroke = (Brush)new BrushTypeConverter().ConvertFromInvariantString("#e2e2e2"),
                        Fill = (Brush)new BrushTypeConverter().ConvertFromInvariantString("#e2e2e2"),
                        StrokeThickness = 0,
                        
                        HeightRequest = 1,
                        VerticalOptions = LayoutOptions.End
                    }
                }
            };

            // Visual states are attached to the outer stack, so the whole row, including its
            // padding, changes background.
            VisualStateManager.GetVisualStateGroups(template).Add(
                new VisualStateGroup
                {
                    Name = "CommonStates",
                    States =
                    {
                        new VisualState
                        {
                            // Entering "Selected" paints the row AliceBlue.
                            Name = "Selected",
                            Setters =
                            {
                                new Setter
                                {
                                    // The setter targets BackgroundColorProperty on the outer
                                    // template element, not on any child view.
                                    Property = VisualElement.BackgroundColorProperty,
                                    Value = Color.AliceBlue
                                }
                            }
                        },

                        new VisualState()
                        {
                            Name = "Normal",
                            Setters =
                            {
                                new Setter
                                {
                                    // "Normal" sets the background back to Transparent. Without
                                    // this state the AliceBlue highlight would not be reset when
                                    // the row leaves "Selected".
                                    Property = VisualElement.BackgroundColorProperty,
                                    Value = Color.Transparent
                                }
                            }
                        }
                    }
                });

            // The tree is returned as object, so callers must cast it to a View or layout type to
            // use it as one.
            return template;
        }
        #endregion
    }
}
