/*
 * Picks a background brush from a numeric rank, cycling through ten fixed colours by the rank's
 * last digit.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace TagFlo
{
    public class RankColorConverter : IValueConverter

    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                int rank = (int)value;
                // Only the last digit matters, so ranks 3, 13 and 23 all get SkyBlue. A negative
                // rank keeps its sign here, so -13 becomes -3 and falls to the default case.
                rank = rank % 10;
                switch (rank)
                {
                    case 1: return Brushes.Thistle;
                    case 2: return Brushes.LightSalmon;
                    case 3: return Brushes.SkyBlue;
                    case 4: return Brushes.LightSteelBlue;
                    case 5: return Brushes.GreenYellow;
                    case 6: return Brushes.LightSkyBlue;
                    case 7: return Brushes.Salmon;
                    case 8: return Brushes.SteelBlue;
                    case 9: return Brushes.Gold;
                    case 0: return Brushes.Tomato;
                    default:
                        {
                            // Reached only by negative ranks, since every remainder from 0 to 9
                            // has its own case.
                            SolidColorBrush scb = new SolidColorBrush(Color.FromRgb(175, 175, (byte)rank));
                            return scb;
                        }
                }
            }
            catch { }
            // A null or non-int value fails the cast and ends here, giving white.
            return Brushes.White;

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }



    }
}
