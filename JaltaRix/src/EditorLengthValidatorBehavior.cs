using Xamarin.Forms;

namespace JaltaRix
{
    /// <summary>
    /// Caps the Editor's text at MaxLength by dropping the characters past the limit whenever it is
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
        /// A null Text is left as it is, since it cannot exceed MaxLength.
        /// </summary>
        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var editor = (Editor)sender;
            if (editor.Text != null && editor.Text.Length > MaxLength)
            {
                // Editor fires on every new char and when backspace is held, e.NewTextValue won't be reliable, so use .Text instead
                var text = editor.Text;
                // All characters past MaxLength are removed at once, so the TextChanged fired by the
                // Text assignment finds the length within MaxLength.
                text = text.Substring(0, MaxLength);
                editor.Text = text;
            }
        }
    }
}
