/*
 * Maps an info library field type to an image file name for display through Xamarin.Forms binding.
 * Convert casts the bound value to the enum and picks a gray icon name, while ConvertBack always
 * returns null.
 */
using System;
using System.Globalization;
using ALRITRA.Core.Models.InfoLibrary;
using Xamarin.Forms;

namespace JaltaRix.Pages.InfoLibrary
{
    public class FieldTypeToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Field types without a case fall through the default branch and return this empty
            // string.
            object retval = "";

            // Unboxing requires a boxed InfoLibraryFieldType: null throws NullReferenceException
            // and any other type throws InvalidCastException.
            InfoLibraryFieldType field = (InfoLibraryFieldType)value;
            switch (field)
            {
                case InfoLibraryFieldType.Name:
                    retval = "account_box_gray";
                    break;
                case InfoLibraryFieldType.Phone:
                    retval = "contact_phone_gray.png";
                    break;
                case InfoLibraryFieldType.Email:
                    retval = "contact_mail_gray.png";
                    break;
                // The last four cases all map to the same address card icon.
                case InfoLibraryFieldType.KeyInformationAbout:
                    retval = "address_card_gray.png";
                    break;
                case InfoLibraryFieldType.Employer:
                    retval = "address_card_gray.png";
                    break;
                case InfoLibraryFieldType.Doctor:
                    retval = "address_card_gray.png";
                    break;
                case InfoLibraryFieldType.EmergencyContact:
                    retval = "address_card_gray.png";
                    break;
                default:
                    break;
            }

            return retval;

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }


    }
}
