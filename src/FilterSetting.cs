/*
 * Holds one filter the user applies, built from the filter's display name. The name is kept as
 * FilterType and mapped to the ColumnName that the filter compares against. The comparison starts
 * as "none" and the value as empty.
 */
using System;

namespace TagFlo
{
    // class for storing user applied filters
    public class FilterSetting
    {
        private String filterComparison;
        private String filterValue;
        private String columnName;
        private String filterType;

        public String FilterComparison
        {
            get {return filterComparison;}
            set {filterComparison=value;}
        }

        public String FilterValue
        {
            get { return filterValue; }
            set { filterValue = value; }
        }
        public String FilterType
        {
            get { return filterType; }
            set { filterType = value; }
        }
        
        public String ColumnName
        {
            get { return columnName; }
            set { columnName = value; }
        }

        public FilterSetting(String name)
        {
            filterValue = "";
            filterComparison = "none";
            filterType = name;
            // Several display names share a column, as "ISO" and "ISO Speed" both give IsoSpeed.
            // The match is exact and case-sensitive, so "iso" falls through to the default.
            switch (name)
            {
                case "Photo Set":
                    {
                        columnName = "PhotoSet";
                        break;
                    }
                case "Photo Sets":
                    {
                        columnName = "PhotoSet";
                        break;
                    }
                case "ISO Speed":
                    {
                        columnName = "IsoSpeed";
                        break;
                    }
                case "ISO":
                    {
                        columnName = "IsoSpeed";
                        break;
                    }
                case "Exposure Time":
                    {
                        columnName = "ExposureTime";
                        break;
                    }
                case "Aperture":
                    {
                        columnName = "LensAperture";
                        break;
                    }
                case "Lens Aperture":
                    {
                        columnName = "LensAperture";
                        break;
                    }
                case "Focal Length":
                    {
                        columnName = "FocalLength";
                        break;
                    }
                case "Camera Model":
                    {
                        columnName = "CameraModel";
                        break;
                    }
                default:
                    {
                        // Unlisted names are used unchanged as the column name, so "Rating" maps
                        // to column Rating, and a null name gives a null column.
                        columnName = name;
                        break;
                    }
            }
        }

    
    }
}
