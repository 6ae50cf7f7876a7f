/*
 * Builds a "local date, time - name" line for a thread item from its UTC EntryDateUtc and its
 * Name.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using JaltaRix.ViewModels.Communication.Messaging;

namespace JaltaRix
{
    public class ThreadItemSentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var dateFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + ", h:mm tt";

            // A value of another type makes this cast throw; only null reaches the false return.
            var message = (ViewMessagePageListViewModel)value;

            if (message != null)
            {
                // The date comes first and the sender name after the dash.
                return TimeZoneInfo.ConvertTimeFromUtc(message.EntryDateUtc, TimeZoneInfo.Local).ToString(dateFormat) + " - " + message.Name;
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
