/*
 * Defines the filter and comparison kinds for smart set rules and two one-way WPF value converters
 * that turn an integer index into the matching enum member name for display. It also defines a
 * small name-plus-comparisons model for a rule editor to list. A FilterDescription is built from a
 * filter name followed by the comparison names allowed for it, and each name is wrapped in a
 * ComparisonDecription.
 */
namespace TagFlo
{
    using System;
    using System.Collections.ObjectModel;
    using System.Windows.Data;

    /// <summary>
    /// The filter types a smart set rule can use, as SmartSetDialog.BuildFilterList names them.
    /// </summary>
    public enum FilterType { Tag, Title, Subject, Comment, PhotoSet, Rating, IsoSpeed, ExposureTime, Aperture, FocalLength, CameraModel }

    /// <summary>
    /// The comparisons a smart set rule can use, as SmartSetDialog.BuildFilterList names them.
    /// </summary>
    public enum ComparisonType
    {
        /// <summary>
        /// Members are numbered from zero in declaration order, so index 8 maps to isEmpty through
        /// ComparisonTypeConverter; reordering shifts which name every index maps to.
        /// </summary>
        @is, isNot, contains, doesntContain, startsWith, endsWith, areEmpty, arentEmpty, isEmpty, isNotEmpty,
        isGreaterThan, isLessThan, isGreaterThanOrEqualTo, isLessThanOrEqualTo
    }

    public class FilterTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // Unboxes the value as an int and looks up the member with that number, so 5 gives
                // "Rating" (Tag is 0, Title 1, Subject 2, Comment 3, PhotoSet 4, Rating 5); an
                // index with no member makes Enum.GetName return null.
                int index = (int)value;
                return System.Enum.GetName(typeof(FilterType), index);
            }
            else return "Error";
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Returns null, so this converter only works in the index-to-name direction.
            return null;
        }
    }

    public class ComparisonTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                int index = (int)value;
                return System.Enum.GetName(typeof(ComparisonType), index);
            }
            else return "None";
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    public class FilterDescription
    {
        private String name;
        public Collection<ComparisonDecription> ComparisonList
        {
            get { return comparisonList; }
        }
        public String Name
        {
            get { return name; }
            set { name = value; }
        }
        public Collection<ComparisonDecription> comparisonList = new Collection<ComparisonDecription>();

        /// <summary>
        /// Each string after the name becomes one ComparisonDecription, in the order given; passing
        /// no comparison names leaves the list empty.
        /// </summary>
        public FilterDescription(string n, params string[] comp)
        {
            name = n;

            ComparisonDecription cd;
            foreach( String c in comp)
            {
                cd = new ComparisonDecription(c);
                comparisonList.Add(cd);
            }
        }
    }

    public class ComparisonDecription
    {
        private String name;
        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        public ComparisonDecription(String n)
        {
            name = n;
        }
    }
}
