/*
 * Defines a page whose constructor builds the XAML layout and blanks the title texts, and a
 * code-built row template for info items. FindResource resolves styling keys against the page's
 * own resources first and falls back to the application's dictionary. CreateInfoItemTemplate
 * returns a DataTemplate whose factory builds a new view tree each time a row is made. Each row
 * binds to an item's UserID, Title and TabName and shows an initials circle, a title, a "Shared
 * in" line and a chevron, with a thin separator below.
 */
using FFImageLoading.Forms;
using JaltaRix.Classes;
using JaltaRix.Classes.TemplateSelectors;
using JaltaRix.Services;
using JaltaRix.Services.AnalyticsTracking;
using JaltaRix.TPControls;
using JaltaRix.ViewModels.InfoLibrary;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace JaltaRix.Pages.InfoLibrary
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoLibraryPage : ViewModelContentPage<InfoLibraryPageViewModel>
    {
        #region Commands

        #endregion

        #region Private Fields

        #endregion

        #region Constructors

        public InfoLibraryPage()
        {
            // InitializeComponent has to run first so the XAML-defined content exists before page
            // properties are changed.
            InitializeComponent();
            Title = "";
            // The back-button title set on this page is the one shown on pages pushed above it, so
            // they show no text beside the arrow.
            NavigationPage.SetBackButtonTitle(this, "");
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Page-level entries override application ones with the same key. The fallback uses the
        /// dictionary indexer rather than TryGetValue, so a key found in neither place raises an
        /// exception instead of returning null.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        private DataTemplate CreateInfoItemTemplate()
        {
            // The factory runs once per realized row, so every row gets its own controls, and
            // FindResource is called again for each row.
            return new DataTemplate(() =>
            {
                var initialsLabel = new Label
                {
                    FontSize = 12,
                    TextColor = Color.FromRgb(120, 147, 159),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    FontAttributes = FontAttributes.Bold
                };
                // The binding path is relative to the row's item, so the item must expose UserID;
                // the converter is cast directly and must be an IValueConverter.
                initialsLabel.SetBinding(Label.TextProperty, new Binding("UserID", converter: (IValueConverter)FindResource("UserToInitialsConverter")));

                // A 32-point square with CornerRadius 16, half its side, draws as a circle. Zero
                // padding keeps the centered initials label inside it.
                var initialsFrame = new Frame
                {
                    BackgroundColor = Color.White,
                    HeightRequest = 32,
                    WidthRequest = 32,
                    MinimumWidthRequest = 32,
                    MinimumHeightRequest = 32,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                    CornerRadius = 16,
                    Padding = new Thickness(0),
                    BorderColor = Color.FromRgb(120, 147, 159),
                    HasShadow = false,
                    Content = initialsLabel
                };
                // These calls place the frame in the wrapping grid's first cell.
                Grid.SetRow(initialsFrame, 0);
                Grid.SetColumn(initialsFrame, 0);

                var initialsGrid = new Grid
                {
                    Padding = new Thickness(0),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.Start,
                    MinimumWidthRequest = 32,
                    MinimumHeightRequest = 32
                };
                initialsGrid.Children.Add(initialsFrame);

                var initialsStack = new StackLayout
                {
                    Padding = new Thickness(0),
                    Spacing = 0,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start
                };
                initialsStack.Children.Add(initialsGrid);

                var titleLabel = new Label
                {
                    TextColor = Color.Black,
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 12,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));

                var shareImage = new CachedImage
                {
                    Source = "v_share.png",
                    HeightRequest = 12,
                    WidthRequest = 12,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };

                var sharedLabel = new Label
                {
                    Text = "Shared",
                    TextColor = (Color)FindResource("TPTeal"),
                    FontSize = 12
                };

                var inLabel = new Label
                {
                    Text = "in",
                    TextColor = (Color)FindResource("TPTeal"),
                    FontSize = 12
                };
                // This label and tabNameLabel use the same TabName binding and converter, so "in"
                // and the tab name are always shown or hidden together.
                inLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("TabName", converter: (IValueConverter)FindResource("EmptyStringTrueConverter")));

                var tabNameLabel = new Label
                {
                    TextColor = (Color)FindResource("TPTeal"),
                    FontSize = 12,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                tabNameLabel.SetBinding(Label.TextProperty, new Binding("TabName"));
                tabNameLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("TabName", converter: (IValueConverter)FindResource("EmptyStringTrueConverter")));

                var sharedStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(0),
                    Spacing = 3
                };
                sharedStack.Children.Add(shareImage);
                sharedStack.Children.Add(sharedLabel);
                sharedStack.Children.Add(inLabel);
                sharedStack.Children.Add(tabNameLabel);

                // FillAndExpand makes this column take the width left over in the row, which
                // pushes the chevron column to the right edge.
                var detailsStack = new StackLayout
                {
                    Padding = new Thickness(0),
                    Spacing = 3,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                detailsStack.Children.Add(titleLabel);
                detailsStack.Children.Add(sharedStack);

                var chevronImage = new CachedImage
                {
                    Source = "chevron_right_regular",
                    HeightRequest = 10,
                    WidthRequest = 10,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.EndAndExpand
                };

                var chevronStack = new StackLayout
                {
                    Padding = new Thickness(0, 0, 10, 0),
                    Spacing = 0,
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Fill
                };
                chevronStack.Children.Add(chevronImage);

                // With HeightRequest 50 and 10 points of top and bottom padding, 30 points are
                // left for the row's content. The left padding of 15 adds to the root's 15, so the
                // initials start 30 points from the cell edge.
                var rowStack = new StackLayout
                {
                    BackgroundColor = Color.White,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(15, 10, 0, 10),
                    Spacing = 15,
                    Orientation = StackOrientation.Horizontal,
                    MinimumHeightRequest = 50,
                    HeightRequest = 50
                };
                rowStack.Children.Add(initialsStack);
                rowStack.Children.Add(detailsStack);
                rowStack.Children.Add(chevronStack);

                var separator = new BoxView
                {
                    HeightRequest = 2,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.FromRgb(226, 226, 226)
                };

                // Spacing 0 keeps the separator flush under the row. The horizontal padding of 15
                // insets both the row and the separator from the cell edges.
                var root = new StackLayout
                {
                    Spacing = 0,
                    Padding = new Thickness(15, 5, 15, 5)
                };
                root.Children.Add(rowStack);
                root.Children.Add(separator);

                // The root stack becomes the template's view for one item.
                return root;
            });
        }
        #endregion
    }
}
