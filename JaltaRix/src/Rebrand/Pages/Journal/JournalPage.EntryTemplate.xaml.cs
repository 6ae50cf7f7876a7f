/*
 * Builds the view for one row of the journal entry list: a horizontal row holding the title and
 * creation date, a one-line preview underneath, and a thin separator line at the bottom. Colours
 * and the date converter are looked up in the page's Resources, so those keys must exist before
 * this method runs. Each label binds by property name against the row's
 * JournalCollectionViewModel.
 */
namespace JaltaRix.Rebrand.Pages.Journal
{
    using JaltaRix.Rebrand.Xaml;
    using JaltaRix.Rebrand.Xaml.Controls;
    using JaltaRix.Rebrand.Xaml.Controls.Simples.Separators;
    using JaltaRix.Rebrand.ViewModels.Features.Journal;

    using Xamarin.Forms;

    /// <summary>
    /// Used for displaying a Journal between two parents
    /// </summary>
    public partial class JournalPage : BasePage<JournalPageViewModel>
    {
        /// <summary>
        /// Generates the view used by the DataTemplate for the list of Journal entries
        /// </summary>
        /// <returns>The view used by the DataTemplate for the list of Journal entries</returns>
        internal object LoadDataTemplate()
        {
            // The title expands into whatever width the date column leaves and is cut with an
            // ellipsis after one line. Its left margin of 16 lines it up with the preview and the
            // separator.
            var titleLabel = new BCLabel
            {
                TextColor = (Color)Resources[nameof(Resx.StyleResource.NeutralsCharcoal)],
                FontSize = 16,
                FontFamily = "RobotoMedium",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                MaxLines = 1,
                Margin = new Thickness(16, 0, 0, 0)
            };
            // The binding path is resolved against each row's binding context, so the title shows
            // that entry's TitleLine.
            titleLabel.SetBinding(Label.TextProperty, nameof(JournalCollectionViewModel.TitleLine));

            // The width request and minimum width of 75 keep the date column from being squeezed
            // by the expanding title. NoWrap keeps the date on one line.
            var createdWhenLabel = new BCLabel()
            {
                TextColor = (Color)Resources[nameof(Resx.StyleResource.NeutralsCharcoal)],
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
            // The 'as' cast yields null when the resource is not an IValueConverter, and the
            // binding then shows CreatedWhen unconverted.
            createdWhenLabel.SetBinding(
                Label.TextProperty,
                new Binding(
                    nameof(JournalCollectionViewModel.CreatedWhen),
                    converter: Resources[nameof(Resx.StyleResource.JournalUtcToLocalDateConverter)] as IValueConverter));

            // The 16 side margins match the title's left inset and the separator's insets. The top
            // margin of 4 sets a small gap below the title row.
            var previewLabel = new BCLabel()
            {
                TextColor = (Color)Resources[nameof(Resx.StyleResource.NeutralsGray)],
                FontSize = 14,
                MaxLines = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                Margin = new Thickness(16, 4, 16, 0)
            };
            previewLabel.SetBinding(Label.TextProperty, nameof(JournalCollectionViewModel.PreviewLine));

            // A new tree is built on each call, so every row gets its own controls. The children
            // are stacked in order: title row, preview, separator.
            return new ListStackLayout()
            {
                Children =
                    {
                        new BaseStackLayout()
                        {
                            // The top padding of 15 separates this row from the separator of the
                            // row above.
                            VerticalOptions = LayoutOptions.Fill,
                            Orientation = StackOrientation.Horizontal,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Padding = new Thickness(0, 15, 0, 0),
                            Children =
                            {
                                titleLabel,
                                createdWhenLabel
                            }
                        },
                        previewLabel,
                        new ListViewSeparator()
                        {
                            Margin = new Thickness(16, 7, 16, 0),
                            Color = (Color)Resources[nameof(Resx.StyleResource.NeutralsBorderGray)],
                            HeightRequest = 0.5
                        }
                    }
            };
        }
    }
}
