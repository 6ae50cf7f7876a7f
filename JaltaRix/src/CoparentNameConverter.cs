using System;
using System.Globalization;
using Xamarin.Forms;

namespace JaltaRix
{
    /// <summary>
    /// Maps the user id of an item to the name to show: the signed-in user's own name for their
    /// id, the co-parent's name for any other id.
    /// </summary>
    public class CoparentNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is int userId && userId == Data.AppSettings.UserID)
            {
                return Data.UserData.Name;
            }

            return Data.UserData.CoparentName;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
