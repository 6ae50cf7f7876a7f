/*
 * Picks a missed-call image by comparing the bound user id with AppSettings.UserID; a null or
 * non-int value yields false instead of a file name.
 */
using System;
using System.Globalization;

using Xamarin.Forms;

using JaltaRix.ViewModels.Communication.Messaging;

namespace JaltaRix
{
    public class MissedCallDirectionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var userId = value as int?;

            if (userId != null)
            {
                // Equal ids get the incoming image; any other id gets the outgoing one.
                return userId == JaltaRix.Data.AppSettings.UserID ? "incoming_missed_call.png" : "outgoing_missed_call.png";
            }
            else
            {
                return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
