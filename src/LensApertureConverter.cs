using System;
using System.Globalization;
using System.Windows.Data;


namespace TagFlo
{
    /// <summary>
    /// Turns a lens aperture, stored as the f-number times ten, into display text: 28 reads "f/2.8".
    /// </summary>
    public class LensApertureConverter : IValueConverter

    {
        public object Convert(object value)
        {
            return Convert(value, null, null, null);
        }


        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Int32 aperture;
            // Minus one marks a value the camera did not give.
            if (value == null || !Int32.TryParse(value.ToString(), out aperture) || aperture < 0)
                return "Unknown";
            return "f/" + (aperture / 10.0).ToString("0.#", culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }



    }
}
