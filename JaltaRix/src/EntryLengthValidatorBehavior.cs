using Xamarin.Forms;

namespace JaltaRix
{
    /// <summary>
    /// Entry counterpart of EditorLengthValidatorBehavior, with the same rule of dropping the
    /// characters past MaxLength.
    /// </summary>
    public class EntryLengthValidatorBehavior : Behavior<Entry>
    {
        public int MaxLength { get; set; }

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.TextChanged -= OnTextChanged;
        }

        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = (Entry)sender;
            // Null Text is left as it is. With MaxLength 0, any typed character is removed again.
            if (entry.Text != null && entry.Text.Length > MaxLength)
            {
                // Entry fires on every new char and when backspace is held, e.NewTextValue won't be reliable, so use .Text instead
                var text = entry.Text;
                // All characters past MaxLength are removed at once, so the TextChanged fired by the
                // Text assignment finds the length within MaxLength.
                text = text.Substring(0, MaxLength);
                entry.Text = text;
            }
        }
    }
}
