/*
 * Code-behind for a chat input view built around an editor named ChatBarEditor. Tapping the view
 * queues a focus request for the editor on the main thread. The editor's focus and unfocus
 * handlers re-raise those changes through the two public events. Each text change sets IsValid to
 * whether the editor holds any text. Exceptions in the tap and focus handlers are reported through
 * RaygunHelper instead of propagating.
 */
using System;
using JaltaRix.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatBarTextEditor : ContentView
    {
        /// <summary>
        /// Raised only from the editor's focus handlers; an exception thrown by a subscriber is
        /// caught and reported there.
        /// </summary>
        public event Action OnTextEditorFocused;
        public event Action OnTextEditorUnfocused;

        public string TextEditorText
        {
            get => (string)GetValue(TextEditorTextProperty);
            set => SetValue(TextEditorTextProperty, value);
        }

        /// <summary>
        /// TwoWay by default, so a binding with no mode still pushes editor text back to its
        /// source.
        /// </summary>
        public static readonly BindableProperty TextEditorTextProperty =
            BindableProperty.Create(
                nameof(TextEditorText),
                typeof(string),
                typeof(ChatBarTextEditor),
                string.Empty,
                BindingMode.TwoWay);

        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            set => SetValue(IsValidProperty, value);
        }

        /// <summary>
        /// Starts false and is written only by the text-changed handler, so it reflects the
        /// editor's contents after the first edit.
        /// </summary>
        public static readonly BindableProperty IsValidProperty =
            BindableProperty.Create(
                nameof(IsValid),
                typeof(bool),
                typeof(ChatBarTextEditor),
                false,
                BindingMode.TwoWay);

        public ChatBarTextEditor()
        {
            InitializeComponent();
        }

        void ChatBarTextEditorTapped(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() => ChatBarEditor.Focus());
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        void ChatBarEditor_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                OnTextEditorFocused?.Invoke();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        void ChatBarEditor_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                OnTextEditorUnfocused?.Invoke();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        void ChatBarEditor_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only length is checked, so "" gives false while "a" or a single space gives true.
            if (e.NewTextValue.Length > 0)
            {
                // The assignment is queued rather than immediate, so IsValid can briefly lag the
                // text that triggered it.
                Device.BeginInvokeOnMainThread(() => IsValid = true);
            }
            else
            {
                Device.BeginInvokeOnMainThread(() => IsValid = false);
            }
        }
    }
}
