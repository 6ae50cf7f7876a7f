/*
 * Formats a thread item's time as a local short date plus a 12-hour time. AltEntryDateUtc is used
 * when it has a value, and EntryDateUtc otherwise. Any exception is sent to RaygunHelper, and an
 * empty string is shown instead.
 */
using System;
using System.Globalization;

using Xamarin.Forms;

using JaltaRix.ViewModels.Communication.Messaging;

namespace JaltaRix
{
    public class ThreadItemCallDateTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value == null) return string.Empty;
                // A value of another type makes this cast throw, and the catch turns that into an
                // empty string.
                var message = (ViewMessagePageListViewModel) value;

                if (message == null) return string.Empty;

                // When AltEntryDateUtc has a value it is used, even if EntryDateUtc is later.
                if (message.AltEntryDateUtc != null)
                {
                    var entryDateUtc = TimeZoneInfo.ConvertTimeFromUtc(message.AltEntryDateUtc.Value, TimeZoneInfo.Local);
                    var dateFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + ", h:mm tt";
                    return entryDateUtc.ToString(dateFormat);
                }
                else
                {
                    // ConvertTimeFromUtc throws for a Local-kind DateTime, and that exception also
                    // ends in the catch.
                    var entryDateUtc = TimeZoneInfo.ConvertTimeFromUtc(message.EntryDateUtc, TimeZoneInfo.Local);
                    var dateFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + ", h:mm tt";
                    return entryDateUtc.ToString(dateFormat);
                }
            }
            catch(Exception ex) 
            {
                // The exception is reported and the binding still gets a string, so the cell shows
                // no date.
                RaygunHelper.SendInBackground(ex);
                return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
