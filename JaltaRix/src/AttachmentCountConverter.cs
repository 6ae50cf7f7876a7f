using System;
using System.Collections;
using System.Globalization;
using Xamarin.Forms;

namespace JaltaRix
{
    /// <summary>
    /// Turns an attachment count (or a list of attachments) into its text, empty for none.
    /// </summary>
    public class AttachmentCountConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int count = value is ICollection list ? list.Count
                : value is int number ? number
                : 0;

            return count > 0 ? count.ToString(CultureInfo.CurrentCulture) : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
