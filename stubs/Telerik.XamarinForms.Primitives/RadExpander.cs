// Stands in for Telerik UI for Xamarin (Telerik.XamarinForms.Primitives), which no registry here serves.
// Written from the app's callers (CreateCardPage, JournalEditorPage): an expander that shows its header
// and, while IsExpanded, its content; a tap on the header toggles IsExpanded. Borders are kept, not drawn.
using Xamarin.Forms;

namespace Telerik.XamarinForms.Primitives
{
    public enum ExpandCollapseIndicatorLocation
    {
        Start,
        End
    }

    public class RadExpander : ContentView
    {
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(
            nameof(Header), typeof(ExpanderHeader), typeof(RadExpander),
            propertyChanged: (b, o, n) => ((RadExpander)b).OnHeaderChanged((ExpanderHeader)o, (ExpanderHeader)n));

        public static new readonly BindableProperty ContentProperty = BindableProperty.Create(
            nameof(Content), typeof(View), typeof(RadExpander),
            propertyChanged: (b, o, n) => ((RadExpander)b).OnContentChanged((View)o, (View)n));

        public static readonly BindableProperty IsExpandedProperty = BindableProperty.Create(
            nameof(IsExpanded), typeof(bool), typeof(RadExpander), false,
            propertyChanged: (b, o, n) => ((RadExpander)b).ShowContent());

        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(
            nameof(BorderColor), typeof(Color), typeof(RadExpander), Color.Default);

        public static readonly BindableProperty BorderThicknessProperty = BindableProperty.Create(
            nameof(BorderThickness), typeof(Thickness), typeof(RadExpander), default(Thickness));

        private readonly StackLayout _layout = new StackLayout { Spacing = 0 };
        private readonly TapGestureRecognizer _headerTap = new TapGestureRecognizer();

        public RadExpander()
        {
            // The toggle takes effect at once; Telerik's expander can animate expanding and
            // collapsing, and this stub never does.
            _headerTap.Tapped += (sender, e) => IsExpanded = !IsExpanded;
            base.Content = _layout;
        }

        public ExpanderHeader Header
        {
            get => (ExpanderHeader)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public new View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public Thickness BorderThickness
        {
            get => (Thickness)GetValue(BorderThicknessProperty);
            set => SetValue(BorderThicknessProperty, value);
        }

        private void OnHeaderChanged(ExpanderHeader oldHeader, ExpanderHeader newHeader)
        {
            if (oldHeader != null)
            {
                oldHeader.GestureRecognizers.Remove(_headerTap);
                _layout.Children.Remove(oldHeader);
            }
            if (newHeader != null)
            {
                newHeader.GestureRecognizers.Add(_headerTap);
                _layout.Children.Insert(0, newHeader);
            }
        }

        private void OnContentChanged(View oldContent, View newContent)
        {
            if (oldContent != null)
                _layout.Children.Remove(oldContent);
            if (newContent != null)
            {
                _layout.Children.Add(newContent);
                ShowContent();
            }
        }

        private void ShowContent()
        {
            // The content keeps its own IsVisible; the expander adds or removes it from view instead.
            View content = Content;
            if (content == null)
                return;
            bool shown = _layout.Children.Contains(content);
            if (IsExpanded && !shown)
                _layout.Children.Add(content);
            else if (!IsExpanded && shown)
                _layout.Children.Remove(content);
        }
    }

    /// <summary>
    /// The indicator properties are only stored. No indicator is drawn, unlike Telerik's header,
    /// which shows IndicatorText beside the header content.
    /// </summary>
    public class ExpandableViewHeader : ContentView
    {
        public static readonly BindableProperty IndicatorTextProperty = BindableProperty.Create(
            nameof(IndicatorText), typeof(string), typeof(ExpandableViewHeader));

        public static readonly BindableProperty IndicatorColorProperty = BindableProperty.Create(
            nameof(IndicatorColor), typeof(Color), typeof(ExpandableViewHeader), Color.Default);

        public static readonly BindableProperty IndicatorFontSizeProperty = BindableProperty.Create(
            nameof(IndicatorFontSize), typeof(double), typeof(ExpandableViewHeader), 0d);

        public static readonly BindableProperty IndicatorMarginProperty = BindableProperty.Create(
            nameof(IndicatorMargin), typeof(Thickness), typeof(ExpandableViewHeader), default(Thickness));

        public static readonly BindableProperty IndicatorLocationProperty = BindableProperty.Create(
            nameof(IndicatorLocation), typeof(ExpandCollapseIndicatorLocation), typeof(ExpandableViewHeader), ExpandCollapseIndicatorLocation.Start);

        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(
            nameof(BorderColor), typeof(Color), typeof(ExpandableViewHeader), Color.Default);

        public static readonly BindableProperty BorderThicknessProperty = BindableProperty.Create(
            nameof(BorderThickness), typeof(Thickness), typeof(ExpandableViewHeader), default(Thickness));

        public string IndicatorText
        {
            get => (string)GetValue(IndicatorTextProperty);
            set => SetValue(IndicatorTextProperty, value);
        }

        public Color IndicatorColor
        {
            get => (Color)GetValue(IndicatorColorProperty);
            set => SetValue(IndicatorColorProperty, value);
        }

        public double IndicatorFontSize
        {
            get => (double)GetValue(IndicatorFontSizeProperty);
            set => SetValue(IndicatorFontSizeProperty, value);
        }

        public Thickness IndicatorMargin
        {
            get => (Thickness)GetValue(IndicatorMarginProperty);
            set => SetValue(IndicatorMarginProperty, value);
        }

        public ExpandCollapseIndicatorLocation IndicatorLocation
        {
            get => (ExpandCollapseIndicatorLocation)GetValue(IndicatorLocationProperty);
            set => SetValue(IndicatorLocationProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public Thickness BorderThickness
        {
            get => (Thickness)GetValue(BorderThicknessProperty);
            set => SetValue(BorderThicknessProperty, value);
        }
    }

    public class ExpanderHeader : ExpandableViewHeader
    {
    }
}
