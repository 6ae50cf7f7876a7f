using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace JaltaRix.TPControls.Custom
{
    /// <summary>
    /// An entry for a micro-deposit amount below one dollar: "$0." is shown in front and the user
    /// types the cents (up to EntryMaxLength digits), so "03" is $0.03 and "3" is $0.30. Amount is
    /// that value, or null while the field is empty or holds anything but digits.
    /// </summary>
    public class MoneyEntry : ContentView
    {
        public static readonly BindableProperty EntryMaxLengthProperty = BindableProperty.Create(
            nameof(EntryMaxLength), typeof(int), typeof(MoneyEntry), 2,
            propertyChanged: (bindable, oldValue, newValue) => ((MoneyEntry)bindable).AmountEntry.MaxLength = (int)newValue);

        public int EntryMaxLength
        {
            get => (int)GetValue(EntryMaxLengthProperty);
            set => SetValue(EntryMaxLengthProperty, value);
        }

        public event EventHandler EntryCompleted;

        private readonly TPEntry AmountEntry;

        public decimal? Amount
        {
            get
            {
                var digits = AmountEntry.Text?.Trim();
                if (string.IsNullOrEmpty(digits) || !digits.All(char.IsDigit))
                {
                    return null;
                }

                return decimal.Parse("0." + digits, CultureInfo.InvariantCulture);
            }
        }

        public MoneyEntry()
        {
            AmountEntry = new TPEntry
            {
                Keyboard = Keyboard.Numeric,
                MaxLength = EntryMaxLength,
                Placeholder = "00",
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            AmountEntry.Completed += (sender, e) => EntryCompleted?.Invoke(this, e);

            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                Children =
                {
                    new Label { Text = "$0.", FontSize = 16, VerticalOptions = LayoutOptions.Center },
                    AmountEntry
                }
            };
        }
    }
}
