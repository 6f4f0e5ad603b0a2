using System;
using System.Globalization;
using System.Windows.Data;


namespace TagFlo
{
    /// <summary>
    /// Maps the EXIF white balance value of a photo to a name.
    /// </summary>
    public class WhiteBalanceConverter : IValueConverter

    {
        public object Convert(object value)
        {
            return Convert(value, null, null, null);
        }


        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Int32 mode;
            if (value == null || !Int32.TryParse(value.ToString(), out mode))
                return "Unknown";

            switch (mode)
            {
                case 0: return "Auto";
                case 1: return "Manual";
                // Minus one, which marks a value the camera did not give, falls back to Unknown.
                default: return "Unknown";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }



    }
}
