/*
 * Wraps an entry whose text can be hidden or revealed, along with a tappable visibility label, an
 * error label and a framed border. Bindable properties carry its state and defaults. Handlers for
 * the inner entry's focus, unfocus, completion and text changes re-raise them through this view's
 * own events. Each handler passes any exception to RaygunHelper.SendInBackground instead of
 * letting it propagate. Callers switch the valid, invalid and enabled state through the public
 * methods, and most visual changes are posted to the main thread.
 */
using System;
using Xamarin.Forms;
using Xamarin.Essentials;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HiddenTextEntry : ContentView
    {
        #region Bindable Properties

        /// <summary>
        /// Defaults to true, so the text starts hidden, which matches the default "Show" label text
        /// below.
        /// </summary>
        public static readonly BindableProperty IsHiddenProperty = BindableProperty.Create(
            nameof(IsHidden),
            typeof(bool),
            typeof(HiddenTextEntry),
            true);

        public bool IsHidden
        {
            get { return (bool)GetValue(IsHiddenProperty); }
            set { SetValue(IsHiddenProperty, value); }
        }

        /// <summary>
        /// Holds the entry's text and defaults to an empty string rather than null.
        /// </summary>
        public static readonly BindableProperty HiddenEntryTextProperty = BindableProperty.Create(
            nameof(HiddenEntryText),
            typeof(string),
            typeof(HiddenTextEntry),
            string.Empty);

        public string HiddenEntryText
        {
            get { return (string)GetValue(HiddenEntryTextProperty); }
            set { SetValue(HiddenEntryTextProperty, value); }
        }

        /// <summary>
        /// VisibilityLabel_Tapped overwrites this with "Show" or "Hide" on every tap, so any custom
        /// value lasts only until the first tap.
        /// </summary>
        public static readonly BindableProperty VisibilityLabelTextProperty = BindableProperty.Create(
            nameof(VisibilityLabelText),
            typeof(string),
            typeof(HiddenTextEntry),
            "Show");

        public string VisibilityLabelText
        {
            get { return (string)GetValue(VisibilityLabelTextProperty); }
            set { SetValue(VisibilityLabelTextProperty, value); }
        }

        /// <summary>
        /// SetValidState reads this to decide whether to hide the error label, and SetInvalidState
        /// only sets it when given non-empty text.
        /// </summary>
        public static readonly BindableProperty ErrorLabelTextProperty = BindableProperty.Create(
            nameof(ErrorLabelText),
            typeof(string),
            typeof(HiddenTextEntry),
            string.Empty);

        public string ErrorLabelText
        {
            get { return (string)GetValue(ErrorLabelTextProperty); }
            set { SetValue(ErrorLabelTextProperty, value); }
        }

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(
            "Title",
            typeof(string),
            typeof(HiddenTextEntry),
            string.Empty);

        /// <summary>
        /// Defaults to 42.
        /// </summary>
        public static readonly BindableProperty EntryHeightProperty = BindableProperty.Create(
            nameof(EntryHeight),
            typeof(int),
            typeof(HiddenTextEntry),
            42);

        public int EntryHeight
        {
            get { return (int)GetValue(EntryHeightProperty); }
            set { SetValue(EntryHeightProperty, value); }
        }

        /// <summary>
        /// Defaults to 100 characters.
        /// </summary>
        public static readonly BindableProperty MaxCharacterLengthProperty = BindableProperty.Create(
            nameof(MaxCharacterLength),
            typeof(int),
            typeof(HiddenTextEntry),
            100);

        public int MaxCharacterLength
        {
            get { return (int)GetValue(MaxCharacterLengthProperty); }
            set { SetValue(MaxCharacterLengthProperty, value); }
        }

        public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(
            nameof(Keyboard),
            typeof(Keyboard),
            typeof(HiddenTextEntry),
            Keyboard.Default);

        public Keyboard Keyboard
        {
            get { return (Keyboard)GetValue(KeyboardProperty); }
            set { SetValue(KeyboardProperty, value); }
        }

        /// <summary>
        /// When true, the focus handlers switch the frame between its normal and highlight border;
        /// when false, focus leaves the border alone.
        /// </summary>
        public static readonly BindableProperty HighlightOnFocusProperty = BindableProperty.Create(
            nameof(HighlightOnFocus),
            typeof(bool),
            typeof(HiddenTextEntry),
            false);

        public bool HighlightOnFocus
        {
            get { return (bool)GetValue(HighlightOnFocusProperty); }
            set { SetValue(HighlightOnFocusProperty, value); }
        }

        /// <summary>
        /// Used as the normal border color and also overwritten by SetValidState and
        /// SetInvalidState with fixed hex values.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(
            nameof(BorderColor),
            typeof(Color),
            typeof(FormEntry),
            Color.FromHex("#7a7b87"));

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        /// <summary>
        /// The frame binds to this by name while the entry has focus, but only when
        /// HighlightOnFocus is true.
        /// </summary>
        public static readonly BindableProperty HighlightBorderColorProperty = BindableProperty.Create(
            nameof(HighlightBorderColor),
            typeof(Color),
            typeof(FormEntry),
            Color.FromHex("#0d868e"));

        public Color HighlightBorderColor
        {
            get { return (Color)GetValue(HighlightBorderColorProperty); }
            set { SetValue(HighlightBorderColorProperty, value); }
        }

        #endregion Bindable Properties

        /// <summary>
        /// These parameterless events let a parent react without inspecting the inner controls.
        /// </summary>
        public event Action OnHiddenIconTapped;
        public event Action OnFocused;
        public event Action OnUnfocused;
        public event Action OnCompleted;

        /// <summary>
        /// Re-raised with the inner entry's original sender and arguments, so subscribers see the
        /// entry, not this view, as sender.
        /// </summary>
        public event EventHandler<TextChangedEventArgs> TextChanged;

        public HiddenTextEntry()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Highlights the border before raising OnFocused, so subscribers already see the focused
        /// look.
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
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Both branches are posted to the main thread, so the change lands after the calling
        /// handler returns. Focused uses width 2 and the highlight color. Unfocused goes back to
        /// width 1 and the normal color.
        /// </summary>
        private void EnableHighlightColor(bool enabled)
        {
            if (enabled)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    EntryFrame.BorderWidth = 2;
                    // Binds by property name, so the color comes from whatever BindingContext the
                    // frame has and follows later changes to that property.
                    EntryFrame.SetBinding(Button.BorderColorProperty, "HighlightBorderColor");
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    EntryFrame.BorderWidth = 1;
                    EntryFrame.SetBinding(Button.BorderColorProperty, "BorderColor");
                });
            }
        }

        /// <summary>
        /// Undoes the highlight only when HighlightOnFocus is set, mirroring EntryControl_Focused.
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

        /// <summary>
        /// Completed fires when the user confirms input, such as pressing the keyboard's return
        /// key.
        /// </summary>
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

        /// <summary>
        /// Posting to the main thread lets callers on any thread request focus, but the focus
        /// happens later, not before this method returns.
        /// </summary>
        public void FocusEntry()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                HiddenEntry.Focus();
            });
        }

        /// <summary>
        /// Toggles IsHidden and the label text together. From the defaults (true, "Show"), one tap
        /// gives false and "Hide", and a second tap restores true and "Show".
        /// </summary>
        private void VisibilityLabel_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (IsHidden)
                {
                    IsHidden = false;
                    VisibilityLabelText = "Hide";
                }
                else
                {
                    IsHidden = true;
                    VisibilityLabelText = "Show";
                }

                // Raised after the state has flipped, so handlers read the new IsHidden value.
                OnHiddenIconTapped?.Invoke();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Forwards every text change of the inner entry.
        /// </summary>
        private void HiddenEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                TextChanged?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// With false this calls SetInvalidState with no text, so only the border color changes and
        /// the error label is left as it was.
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
        /// Non-empty text shows the error label and sets the error border inside one main-thread
        /// post. Empty or null text changes only the border, directly on the calling thread.
        /// </summary>
        public void SetInvalidState(string errorText = "")
        {
            try
            {
                if (!string.IsNullOrEmpty(errorText))
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ErrorLabelText = errorText;
                        ErrorLabel.IsVisible = true;
                        BorderColor = Color.FromHex("#d90000");
                });
                }
                else if (string.IsNullOrEmpty(errorText))
                {
                    // The error label text and visibility are untouched here, so an earlier
                    // message stays as it was.
                    BorderColor = Color.FromHex("#d90000");
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Hides the error label only when ErrorLabelText is non-empty. Because ErrorLabelText is
        /// never cleared here, later calls keep taking the posted branch once an error text has
        /// been set.
        /// </summary>
        public void SetValidState()
        {
            try
            {
                if (!string.IsNullOrEmpty(ErrorLabelText))
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ErrorLabel.IsVisible = false;
                        BorderColor = Color.FromHex("#979797");
                });
                }
                else if (string.IsNullOrEmpty(ErrorLabelText))
                {
                    // No error text was ever set, so only the border is reset, synchronously on
                    // the calling thread.
                    BorderColor = Color.FromHex("#979797");
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Disabling the inner entry blocks typing but leaves the visibility label tappable.
        /// </summary>
        public void DisableTextEntry()
        {
            HiddenEntry.IsEnabled = false;
        }

        public void EnableTextEntry()
        {
            HiddenEntry.IsEnabled = true;
        }
    }
}
