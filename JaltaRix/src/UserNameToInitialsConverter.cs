/*
 * Turns a user name into initials through CommonHelper.GetInitials, using "?" for a null or empty
 * name.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using ALRITRA.Core.Helpers;

namespace JaltaRix
{
    public class UserNameToInitialsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-string value makes this cast throw. Whitespace-only names go to GetInitials
            // rather than getting "?".
            var name = ((string)value);

            if (string.IsNullOrEmpty(name))
            {
                return "?";
            }
            else
            {
                return CommonHelper.GetInitials(name);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
