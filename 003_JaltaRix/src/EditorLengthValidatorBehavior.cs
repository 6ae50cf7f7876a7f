using Xamarin.Forms;

namespace JaltaRix
{
    /// <summary>
    /// Caps the Editor's text at MaxLength by dropping the last character whenever the limit is
    /// passed.
    /// </summary>
    public class EditorLengthValidatorBehavior : Behavior<Editor>
    {
        public int MaxLength { get; set; }

        protected override void OnAttachedTo(Editor bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Editor bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.TextChanged -= OnTextChanged;
        }

        /// <summary>
        /// Text.Length is read without a null check, so this relies on Text being non-null when the
        /// event fires.
        /// </summary>
        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var editor = (Editor)sender;
            if (editor.Text.Length > MaxLength)
            {
                // Editor fires on every new char and when backspace is held, e.NewTextValue won't be reliable, so use .Text instead
                var text = editor.Text;
                // Only one character is removed per event. The Text assignment fires TextChanged
                // again, which repeats the trim until the length is within MaxLength.
                text = text.Remove(text.Length - 1);
                editor.Text = text;
            }
        }
    }
}
