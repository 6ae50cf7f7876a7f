/*
 * Builds a sentence for a thread item saying who requested which attachment and when. The item's
 * UTC entry time is converted to device-local time first.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using JaltaRix.ViewModels.Communication.Messaging;

namespace JaltaRix
{
    public class AttachmentViewedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the date part follows the culture; the time is always a 12-hour clock with an
            // AM/PM designator.
            var dateFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + ", h:mm tt";

            var attachmentViewed = (ViewMessagePageListViewModel)value;

            if (attachmentViewed != null)
            {
                return attachmentViewed.Name + " requested " + attachmentViewed.FileName + " on " +
                    TimeZoneInfo.ConvertTimeFromUtc(attachmentViewed.EntryDateUtc, TimeZoneInfo.Local).ToString(dateFormat);
            }

            // A null item yields the bool false rather than a string.
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
