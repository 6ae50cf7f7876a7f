/*
 * Implements a currency input control that builds an amount from single digit keystrokes, the way
 * a cash register does. Each change that reaches the inner entry's TextChanged handler is checked,
 * and a single digit is appended to AmountString. The entry is then cleared so the next key
 * arrives on its own, and backspace drops the last digit. UpdateAmountLabel reads AmountString as
 * a count of cents and writes Amount and AmountDisplayString on the main thread. Focus handlers
 * swap the frame's border width and color binding when HighlightOnFocus is set, and most methods
 * catch exceptions and report them through RaygunHelper.SendInBackground.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Globalization;

namespace JaltaRix.Rebrand.Xaml.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormMoneyEntry : ContentView
    {
        /// <summary>
        /// Every bindable property here defaults to TwoWay binding, so values the control writes
        /// itself, such as Amount, AmountString and AmountDisplayString, flow back to whatever they
        /// are bound to.
        /// </summary>
        public static readonly BindableProperty TextProperty
            = BindableProperty.Create(nameof(Text), typeof(string), typeof(FormMoneyEntry), defaultValue: string.Empty, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty TitleProperty
            = BindableProperty.Create(nameof(Title), typeof(string), typeof(FormMoneyEntry), defaultValue: string.Empty, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Value in currency units, equal to AmountString divided by 100; inside this class it is
        /// written only by UpdateAmountLabel, never parsed back from the display text.
        /// </summary>
        public static readonly BindableProperty AmountProperty
            = BindableProperty.Create(nameof(Amount), typeof(decimal), typeof(FormMoneyEntry), defaultValue: decimal.Zero, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Raw digits typed so far, read as cents: "12345" stands for 123.45. The TextChanged
        /// handler never stores a leading zero and stops appending once six digits are held, so
        /// typing can reach at most "999999", shown as 9,999.99.
        /// </summary>
        public static readonly BindableProperty AmountStringProperty
            = BindableProperty.Create(nameof(AmountString), typeof(string), typeof(FormMoneyEntry), defaultValue: string.Empty, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The default matches what UpdateAmountLabel writes for an empty AmountString, so an
        /// untouched control and a fully backspaced one look the same.
        /// </summary>
        public static readonly BindableProperty AmountDisplayStringProperty
            = BindableProperty.Create(nameof(AmountDisplayString), typeof(string), typeof(FormMoneyEntry), defaultValue: @"$0.00", defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty TitleFontSizeProperty
            = BindableProperty.Create(nameof(TitleFontSize), typeof(int), typeof(FormMoneyEntry), defaultValue: 18, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty EntryFontSizeProperty
            = BindableProperty.Create(nameof(EntryFontSize), typeof(int), typeof(FormMoneyEntry), defaultValue: 18, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty MemoProperty
            = BindableProperty.Create(nameof(Memo), typeof(string), typeof(FormMoneyEntry), defaultValue: string.Empty, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty MemoIsVisibleProperty
            = BindableProperty.Create(nameof(MemoIsVisible), typeof(bool), typeof(FormMoneyEntry), defaultValue: false, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty HighlightOnFocusProperty
            = BindableProperty.Create(nameof(HighlightOnFocus), typeof(bool), typeof(FormMoneyEntry), defaultValue: false, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty EntryHeightProperty
            = BindableProperty.Create(nameof(EntryHeight), typeof(int), typeof(FormMoneyEntry), defaultValue: 42, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty MaxCharacterLengthProperty
            = BindableProperty.Create(nameof(MaxCharacterLength), typeof(int), typeof(FormMoneyEntry), defaultValue: 100, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty BorderColorProperty
            = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(FormMoneyEntry), defaultValue: Color.FromHex("#7a7b87"), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty HighlightBorderColorProperty
            = BindableProperty.Create(nameof(HighlightBorderColor), typeof(Color), typeof(FormMoneyEntry), defaultValue: Color.FromHex("#0d868e"), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty SpacingProperty
            = BindableProperty.Create(nameof(Spacing), typeof(int), typeof(FormMoneyEntry), defaultValue: 10, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty KeyboardTypeProperty
            = BindableProperty.Create(nameof(KeyboardType), typeof(Keyboard), typeof(FormMoneyEntry), Keyboard.Default, BindingMode.TwoWay);

        /// <summary>
        /// Changes to this flag are picked up in OnPropertyChanged, which swaps between the plain
        /// and the required title label.
        /// </summary>
        public static readonly BindableProperty FieldIsRequiredProperty
            = BindableProperty.Create(nameof(FieldIsRequired), typeof(bool), typeof(FormMoneyEntry), defaultValue: false, defaultBindingMode: BindingMode.TwoWay);

        public new string Text { 
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public string Title {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public decimal Amount {
            get { return (decimal)GetValue(AmountProperty); }
            set { SetValue(AmountProperty, value); }
         }

        public string AmountString {
            get { return (string)GetValue(AmountStringProperty); }
            set { SetValue(AmountStringProperty, value); }
        }

        public string AmountDisplayString {
            get { return (string)GetValue(AmountDisplayStringProperty); }
            set { SetValue(AmountDisplayStringProperty, value); }
        }

        public int TitleFontSize {
            get { return (int)GetValue(TitleFontSizeProperty); } 
            set { SetValue(TitleFontSizeProperty, value); } 
        }

        public int EntryFontSize {
            get { return (int)GetValue(EntryFontSizeProperty); } 
            set { SetValue(EntryFontSizeProperty, value); } 
        }

        public string Memo {
            get { return (string)GetValue(MemoProperty); }
            set { SetValue(MemoProperty, value); }
        }

        public bool MemoIsVisible {
            get { return (bool)GetValue(MemoIsVisibleProperty); }
            set { SetValue(MemoIsVisibleProperty, value); }
        }

        public bool HighlightOnFocus {
            get { return (bool)GetValue(HighlightOnFocusProperty); }
            set { SetValue(HighlightOnFocusProperty, value); }
        }

        public int EntryHeight {
            get { return (int)GetValue(EntryHeightProperty); }
            set { SetValue(EntryHeightProperty, value); }
        }

        public int MaxCharacterLength {
            get { return (int)GetValue(MaxCharacterLengthProperty); }
            set { SetValue(MaxCharacterLengthProperty, value); }
        }

        public Color BorderColor {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public Color HighlightBorderColor {
            get { return (Color)GetValue(HighlightBorderColorProperty); }
            set { SetValue(HighlightBorderColorProperty, value); }
        }

        public int Spacing {
            get { return (int)GetValue(SpacingProperty); }
            set { SetValue(SpacingProperty, value); }
        }

        public Keyboard KeyboardType
        {
            get { return (Keyboard)GetValue(KeyboardTypeProperty); }
            set { SetValue(KeyboardTypeProperty, value); }
        }

        public bool FieldIsRequired
        {
            get { return (bool)GetValue(FieldIsRequiredProperty); }
            set { SetValue(FieldIsRequiredProperty, value); }
        }

        /// <summary>
        /// These events are raised after the control's own handling of the matching entry event,
        /// and only if that handling did not throw.
        /// </summary>
        public event Action OnFocused;
        public event Action OnUnfocused;
        public event Action OnCompleted;
        public event EventHandler OnBackspaced;
        public event EventHandler<TextChangedEventArgs> TextChanged;

        public FormMoneyEntry ()
        {
            InitializeComponent ();
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            try
            {
                // The base call runs first so bindable property change notifications still go out
                // before the label swap below.
                base.OnPropertyChanged(propertyName);

                if(propertyName == nameof(FieldIsRequired))
                {
                    if (FieldIsRequired)
                    {
                        // Both label updates are queued to the main thread; exactly one of the two
                        // title labels ends up visible for either value of the flag.
                        Device.BeginInvokeOnMainThread(() => {
                            EntryTitleLabel.IsVisible = false;
                            EntryTitleLabelRequired.IsVisible = true;
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() => {
                            EntryTitleLabel.IsVisible = true;
                            EntryTitleLabelRequired.IsVisible = false;
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// When HighlightOnFocus is set, the border is switched to its highlighted look before
        /// OnFocused subscribers run.
        /// </summary>
        void FormMoneyEntryControl_Focused(object sender, FocusEventArgs e)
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
        /// Sets border width 2 and binds the border color to the HighlightBorderColor path when
        /// enabled, otherwise width 1 and the BorderColor path; both paths resolve against the
        /// frame's binding context, and the work is queued to the main thread.
        /// </summary>
        void EnableHighlightColor(bool enabled) 
        {
            if (enabled)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    FormMoneyEntryFrame.BorderWidth = 2;
                    // SetBinding replaces the earlier binding on that property, so while this
                    // highlight binding is active a change to BorderColor, for example from
                    // SetInvalidState, does not reach the border until unfocus rebinds it.
                    FormMoneyEntryFrame.SetBinding(Button.BorderColorProperty, "HighlightBorderColor");
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    FormMoneyEntryFrame.BorderWidth = 1;
                    FormMoneyEntryFrame.SetBinding(Button.BorderColorProperty, "BorderColor");
                });
            }
        }

        void FormMoneyEntryControl_Unfocused(object sender, FocusEventArgs e)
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

        void FormMoneyEntryControl_Completed(object sender, EventArgs e)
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
        /// Turns each keystroke in the entry into a change to AmountString, then clears the entry
        /// so its text never holds more than the latest key.
        /// </summary>
        void FormMoneyEntryControl_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Empty new text, such as the value produced when the entry is cleared further
                // down, is ignored so clearing adds nothing.
                if (string.IsNullOrEmpty(e.NewTextValue))
                { return; }

                // Only a single digit passes; anything else, such as a pasted string or a letter,
                // skips to the clearing step and is discarded.
                if (IsValidAmountInput(e.NewTextValue))
                {
                    // A zero typed while nothing is stored would only add a leading zero, so it is
                    // dropped and the method returns without raising TextChanged.
                    if (string.IsNullOrEmpty(AmountString) && e.NewTextValue == "0")
                    { FormMoneyEntryControl.Text = ""; return; }

                    // With six digits already stored, the new digit is rejected by returning at
                    // once, which also skips the clearing step and the TextChanged event below.
                    if (AmountString.Length > 5)
                    {
                        return;
                    }

                    // Example: AmountString "12" plus typed "3" becomes "123", which
                    // UpdateAmountLabel shows as 1.23.
                    AmountString += e.NewTextValue;
                    UpdateAmountLabel();
                }

                // Non-digit input and appended digits both reach this point, so TextChanged
                // subscribers see every keystroke except the rejected zero or over-length cases.
                FormMoneyEntryControl.Text = "";
                TextChanged?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Recomputes Amount and AmountDisplayString from AmountString by length; because the work
        /// is queued to the main thread, code running right after a call may still see the old
        /// values.
        /// </summary>
        void UpdateAmountLabel()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Empty input resets both outputs to zero.
                    if (AmountString.Length == 0)
                    {
                        AmountDisplayString = "$0.00";
                        Amount = decimal.Zero;
                        return;
                    }
                    // One digit is padded as hundredths: "5" shows "$0.05" and sets Amount to
                    // 0.05.
                    if (AmountString.Length == 1)
                    {
                        AmountDisplayString = "$0.0" + AmountString;
                        Amount = GetDecimalAmountFromString(AmountString) / 100;
                        return;
                    }
                    // Two digits fill the cents: "42" shows "$0.42" and sets Amount to 0.42.
                    if (AmountString.Length == 2)
                    {
                        AmountDisplayString = "$0." + AmountString;
                        Amount = GetDecimalAmountFromString(AmountString) / 100;
                        return;
                    }
                    // For three or more digits the parsed integer is divided by 100: "12345" gives
                    // 123.45, and the text comes from the current culture's currency format
                    // instead of the fixed "$" prefix used above.
                    if (AmountString.Length > 2)
                    {
                        decimal amount = GetDecimalAmountFromString(AmountString);
                        if (amount >= 0)
                        {
                            var dollarAmount = amount / 100;
                            Amount = dollarAmount;
                            AmountDisplayString = dollarAmount.ToString("C2", CultureInfo.CurrentCulture);
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Returns zero for null, empty or unparsable text instead of throwing; the current culture
        /// decides the decimal and group separators.
        /// </summary>
        private decimal GetDecimalAmountFromString(string amount)
        {
            if (string.IsNullOrEmpty(amount))
                return decimal.Zero;

            try
            {
                // AmountString holds digits only here, so these flags let it parse as a plain
                // whole number of cents.
                return decimal.TryParse(amount,
                    NumberStyles.AllowCurrencySymbol | NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign
                    | NumberStyles.AllowLeadingWhite | NumberStyles.AllowThousands | NumberStyles.AllowTrailingSign
                    | NumberStyles.AllowTrailingWhite,
                    CultureInfo.CurrentCulture, out decimal result) ? result : decimal.Zero;
            }
            catch (Exception)
            {
                return decimal.Zero;
            }
        }

        /// <summary>
        /// Accepts exactly one character that int.TryParse reads as a number, which limits input to
        /// a single digit; signs, spaces and letters all return false.
        /// </summary>
        bool IsValidAmountInput(string character)
        {
            try
            {
                if (character.Length > 1)
                {
                    return false;
                }

                if (int.TryParse(character, out int _))
                {
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// Focus is requested on the main thread, so callers on any thread can use this to bring up
        /// the entry.
        /// </summary>
        public void FocusEntry()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                FormMoneyEntryControl.Focus();
            });
        }

        /// <summary>
        /// Overwrites BorderColor with a fixed color; nothing here stores the previous value for
        /// later restoring.
        /// </summary>
        public void SetInvalidState()
        {
            BorderColor = Color.FromHex("#d90000");
        }

        /// <summary>
        /// Also writes a fixed color, which SetValidState uses whatever BorderColor held before
        /// SetInvalidState.
        /// </summary>
        public void SetValidState()
        {
            BorderColor = Color.FromHex("#979797");
        }

        /// <summary>
        /// Marks the border invalid and shows the given text under the control; UnsetErrorState
        /// undoes both steps.
        /// </summary>
        public void SetErrorState(string errorText)
        {
            try
            {
                SetInvalidState();
                ErrorTextLabel.IsVisible = true;
                ErrorTextLabel.Text = errorText;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Restores the valid border color, then hides and empties the error label.
        /// </summary>
        public void UnsetErrorState()
        {
            try
            {
                SetValidState();
                ErrorTextLabel.IsVisible = false;
                ErrorTextLabel.Text = string.Empty;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Drops the last stored digit and refreshes the display, then raises OnBackspaced.
        /// </summary>
        void FormMoneyEntryControl_OnBackspace(object sender, EventArgs e)
        {
            try
            {
                // Example: "123" becomes "12" and shows "$0.12"; a single digit or an empty string
                // becomes empty, so repeated backspace stops at "$0.00" and never fails on an
                // empty string.
                AmountString = AmountString.Length > 1
                    ? AmountString.Remove(AmountString.Length - 1)
                    : string.Empty;

                UpdateAmountLabel();

                OnBackspaced?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Tapping the amount area restores the zero display text if it was cleared, then moves
        /// focus to the entry so typed keys reach the TextChanged handler.
        /// </summary>
        void AmountFrame_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(AmountDisplayString))
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        AmountDisplayString = "$0.00";
                    });
                }

                // Unlike FocusEntry, this calls Focus directly instead of queuing it to the main
                // thread.
                FormMoneyEntryControl.Focus();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
