/*
 * Supplies the content factories behind the Info Library card and group-header templates. Each
 * loader holds the page as root and calls one of the page's card builders, so every use of a
 * template gets a freshly built view. The new-card loader reuses the updated-card builder and then
 * rewrites the caption in the finished tree. The header loader builds its gray title bar directly
 * in code.
 */
using JaltaRix.Rebrand.ViewModels.Features.InfoLibrary;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Resx;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Pages.InfoLibrary
{
    /// <summary>
    /// The template loaders InitializeComponent (InfoLibraryPage.InitializeComponent.xaml.cs) hands
    /// to its DataTemplates. Each builds one card from the page's card pieces: sharing
    /// (InfoLibraryPage.SharingCardTemplate.xaml.cs), private (InfoLibraryPage.PrivateCardTemplate.xaml.cs),
    /// shared (InfoLibraryPage.SharedCardTemplate.xaml.cs), updated (InfoLibraryPage.UpdatedCardTemplate.xaml.cs).
    /// A new card is the updated card with the new-card caption. The group header is the gray
    /// GroupTitle bar.
    /// </summary>
    public partial class InfoLibraryPage
    {
        /// <summary>
        /// Common state for every loader: root is the page whose builders the subclasses call.
        /// </summary>
        private abstract class CardTemplateLoader
        {
            internal object[] parentValues;
            internal InfoLibraryPage root;
        }

        private sealed class SharingCardTemplateLoader : CardTemplateLoader
        {
            internal object LoadDataTemplate() => root.CreateInfoLibraryCardTemplate().CreateContent();
        }

        private sealed class PrivateCardTemplateLoader : CardTemplateLoader
        {
            /// <summary>
            /// The sharing and private loaders get a DataTemplate back from the page and call
            /// CreateContent on it. The shared loaders instead return a view that the page builds
            /// directly.
            /// </summary>
            internal object LoadDataTemplate() => root.LoadDataTemplate().CreateContent();
        }

        private sealed class SharedCardTemplateLoader : CardTemplateLoader
        {
            internal object LoadDataTemplate() => root.LoadInfoLibraryCardTemplate();
        }

        private sealed class SharedUpdatedCardTemplateLoader : CardTemplateLoader
        {
            internal object LoadDataTemplate() => root.CreateInfoLibraryUpdatedCard();
        }

        private sealed class SharedNewCardTemplateLoader : CardTemplateLoader
        {
            internal object LoadDataTemplate()
            {
                // The cast assumes the updated-card builder returns an Element. The caption is
                // swapped while walking the tree, before the card is returned.
                var card = (Element)root.CreateInfoLibraryUpdatedCard();
                SetNewCaption(card);
                return card;
            }

            private static void SetNewCaption(Element element)
            {
                // Only a label whose text exactly equals the updated-card caption is changed;
                // every other label keeps its text. For example, a label showing the updated text
                // ends up showing the new-card text.
                if (element is Label label && label.Text == AppResources.InfoLibraryUpdatedCardText)
                    label.Text = AppResources.InfoLibraryNewCardText;

                // Recursing through LogicalChildren reaches labels nested at any depth inside
                // layouts, not only the card's direct children.
                foreach (var child in ((IElementController)element).LogicalChildren)
                    SetNewCaption(child);
            }
        }

        private sealed class CardGroupHeaderTemplateLoader : CardTemplateLoader
        {
            internal object LoadDataTemplate()
            {
                // The colour is read from Application.Current.Resources once, when the header is
                // built. A later change to that resource does not reach headers that already
                // exist.
                var title = new BCLabelBold
                {
                    FontSize = 12,
                    TextColor = (Color)Application.Current.Resources["NeutralsCharcoal"],
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // Binds to GroupTitle on whatever binding context the header receives.
                title.SetBinding(Label.TextProperty, "GroupTitle");

                var bar = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Fill,
                    BackgroundColor = Color.FromHex("#E2E2E2"),
                    HeightRequest = 24,
                    Padding = 0,
                    Spacing = 0,
                    Children = { title }
                };

                // The outer layout's 10-unit bottom padding, drawn in the page background colour,
                // leaves a gap under the 24-high gray bar.
                return new StackLayout
                {
                    BackgroundColor = (Color)Application.Current.Resources["DefaultPageBackgroundColor"],
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(0, 0, 0, 10),
                    Spacing = 0,
                    Children = { bar }
                };
            }
        }
    }
}
