/*
 * Shows a payment message as a label inside a bubble frame, and picks the user's or the
 * co-parent's label and frame types from IsCurrentUser. Changing Text updates the current label in
 * place. Changing IsCurrentUser rebuilds both label and frame through BuildBubble, which carries
 * the text over.
 */
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml
{
    /// <summary>
    /// A payment's message in a bubble: the user's own bubble (IsCurrentUser) or the co-parent's.
    /// </summary>
    public class PaymentMessage : ContentView
    {
        /// <summary>
        /// Writes straight into whichever label BuildBubble last created, so text changes never
        /// rebuild the bubble.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            nameof(Text),
            typeof(string),
            typeof(PaymentMessage),
            string.Empty,
            propertyChanged: (bindable, oldValue, newValue) => ((PaymentMessage)bindable).MessageLabel.Text = (string)newValue);

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// The default is true, so the constructor first builds the user's bubble. Any later change
        /// replaces the whole Content.
        /// </summary>
        public static readonly BindableProperty IsCurrentUserProperty = BindableProperty.Create(
            nameof(IsCurrentUser),
            typeof(bool),
            typeof(PaymentMessage),
            true,
            propertyChanged: (bindable, oldValue, newValue) => ((PaymentMessage)bindable).BuildBubble());

        public bool IsCurrentUser
        {
            get => (bool)GetValue(IsCurrentUserProperty);
            set => SetValue(IsCurrentUserProperty, value);
        }

        /// <summary>
        /// Not readonly, because each BuildBubble call swaps in a new label that later Text changes
        /// must reach.
        /// </summary>
        private Label MessageLabel;

        public PaymentMessage()
        {
            BuildBubble();
        }

        void BuildBubble()
        {
            MessageLabel = IsCurrentUser ? (Label)new PaymentMessageLabel() : new PaymentCoparentMessageLabel();
            // Copies the current Text into the new label, so switching IsCurrentUser after Text is
            // set keeps the message.
            MessageLabel.Text = Text;
            Frame bubble = IsCurrentUser ? (Frame)new PaymentMessageFrame() : new PaymentCoparentMessageFrame();
            bubble.Content = MessageLabel;
            Content = bubble;
        }
    }
}
