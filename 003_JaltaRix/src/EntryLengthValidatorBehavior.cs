using Xamarin.Forms;

namespace JaltaRix
{
    /// <summary>
    /// Entry counterpart of EditorLengthValidatorBehavior, with the same
    /// trim-one-character-per-event rule.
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
            // Text must be non-null here. With MaxLength 0, any typed character is removed again.
            if (entry.Text.Length > MaxLength)
            {
                // Entry fires on every new char and when backspace is held, e.NewTextValue won't be reliable, so use .Text instead
                var text = entry.Text;
                // Setting Text raises TextChanged again, so a pasted overlong value shrinks one
                // character per pass until it fits.
                text = text.Remove(text.Length - 1);
                entry.Text = text;
            }
        }
    }
}
