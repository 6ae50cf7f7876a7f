/*
 * Builds in code the view for one system transcript segment and returns it as a new grid on each
 * call. A rounded gray frame, holding a fixed bold heading and the bound segment text, sits above
 * a horizontal row with a play icon and a formatted time label. Bindings have no explicit source,
 * so they resolve against the BindingContext the grid receives. A name scope on the grid lets the
 * icon be looked up by name.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;

namespace JaltaRix
{
    public partial class App : Application
    {
        private sealed partial class SystemSegmentTemplate
        {
            /// <summary>
            /// The return type is object, but the result is always the Grid built here. Each call
            /// creates a fresh tree with its own name scope, so instances share no views.
            /// </summary>
            internal object LoadDataTemplate()
            {
                Grid grid;
                Frame frame;
                StackLayout stackLayout;
                Label label;
                Label segmentLabel;
                StackLayout playLayout;
                SVGIcon playStatusIcon;
                Label timeLabel;
                NameScope nameScope;
                
                // "40,*,40" gives two fixed 40-unit side columns and a middle column taking the
                // remaining width. "*,Auto" sizes the bottom row to the play row and gives the
                // rest to the bubble. Only column 1 receives children, so the side columns act as
                // margins.
                grid = new Grid()
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Fill,
                    ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("40,*,40"),
                    RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,Auto"),
                    RowSpacing = 4,
                    ColumnSpacing = 8,
                    Padding = new Thickness(16, 8, 16, 8)
                };
                // A scope per instance keeps the "PlayStatusImage" name unique within each
                // generated grid, so repeated instances do not collide.
                nameScope = new NameScope();
                NameScope.SetNameScope(grid, nameScope);
                // The background is an opaque light gray (alpha 255), with corner radius 13 and no
                // shadow.
                frame = new Frame()
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Fill,
                    CornerRadius = 13,
                    BackgroundColor = Color.FromRgba(229, 229, 229, 255),
                    Padding = new Thickness(16, 8, 16, 8),
                    HasShadow = false
                };
                stackLayout = new StackLayout()
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    Spacing = 4
                };
                label = new Label()
                {
                    Text = "System",
                    FontSize = 14,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    FontAttributes = FontAttributes.Bold,
                    Margin = new Thickness(0)
                };
                // A dynamic resource is looked up by key and follows later changes to that
                // resource, so the text color can change without rebuilding the view.
                label.SetDynamicResource(Label.TextColorProperty, "CallingTranscriptLeftSegmentTextColor");
                stackLayout.Children.Add(label);
                segmentLabel = new Label()
                {
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    FontSize = 16,
                    Margin = new Thickness(0)
                };
                // "SegmentText" is read from the inherited BindingContext, since no source is
                // given.
                segmentLabel.SetBinding(Label.TextProperty, new Binding("SegmentText", BindingMode.Default, null, null));
                segmentLabel.SetDynamicResource(Label.TextColorProperty, "CallingTranscriptLeftSegmentTextColor");
                stackLayout.Children.Add(segmentLabel);
                frame.Content = stackLayout;
                // Children.Add(view, left, top) places the bubble in column 1, row 0.
                grid.Children.Add(frame, 1, 0);
                playLayout = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 21,
                    HorizontalOptions = LayoutOptions.Start,
                    Padding = new Thickness(0, 0, 0, 0),
                    Spacing = 8
                };
                // StyleId and the name registered in the scope are both "PlayStatusImage", so
                // either lookup reaches this icon.
                playStatusIcon = new SVGIcon()
                {
                    StyleId = "PlayStatusImage",
                    ResourceId = "play-gray.svg",
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    MinimumWidthRequest = 17,
                    MinimumHeightRequest = 17,
                    WidthRequest = 17,
                    HeightRequest = 17,
                    Margin = new Thickness(0, 0, 0, 0),
                    Padding = new Thickness(0, 0, 0, 0)
                };
                ((INameScope)nameScope).RegisterName("PlayStatusImage", playStatusIcon);
                playLayout.Children.Add(playStatusIcon);
                timeLabel = new Label()
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                timeLabel.SetDynamicResource(Label.TextColorProperty, "CallingTranscriptDurationTextColor");
                // The converter is fetched once, when the view is built, from
                // Application.Current.Resources. The application must exist and hold
                // "SecondsFormatConverter" by then, or the dictionary indexer throws. It formats
                // the bound "TS" value for display.
                timeLabel.SetBinding(Label.TextProperty, new Binding("TS", BindingMode.Default, (IValueConverter)Application.Current.Resources["SecondsFormatConverter"], null));
                playLayout.Children.Add(timeLabel);
                // The play row goes in column 1, row 1, directly under the bubble.
                grid.Children.Add(playLayout, 1, 1);
                return grid;
            }
        }
    }
}
