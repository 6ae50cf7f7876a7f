/*
 * Extends FormEditor by adding a counter label to the end of its root layout. One PropertyChanged
 * handler keeps the counter and the required marker on the title up to date.
 */
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.Components
{
    /// <summary>
    /// A FormEditor with a character counter under it ("12/400"); FieldIsRequired adds " *" to the
    /// title.
    /// </summary>
    public class FormEditorCounter : FormEditor
    {
        public static readonly BindableProperty FieldIsRequiredProperty = BindableProperty.Create(
            nameof(FieldIsRequired),
            typeof(bool),
            typeof(FormEditorCounter),
            false);

        public bool FieldIsRequired
        {
            get => (bool)GetValue(FieldIsRequiredProperty);
            set => SetValue(FieldIsRequiredProperty, value);
        }

        private readonly Label CounterLabel;

        public FormEditorCounter()
        {
            CounterLabel = new BCLabel { FontSize = 12, HorizontalOptions = LayoutOptions.End };
            CounterLabel.SetDynamicResource(Label.TextColorProperty, "NeutralsDarkGray");
            // The counter is added only when FormEditor's Content is a Layout<View>; otherwise
            // CounterLabel is still updated but never shown.
            if (Content is Layout<View> layout)
            {
                layout.Children.Add(CounterLabel);
            }

            // The title label is looked up once, by name. If it is not found, the title is never
            // rewritten and the " *" marker never appears.
            var titleLabel = this.FindByName<Label>("EditorTitleLabel");
            PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == TextProperty.PropertyName || e.PropertyName == MaxCharacterLengthProperty.PropertyName)
                {
                    UpdateCounter();
                }
                else if (titleLabel != null && (e.PropertyName == TitleProperty.PropertyName || e.PropertyName == FieldIsRequiredProperty.PropertyName))
                {
                    // The label's Text is set directly: with Title "Notes" and FieldIsRequired
                    // true, it reads "Notes *".
                    titleLabel.Text = FieldIsRequired ? $"{Title} *" : Title;
                }
            };
            // This first call fills the counter before any property changes; for example, empty
            // text with a limit of 400 shows 0/400.
            UpdateCounter();
        }

        private void UpdateCounter()
        {
            // Null text counts as zero characters.
            CounterLabel.Text = $"{Text?.Length ?? 0}/{MaxCharacterLength}";
        }
    }
}
