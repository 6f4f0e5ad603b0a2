/*
 * Turns an integer exposure mode code into its name for display, in one direction only.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace TagFlo
{
    public class ExposureModeConverter : IValueConverter

    {
        /// <summary>
        /// Lets code call the conversion without the binding parameters, which the conversion
        /// ignores.
        /// </summary>
        public object Convert(object value)
        {
            return Convert(value, null, null, null);
        }


        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // The value must be a boxed int. Unboxing any other type, even a short, throws
                // InvalidCastException to the caller.
                int mode =(int) value;

                switch (mode)
                {
                    case 1: return "Manual";
                    case 2: return "NormalProgram";
                    case 3: return "AperturePriority";
                    case 4: return "ShutterPriority";
                    case 5: return "LowSpeedMode";
                    case 6: return "HighSpeedMode";
                    case 7: return "PortraitMode";
                    case 8: return "LandscapeMode";
                    // Codes outside 1 to 8, including 0, give "Unknown", as does a null value.
                    default: return "Unknown";
                }
            }
            return "Unknown";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }



    }
}
