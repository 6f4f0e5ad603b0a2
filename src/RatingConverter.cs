using System;
using System.Globalization;
using System.Windows.Data;


namespace TagFlo
{
    /// <summary>
    /// Shows a star rating as text, accepting either a numeric string or a numeric value.
    /// </summary>
    public class RatingConverter : IValueConverter

    {
        public object Convert(object value)
        {
            return Convert(value, null, null, null);
        }


        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                Int32 rate;
                // Strings go through int.Parse, which throws on non-numeric text. Other values go
                // through Convert.ToInt16, which throws for values beyond the range of a short.
                if (value.GetType() == typeof(String))
                    rate = int.Parse(value as String);

                else
                {
                    rate =System.Convert.ToInt16(value);
                }
                

                // Zero and negative ratings read as "Unrated" and others as "N Stars", so 1 gives
                // "1 Stars" and the string "4" gives "4 Stars".
                if (rate < 1)
                    return "Unrated";
                else
                    return string.Format("{0} Stars", rate);
            }
            return "Unrated";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }



    }
}
