/*
 * Builds the view template that shows one transcript segment aligned to the right edge, for use
 * wherever the app needs a per-item template. The template has a header row with the time and the
 * speaker, and a body row with a gray play icon on the left and the segment text pushed to the
 * right. Each label binds to a property of the item it displays.
 */
using Xamarin.Forms;

namespace JaltaRix
{
    public partial class App : Application
    {

        /// <summary>
        /// The converter is fetched once here, so every view the template creates shares it, while
        /// the labels and layouts are made anew for each item.
        /// </summary>
        private DataTemplate LoadDataTemplate()
        {
            // If no "SecondsFormatConverter" resource is registered yet, converter stays null. The
            // cast below then yields a binding with no converter, and the raw TS value is shown as
            // text.
            Resources.TryGetValue("SecondsFormatConverter", out object converter);
            // The factory runs once per displayed item. Bindings resolve against that item's
            // BindingContext, so TS, SpeakerName and SegmentText must exist on the bound item.
            return new DataTemplate(() =>
            {
                Label timeLabel = new Label
                {
                    TextColor = Color.FromHex("#6f6f6f"),
                    FontSize = 11,
                    MinimumWidthRequest = 28,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End,
                };
                // TS is passed through the shared converter before it becomes label text.
                timeLabel.SetBinding(Label.TextProperty, new Binding("TS")
                {
                    Converter = (IValueConverter)converter,
                });

                Label speakerLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.Black,
                    FontSize = 14,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End
                };
                speakerLabel.SetBinding(Label.TextProperty, new Binding("SpeakerName"));

                // EndAndExpand takes the width the row leaves after the icon, and End text
                // alignment keeps wrapped lines flush right within it.
                Label segmentLabel = new Label
                {
                    TextColor = Color.Black,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = TextAlignment.End
                };
                segmentLabel.SetBinding(Label.TextProperty, new Binding("SegmentText"));

                // Two vertical rows with no spacing between them, framed by 20 horizontal and 10
                // vertical padding.
                StackLayout root = new StackLayout
                {
                    Padding = new Thickness(20, 10),
                    Spacing = 0,
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Fill,
                    Children =
                    {
                        new StackLayout
                        {
                            // The header row hugs the right edge, with the time placed before the
                            // speaker name.
                            HorizontalOptions = LayoutOptions.End,
                            Orientation = StackOrientation.Horizontal,
                            Padding = new Thickness(0),
                            Spacing = 7,
                            Children =
                            {
                                timeLabel,
                                speakerLabel
                            }
                        },
                        new StackLayout
                        {
                            HorizontalOptions = LayoutOptions.Fill,
                            VerticalOptions = LayoutOptions.Fill,
                            Orientation = StackOrientation.Horizontal,
                            Padding = new Thickness(0),
                            Spacing = 5,
                            Children =
                            {
                                new StackLayout
                                {
                                    // The icon column only takes its content's width and fills the
                                    // body row's height, so the icon centers vertically against
                                    // multi-line text.
                                    HorizontalOptions = LayoutOptions.Start,
                                    VerticalOptions = LayoutOptions.FillAndExpand,
                                    Padding = new Thickness(0),
                                    Spacing = 0,
                                    Children =
                                    {
                                        new Image
                                        {
                                            // The image always starts as the gray play icon and is
                                            // tagged with this StyleId. Nothing in the template
                                            // changes its source.
                                            StyleId = "PlayStatusImage",
                                            Source = ImageSource.FromFile("play_button_gray.png"),
                                            WidthRequest = 28,
                                            HeightRequest = 28,
                                            VerticalOptions = LayoutOptions.CenterAndExpand
                                        }
                                    }
                                },
                                new StackLayout
                                {
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    VerticalOptions = LayoutOptions.FillAndExpand,
                                    Children =
                                    {
                                        segmentLabel
                                    }
                                }
                            }
                        }
                    }
                };
                
                // This root layout becomes the view for one item.
                return root;
            });
        }
    }
}
