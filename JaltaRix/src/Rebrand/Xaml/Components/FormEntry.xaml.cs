/*
 * Code-behind for a XAML-defined field. InitializeComponent builds the layout, and the methods
 * here work on its named EntryControl, EntryFrame and ErrorLabel. The EntryControl_ handlers pass
 * the inner entry's focus, completion and text events on as this control's events. Each handler
 * runs inside a try/catch that sends any exception, including one thrown by a subscriber, to
 * RaygunHelper.SendInBackground, so the exception does not propagate. Validity is shown by writing
 * BorderColor and toggling ErrorLabel directly, not through bindings.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Components
{
    /// <summary>
    /// A titled text field with a rounded border, the one-line twin of FormEditor and the visible
    /// twin of HiddenTextEntry: the border takes the highlight colour while focused (with
    /// HighlightOnFocus), turns red for SetInvalidState, and SetInvalidState with a text shows it
    /// under the field.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormEntry : ContentView
    {
        #region Bindable Properties

        /// <summary>
        /// The default binding mode is TwoWay, so a binding set on Text without a mode also writes
        /// back to its source.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            nameof(Text), typeof(string), typeof(FormEntry), string.Empty, BindingMode.TwoWay);

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(
            nameof(Title), typeof(string), typeof(FormEntry), string.Empty);

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(
            nameof(Placeholder), typeof(string), typeof(FormEntry), string.Empty);

        public string Placeholder
        {
            get { return (string)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }
        }

        public static readonly BindableProperty TitleFontSizeProperty = BindableProperty.Create(
            nameof(TitleFontSize), typeof(int), typeof(FormEntry), 18);

        public int TitleFontSize
        {
            get { return (int)GetValue(TitleFontSizeProperty); }
            set { SetValue(TitleFontSizeProperty, value); }
        }

        public static readonly BindableProperty EntryFontSizeProperty = BindableProperty.Create(
            nameof(EntryFontSize), typeof(int), typeof(FormEntry), 16);

        public int EntryFontSize
        {
            get { return (int)GetValue(EntryFontSizeProperty); }
            set { SetValue(EntryFontSizeProperty, value); }
        }

        public static readonly BindableProperty EntryHeightProperty = BindableProperty.Create(
            nameof(EntryHeight), typeof(int), typeof(FormEntry), 42);

        public int EntryHeight
        {
            get { return (int)GetValue(EntryHeightProperty); }
            set { SetValue(EntryHeightProperty, value); }
        }

        public static readonly BindableProperty SpacingProperty = BindableProperty.Create(
            nameof(Spacing), typeof(int), typeof(FormEntry), 8);

        public int Spacing
        {
            get { return (int)GetValue(SpacingProperty); }
            set { SetValue(SpacingProperty, value); }
        }

        /// <summary>
        /// The limit defaults to 100 characters.
        /// </summary>
        public static readonly BindableProperty MaxCharacterLengthProperty = BindableProperty.Create(
            nameof(MaxCharacterLength), typeof(int), typeof(FormEntry), 100);

        public int MaxCharacterLength
        {
            get { return (int)GetValue(MaxCharacterLengthProperty); }
            set { SetValue(MaxCharacterLengthProperty, value); }
        }

        public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(
            nameof(Keyboard), typeof(Keyboard), typeof(FormEntry), Keyboard.Default);

        public Keyboard Keyboard
        {
            get { return (Keyboard)GetValue(KeyboardProperty); }
            set { SetValue(KeyboardProperty, value); }
        }

        public static readonly BindableProperty IsReadOnlyProperty = BindableProperty.Create(
            nameof(IsReadOnly), typeof(bool), typeof(FormEntry), false);

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(
            nameof(TextColor), typeof(Color), typeof(FormEntry), Color.FromHex("#333333"));

        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        public static readonly BindableProperty ErrorLabelTextProperty = BindableProperty.Create(
            nameof(ErrorLabelText), typeof(string), typeof(FormEntry), string.Empty);

        public string ErrorLabelText
        {
            get { return (string)GetValue(ErrorLabelTextProperty); }
            set { SetValue(ErrorLabelTextProperty, value); }
        }

        public static readonly BindableProperty HighlightOnFocusProperty = BindableProperty.Create(
            nameof(HighlightOnFocus), typeof(bool), typeof(FormEntry), false);

        public bool HighlightOnFocus
        {
            get { return (bool)GetValue(HighlightOnFocusProperty); }
            set { SetValue(HighlightOnFocusProperty, value); }
        }

        /// <summary>
        /// SetValidState writes #979797 rather than this default, so once any validity call has
        /// run, the normal border takes that grey.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(
            nameof(BorderColor), typeof(Color), typeof(FormEntry), Color.FromHex("#7a7b87"));

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public static readonly BindableProperty HighlightBorderColorProperty = BindableProperty.Create(
            nameof(HighlightBorderColor), typeof(Color), typeof(FormEntry), Color.FromHex("#0d868e"));

        public Color HighlightBorderColor
        {
            get { return (Color)GetValue(HighlightBorderColorProperty); }
            set { SetValue(HighlightBorderColorProperty, value); }
        }

        #endregion Bindable Properties

        /// <summary>
        /// These are plain Actions with no arguments, raised from the inner entry's handlers below.
        /// </summary>
        public event Action OnFocused;
        public event Action OnUnfocused;
        public event Action OnCompleted;

        /// <summary>
        /// TextChanged passes the inner entry as sender, not this FormEntry.
        /// </summary>
        public event EventHandler<TextChangedEventArgs> TextChanged;

        public FormEntry()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The highlight applies only when HighlightOnFocus is true; OnFocused is raised in either
        /// case.
        /// </summary>
        private void EntryControl_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                if (HighlightOnFocus)
                {
                    EnableHighlightColor(true);
                }

                OnFocused?.Invoke();
            }
            catch (Exception ex)
            {
                // A failure in the highlight code or in any OnFocused subscriber ends up here and
                // is reported, not rethrown.
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// This mirrors the focus handler: it restores the plain border only if HighlightOnFocus is
        /// on, then raises OnUnfocused.
        /// </summary>
        private void EntryControl_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                if (HighlightOnFocus)
                {
                    EnableHighlightColor(false);
                }

                OnUnfocused?.Invoke();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void EntryControl_Completed(object sender, EventArgs e)
        {
            try
            {
                OnCompleted?.Invoke();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void EntryControl_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The original sender and args are forwarded unchanged to subscribers.
                TextChanged?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// The change is posted to the main thread, so it runs after the caller returns, in posting
        /// order. Focused border is 2 units wide, otherwise 1. The colour binding is replaced by a
        /// path-only binding to HighlightBorderColor or BorderColor, and a path-only binding
        /// resolves against EntryFrame's BindingContext.
        /// </summary>
        private void EnableHighlightColor(bool enabled)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                EntryFrame.BorderWidth = enabled ? 2 : 1;
                EntryFrame.SetBinding(Button.BorderColorProperty, enabled ? nameof(HighlightBorderColor) : nameof(BorderColor));
            });
        }

        public void FocusEntry()
        {
            // Posted to the main thread so it can be called from any thread; focus happens after
            // this method returns.
            Device.BeginInvokeOnMainThread(() =>
            {
                EntryControl.Focus();
            });
        }

        /// <summary>
        /// True calls SetValidState and false calls SetInvalidState with no text, so this path only
        /// changes the border colour and leaves the error text as it is.
        /// </summary>
        public void UpdateEntryValidState(bool valid)
        {
            if (valid)
            {
                SetValidState();
            }
            else
            {
                SetInvalidState();
            }
        }

        /// <summary>
        /// Colours the border red; with a text, also shows it under the field.
        /// </summary>
        public void SetInvalidState(string errorText = "")
        {
            BorderColor = Color.FromHex("#d90000");
            // A null or empty text leaves ErrorLabel untouched, so a message shown by an earlier
            // call stays visible.
            if (!string.IsNullOrEmpty(errorText))
            {
                ErrorLabelText = errorText;
                ErrorLabel.IsVisible = true;
            }
        }

        /// <summary>
        /// Restores the normal border and hides a shown error text.
        /// </summary>
        public void SetValidState()
        {
            // ErrorLabelText is not cleared; it is only hidden, and it shows again with the same
            // text when ErrorLabel is made visible.
            BorderColor = Color.FromHex("#979797");
            ErrorLabel.IsVisible = false;
        }

        public void DisableTextEntry()
        {
            // Only the inner entry is disabled; IsReadOnly, the title and the border stay as they
            // are.
            EntryControl.IsEnabled = false;
        }

        public void EnableTextEntry()
        {
            EntryControl.IsEnabled = true;
        }
    }
}
