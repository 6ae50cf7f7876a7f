/*
 * Builds, in code, the visual tree for one row of the journal list. The header holds a bound title
 * and a creation date shown through a converter. The preview line holds an attachment icon and
 * bound preview text, and a thin separator comes last, all stacked in a ListStackLayout. Colors
 * and the date converter are looked up by key through FindResource, which searches parentValues
 * nearest first and then falls back to the application's resources.
 */
using Xamarin.Forms;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Separators;

namespace JaltaRix.Rebrand.Pages.Journal
{
    public partial class JournalPage : JaltaRix.Rebrand.Xaml.Controls.BasePage<JaltaRix.Rebrand.ViewModels.Features.Journal.JournalPageViewModel>
    {
        private sealed partial class JournalItemTemplate
        {
            /// <summary>
            /// The elements whose resources FindResource searches first, nearest first.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Load Data Template / Cargar el Template de Datos
            /// </summary>
            /// <returns>The data template / Retorna el template de datos</returns>
            internal object LoadDataTemplate()
            {
                // The title is limited to one line with a trailing ellipsis, and StartAndExpand
                // lets it take the width left over beside the date label's fixed 75 units.
                var titleLabel = new BCLabel
                {
                    TextColor = (Color)FindResource("NeutralsCharcoal"),
                    FontSize = 16,
                    FontFamily = "RobotoMedium",
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    MaxLines = 1,
                    Margin = new Thickness(16, 0, 0, 0)
                };
                // The path is resolved against the row's BindingContext, so the label stays empty
                // until the list assigns an item.
                titleLabel.SetBinding(Label.TextProperty, "TitleLine");

                var dateLabel = new BCLabel
                {
                    TextColor = (Color)FindResource("NeutralsCharcoal"),
                    FontSize = 14,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.End,
                    Margin = new Thickness(0, 0, 13, 0),
                    MaxLines = 1,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    LineBreakMode = LineBreakMode.NoWrap,
                    WidthRequest = 75,
                    MinimumWidthRequest = 75
                };
                // The converter is fetched once when the row is built. If the key is missing from
                // every parent and from the application, the application dictionary lookup throws.
                dateLabel.SetBinding(Label.TextProperty, new Binding("CreatedWhen", converter: (IValueConverter)FindResource("JournalUtcToLocalDateConverter")));

                // Children are laid out left to right in the order they are added, so the title
                // comes before the date. The top padding of 15 spaces each row from the one above.
                var headerLayout = new BaseStackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Fill,
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(0, 15, 0, 0)
                };
                headerLayout.Children.Add(titleLabel);
                headerLayout.Children.Add(dateLabel);

                // The icon is a fixed 8 by 16 and is set with the same resource on every row,
                // whatever the bound item holds.
                var attachmentIcon = new SVGIcon
                {
                    HeightRequest = 16,
                    WidthRequest = 8,
                    MinimumWidthRequest = 8,
                    MinimumHeightRequest = 16,
                    Margin = new Thickness(16, 0, 0, 0),
                    Padding = new Thickness(0)
                };
                attachmentIcon.SetValue(SVGIcon.ResourceIdProperty, "bc-icons-fa-attachments-purple.svg");

                // The left margin of 8.4 spaces the text from the icon, and FillAndExpand lets it
                // take the rest of the line before truncation.
                var previewLabel = new BCLabel
                {
                    TextColor = (Color)FindResource("NeutralsGray"),
                    FontSize = 14,
                    MaxLines = 1,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Margin = new Thickness(8.4, 4, 16, 0)
                };
                previewLabel.SetBinding(Label.TextProperty, "PreviewLine");

                var previewLayout = new BaseStackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Fill,
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(0, 0, 15, 0)
                };
                previewLayout.Children.Add(attachmentIcon);
                previewLayout.Children.Add(previewLabel);

                // A 0.5-high line inset 16 on both sides. Being added last, it is drawn at the
                // bottom of the row.
                var separator = new ListViewSeparator
                {
                    Margin = new Thickness(16, 7, 16, 0),
                    Color = (Color)FindResource("NeutralsBorderGray"),
                    HeightRequest = 0.5
                };

                // The order of the three adds fixes the vertical order of header, preview and
                // separator.
                var itemLayout = new ListStackLayout();
                itemLayout.Children.Add(headerLayout);
                itemLayout.Children.Add(previewLayout);
                itemLayout.Children.Add(separator);
                return itemLayout;
            }

            private object FindResource(string key)
            {
                // A null parentValues is treated as empty, so the lookup goes straight to the
                // application resources.
                foreach (var parent in parentValues ?? new object[0])
                {
                    // Entries that are not VisualElements, or that have no Resources, are skipped.
                    // The first match returns, so a nearer element's key shadows both farther ones
                    // and the application's.
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        return value;
                }
                // Application.Current must be non-null here.
                return Application.Current.Resources[key];
            }
        }
    }
}
