/*
 * Picks a call-direction image file name by comparing the bound user id with AppSettings.UserID.
 */
using System;
using System.Globalization;

using Xamarin.Forms;

using JaltaRix.ViewModels.Communication.Messaging;

namespace JaltaRix
{
    public class CallDirectionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The 'as int?' cast turns null or any non-int value into null instead of throwing, so
            // such values reach the false branch.
            var userId = value as int?;

            if (userId != null)
            {
                // Only an id equal to AppSettings.UserID gets the inbound image; every other id,
                // including zero, gets the outbound one.
                return userId == JaltaRix.Data.AppSettings.UserID ? "call_inbound_green.png" : "outbound_call_icon_light_gray.png";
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
