using System;
using System.Globalization;
using System.Windows.Data;


namespace TagFlo
{
    /// <summary>
    /// Turns a focal length in millimetres, given as a number or numeric string, into display text
    /// such as "50 mm".
    /// </summary>
    public class FocalLengthConverter : IValueConverter

    {
        public object Convert(object value)
        {
            return Convert(value, null, null, null);
        }


        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Int32 length;
            // Minus one marks a value the camera did not give.
            if (value == null || !Int32.TryParse(value.ToString(), out length) || length < 0)
                return "Unknown";
            return string.Format("{0} mm", length);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }



    }
}
