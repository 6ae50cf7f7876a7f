/*
 * Holds binding converters for dates and amounts. UtcToCallDateConverter shows a call time
 * relative to now through its static FormatCallDate. Two converters format DateTimeOffset values,
 * and the two decimal converters give opposite sign flags for the same amount. Every Convert here
 * catches exceptions from its body, reports them to RaygunHelper and returns an empty string or
 * false.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace JaltaRix
{
    public class UtcToCallDateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // UtcDateTime drops the offset and gives a UTC-kind DateTime, which
                // ConvertTimeFromUtc accepts; a non-DateTimeOffset value throws into the catch.
                var dt = (DateTimeOffset)value;
                return FormatCallDate(TimeZoneInfo.ConvertTimeFromUtc(dt.UtcDateTime, TimeZoneInfo.Local));
            }
            catch(Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // DateTime is the clock time in the value's own offset with Unspecified kind, and the
            // next line reads it as local time.
            var dt = ((DateTimeOffset)value).DateTime;

            return TimeZoneInfo.ConvertTimeToUtc(dt, TimeZoneInfo.Local);
        }

        public static string FormatCallDate(DateTime dt)
        {
            // Any time from local midnight today onward, including future times, shows only the
            // time in the culture's short time pattern.
            if (dt >= DateTime.Today)
            {
                return dt.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern);
            }
            else if ((DateTime.Now - dt).TotalDays < 8)
            {
                // Older times under 8 days from now show the English weekday name, since enum
                // ToString ignores culture. A time 7.5 days back shows the same weekday as today.
                return dt.DayOfWeek.ToString();
            }

            return dt.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
        }
    }

    public class DateTimeOffsetToDayWithSuffixConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Null or any non-DateTimeOffset value becomes null here and gives an empty string
                // without throwing.
                var dt = value as DateTimeOffset?;

                if (dt == null)
                {
                    return "";
                }

                // The % lets d stand alone as the unpadded day, so the 2nd prints "2", then "2nd"
                // with its suffix. The day is taken in the value's own offset, not local time.
                return $"{dt:%d}{GetDaySuffix(dt.Value.Day)}";
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        private string GetDaySuffix(int day)
        {
            // 11, 12 and 13 fall to the default: 12 gives "12th", while 22 gives "22nd".
            switch (day)
            {
                case 1:
                case 21:
                case 31:
                    return "st";
                case 2:
                case 22:
                    return "nd";
                case 3:
                case 23:
                    return "rd";
                default:
                    return "th";
            }
        }
    }

    public class DateTimeOffsetToShortDatePatternConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var dt = value as DateTimeOffset?;

                if (dt == null)
                {
                    return "";
                }

                // The date keeps the value's own offset rather than being converted to local time.
                return $"{dt.Value.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern ?? "")}";
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class DecimalLessThanZeroConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // An int or double becomes null here and gives false, so the source must supply a
                // decimal.
                var decimalVal = value as decimal?;

                if (decimalVal == null)
                {
                    return false;
                }

                // Zero gives false here and true from DecimalZeroOrGreaterConverter, so for any
                // non-null decimal the two converters disagree.
                return decimalVal < 0;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class DecimalZeroOrGreaterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var decimalVal = value as decimal?;

                if (decimalVal == null)
                {
                    // Null or non-decimal input gives false from both converters.
                    return false;
                }

                return decimalVal >= 0;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
