using System;
using System.Globalization;
using System.Windows.Data;


namespace TagFlo
{
    /// <summary>
    /// Turns an exposure time in microseconds into display text in seconds: 4000 reads "1/250" and
    /// 2500000 reads "2.5".
    /// </summary>
    public class ExposureTimeConverter : IValueConverter

    {
        public object Convert(object value)
        {
            return Convert(value, null, null, null);
        }


        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Int32 microseconds;
            // Minus one marks a value the camera did not give.
            if (value == null || !Int32.TryParse(value.ToString(), out microseconds) || microseconds <= 0)
                return "Unknown";

            // From 0.3 seconds up the time is shown in seconds, below that as a fraction.
            if (microseconds >= 300000)
                return (microseconds / 1000000.0).ToString("0.#", culture);
            return string.Format("1/{0}", Math.Round(1000000.0 / microseconds));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }



    }
}
