using System;
using System.Globalization;
using System.Windows.Data;


namespace TagFlo
{
    /// <summary>
    /// Turns an ISO speed, given as a number or numeric string, into display text; -1, which marks
    /// a value the camera did not give, reads as Unknown.
    /// </summary>
    public class IsoSpeedConverter : IValueConverter

    {
        public object Convert(object value)
        {
            return Convert(value, null, null, null);
        }


        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Int32 iso;
            if (value == null || !Int32.TryParse(value.ToString(), out iso) || iso < 0)
                return "Unknown";
            return iso.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }



    }
}
