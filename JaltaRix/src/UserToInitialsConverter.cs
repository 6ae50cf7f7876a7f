/*
 * Chooses initials for a user id: "?" for zero, UserData.Initials when the id equals
 * AppSettings.UserID, and UserData.CoparentInitials for every other id.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using JaltaRix.ViewModels.Communication.Messaging;

namespace JaltaRix
{
    public class UserToInitialsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed int; null or a long makes this throw.
            var userId = (int)value;

            if (userId == 0)
            {
                return "?";
            }
            else if (userId == Data.AppSettings.UserID)
            {
                return Data.UserData.Initials;
            }
            else
            {
                return Data.UserData.CoparentInitials;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
