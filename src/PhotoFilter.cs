/*
 * Turns a list of FilterSetting rows into a photo query in two forms. BuildFilter walks the public
 * filters collection and, by each row's ColumnName, calls a string builder (TagFilter,
 * TextFieldFilter, YearFilter and the rest), each returning one parenthesised SQL condition, then
 * joins the non-empty conditions with AND. FilterCollection walks the same collection but calls
 * the expression overloads instead: each takes the predicate built so far and returns it with one
 * more condition added through PredicateBuilder.And. It then compiles that predicate and runs it
 * over the main window's photo collection in memory. Callers fill filters before calling either
 * method; neither method changes it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Bindable.Linq;

namespace TagFlo
{
    /// <summary>
    /// Holds the filter rows and turns them into either SQL condition text or a compiled predicate.
    /// The two forms key some filters differently: a photo-set row is matched as "PhotoSetName" by
    /// BuildFilter but as "PhotoSet" by FilterCollection.
    /// </summary>
    class PhotoFilter
    {
        /// <summary>
        /// Set once in the constructor; FilterCollection runs its compiled predicate over this
        /// collection.
        /// </summary>
        private ThreadedObservableCollection<Photo> photoCollection;
        private ThreadedObservableCollection<Path> pathCollection;
        private ThreadedObservableCollection<Tag> tagCollection;
        private ThreadedObservableCollection<PhotoSet> photoSetCollection;
        private ThreadedObservableCollection<SmartSet> smartSetCollection;
        /// <summary>
        /// Ordered filter rows read by both FilterCollection and BuildFilter. All rows are combined
        /// with AND, so each extra row can only narrow the result. With no rows, BuildFilter
        /// returns an empty string.
        /// </summary>
        public System.Collections.ObjectModel.Collection<FilterSetting> filters = new System.Collections.ObjectModel.Collection<FilterSetting>();

        /// <summary>
        /// Takes the main window's collections, so filtering runs over the photos that window
        /// holds.
        /// </summary>
        public PhotoFilter(MainWindow mainWindow)
        {
            this.photoCollection = mainWindow.photoCollection;
            this.pathCollection  = mainWindow.pathCollection;
            this.tagCollection = mainWindow.tagCollection;
            this.photoSetCollection = mainWindow.photoSetCollection;
            this.smartSetCollection = mainWindow.smartSetCollection;
        }

            /// <summary>
            /// Doubles each single quote so the value can sit inside a SQL string literal; for
            /// example O'Brien becomes O''Brien. A null value stays null.
            /// </summary>
            private static string EscapeValue(string value)
            {
                return value == null ? null : value.Replace("'", "''");
            }

            /// <summary>
            /// Builds a tag condition as a subquery on TagTable: a photo row matches when its Path
            /// appears beside a matching tag. Only the LIKE pattern changes between cases. For
            /// example, "contains" with value cat yields (Path IN (SELECT Path FROM TagTable WHERE
            /// Tag LIKE '%cat%')). An unknown comparison returns "", which BuildFilter then leaves
            /// out.
            /// </summary>
            private string TagFilter(FilterSetting filterSetting)
            {
                switch (filterSetting.FilterComparison)
                {
                    case "is":
                        return "(Path IN (SELECT Path FROM TagTable WHERE Tag LIKE '" + EscapeValue(filterSetting.FilterValue) + "'))";
                    case "contains":
                        return "(Path IN (SELECT Path FROM TagTable WHERE Tag LIKE '%" + EscapeValue(filterSetting.FilterValue) + "%'))";
                    case "doesn't contain":
                        return "(Path NOT IN (SELECT Path FROM TagTable WHERE Tag LIKE '%" + EscapeValue(filterSetting.FilterValue) + "%'))";
                    case "starts with":
                        return "(Path IN (SELECT Path FROM TagTable WHERE Tag LIKE '" + EscapeValue(filterSetting.FilterValue) + "%'))";
                    case "ends with":
                        return "(Path IN (SELECT Path FROM TagTable WHERE Tag LIKE '%" + EscapeValue(filterSetting.FilterValue) + "'))";
                    // These two cases test the row's own Tags column against '' and do not use
                    // TagTable.
                    case "are empty":
                        return "(Tags='')";
                    case "aren't empty":
                        return "(Tags!='')";
                    default:
                        return "";
                }
            }

            /// <summary>
            /// Builds a LIKE or equality condition on the column named in the row, used for
            /// Subject, Title, Comment and CameraModel. For example, "starts with" on Title with
            /// value Sea yields ( Title LIKE 'Sea%'). The column name goes into the text as given;
            /// only the value is escaped. An unknown comparison returns "".
            /// </summary>
            public string TextFieldFilter(FilterSetting filterSetting)
            {
                string filterClause = filterSetting.FilterComparison;

                switch (filterClause)
                    {
                        case "contains":
                            return "( " + filterSetting.ColumnName + " LIKE '%" + EscapeValue(filterSetting.FilterValue) + "%')";
                        case "doesn't contain":
                            return "( " + filterSetting.ColumnName + " NOT LIKE '%" + EscapeValue(filterSetting.FilterValue) + "%')";
                        case "starts with":
                            return "( " + filterSetting.ColumnName + " LIKE '" + EscapeValue(filterSetting.FilterValue) + "%')";
                        case "ends with":
                            return "( " + filterSetting.ColumnName + " LIKE '%" + EscapeValue(filterSetting.FilterValue) + "')";
                        case "is empty":
                            return "( " + filterSetting.ColumnName + "='')";
                        case "is not empty":
                            return "( " + filterSetting.ColumnName + "!='')";
                        default:
                            return "";
                    }
            }

            /// <summary>
            /// The four named comparisons return a subquery on PhotoSetTable, like TagFilter. Any
            /// other comparison falls through to the wrapper at the end.
            /// </summary>
            public string PhotoSetNameFilter(FilterSetting filterSetting)
            {
                string filterClause;
                switch (filterSetting.FilterComparison)
                {
                    case "is":
                        return "(Path IN (SELECT Path FROM PhotoSetTable WHERE PhotoSetName LIKE '" + EscapeValue(filterSetting.FilterValue) + "'))";
                    case "is not":
                        return "(Path NOT IN (SELECT Path FROM PhotoSetTable WHERE PhotoSetName LIKE '" + EscapeValue(filterSetting.FilterValue) + "'))";
                    case "starts with":
                        return "(Path IN (SELECT Path FROM PhotoSetTable WHERE PhotoSetName LIKE '" + EscapeValue(filterSetting.FilterValue) + "%'))";
                    case "ends with":
                        return "(Path IN (SELECT Path FROM PhotoSetTable WHERE PhotoSetName LIKE '%" + EscapeValue(filterSetting.FilterValue) + "'))";
                }

                // Fallback for any other comparison: the value is placed after Path IN as given,
                // without EscapeValue, so it must already be a complete list or subquery. For
                // example, the value ('a','b') yields " (  Path IN ('a','b') ) ".
                filterClause = "";

                    filterClause = " (  Path IN "
                        + filterSetting.FilterValue
                        + " ) ";


                return filterClause;

            }


            /// <summary>
            /// Yields " Column=Value " with the value unquoted and unescaped. For example, column
            /// DateTaken with value X gives " DateTaken=X ".
            /// </summary>
            public string DateFilter(FilterSetting filterSetting)
            {
                string filterClause = "";



                    filterClause = " " + filterSetting.ColumnName + "=" + filterSetting.FilterValue + " ";




                return filterClause;

            }

            /// <summary>
            /// Parsing the value to int means text that is not a number throws FormatException, and
            /// an out-of-range number throws OverflowException, before any SQL is built. Writing
            /// the year with the invariant culture keeps the digits plain; for example, 2010 yields
            /// ( datename(Year, DateTaken)  = 2010 ).
            /// </summary>
            public string YearFilter(FilterSetting filterSetting)
            {
                string filterClause = "";
 
                int year = Int32.Parse(filterSetting.FilterValue);
                filterClause = "( datename(Year, DateTaken)  = " + year.ToString(CultureInfo.InvariantCulture) + " )";
                return filterClause;
            }

            /// <summary>
            /// Unlike Year and Day, the month value is not parsed. It is escaped and quoted as
            /// text, so it is compared with the month name that datename(m, ...) returns.
            /// </summary>
            public string MonthFilter(FilterSetting filterSetting)
            {
                string filterClause = "";

                filterClause = "( datename(m, DateTaken)  = '" + EscapeValue(filterSetting.FilterValue) + "' )";
                return filterClause;
            }

            /// <summary>
            /// Same pattern as YearFilter: the day must parse as an int, and it is written unquoted
            /// with the invariant culture.
            /// </summary>
            public string DayFilter(FilterSetting filterSetting)
            {
                string filterClause = "";

                int day = Int32.Parse(filterSetting.FilterValue);
                filterClause = "( datename(Day, DateTaken)  = " + day.ToString(CultureInfo.InvariantCulture) + " )";
                return filterClause;
            }

            /// <summary>
            /// Prefix match on the named column. For example, column Path with value Holiday yields
            /// " ( Path LIKE 'Holiday%' ) ", which matches every row whose path begins with that
            /// text.
            /// </summary>
            public string PathFilter(FilterSetting filterSetting)
            {
                string filterClause = "";

                filterClause = " ( " + filterSetting.ColumnName + " LIKE '" + EscapeValue(filterSetting.FilterValue) + "%' ) ";


                return filterClause;
            }

            /// <summary>
            /// Fallback for any ColumnName that BuildFilter does not list. Each case compares the
            /// column with the quoted, escaped value, so the database compares it as a string
            /// literal. An unknown comparison leaves filterClause as "", which BuildFilter skips.
            /// </summary>
            public string ColumnFilter(FilterSetting filterSetting)
            {
                string filterClause = "";

                string filterCheck = filterSetting.FilterComparison;

                switch(filterCheck)
                {
                    // No % is added around the value here, so LIKE only works as a wildcard match
                    // if the value itself holds wildcards.
                    case "contains":
                        filterClause = " ( " + filterSetting.ColumnName + " LIKE '" + EscapeValue(filterSetting.FilterValue) + "') ";
                        break;
                    case "is greater than":
                        filterClause = " ( " + filterSetting.ColumnName + " > '" + EscapeValue(filterSetting.FilterValue) + "') ";
                        break;
                    case "is less than":
                        filterClause = " ( " + filterSetting.ColumnName + " < '" + EscapeValue(filterSetting.FilterValue) + "') ";
                        break;
                    case "is greater than or equal to":
                        filterClause = " ( " + filterSetting.ColumnName + " >= '" + EscapeValue(filterSetting.FilterValue) + "') ";
                        break;
                    case "is less than or equal to":
                        filterClause = " ( " + filterSetting.ColumnName + " <= '" + EscapeValue(filterSetting.FilterValue) + "') ";
                        break;
                    case "is not":
                        filterClause = " ( " + filterSetting.ColumnName + " != '" + EscapeValue(filterSetting.FilterValue) + "') ";
                        break;
                    case "is":
                        filterClause = " ( " + filterSetting.ColumnName + " = '" + EscapeValue(filterSetting.FilterValue) + "') ";
                        break;
                }

                return filterClause;
            }

            /// <summary>
            /// Narrows an in-memory list by ISO speed. This and the three methods that follow share
            /// one shape. FilterValue is parsed inside each lambda, so it is parsed once per photo
            /// while ToList runs, and a value that is not a number throws there. An empty list
            /// never parses it. An unknown comparison returns null rather than an empty list.
            /// </summary>
            public List<Photo> IsoSpeedFilter(FilterSetting filterSetting, List<Photo> collection)
            {
                List<Photo> filteredCollection = null;
                string filterClause = filterSetting.FilterComparison;  

                switch(filterClause)
                {
                    case "is greater than":
                        filteredCollection = collection.AsBindable().Where(p => p.IsoSpeed > Int32.Parse(filterSetting.FilterValue)).ToList();
                        break;
                    case "is less than":
                            filteredCollection = collection.AsBindable().Where(p => p.IsoSpeed < Int32.Parse(filterSetting.FilterValue)).ToList();
                        break;
                    case "is greater than or equal to":
                        filteredCollection = collection.AsBindable().Where(p => p.IsoSpeed >= Int32.Parse(filterSetting.FilterValue)).ToList();
                        break;
                    case "is less than or equal to":
                        filteredCollection = collection.AsBindable().Where(p => p.IsoSpeed <= Int32.Parse(filterSetting.FilterValue)).ToList();
                        break;
                    case "is not":
                        filteredCollection = collection.AsBindable().Where(p => p.IsoSpeed != Int32.Parse(filterSetting.FilterValue)).ToList();
                        break;
                    case "is":
                        filteredCollection = collection.AsBindable().Where(p => p.IsoSpeed == Int32.Parse(filterSetting.FilterValue)).ToList();
                        break;
                }

                return filteredCollection;
            }

            /// <summary>
            /// Same as IsoSpeedFilter, but compares FocalLength with the parsed value. It returns
            /// null for an unknown comparison.
            /// </summary>
            public List<Photo> FocalLengthFilter(FilterSetting filterSetting, List<Photo> collection)
            {
                List<Photo> filteredCollection = null;
                string filterClause = filterSetting.FilterComparison;

                switch (filterClause)
                {
                    case "is greater than":
                        filteredCollection = collection.AsBindable().Where(p => p.FocalLength > Int32.Parse(filterSetting.FilterValue)).ToList();
                        break;
                    case "is less than":
                        filteredCollection = collection.AsBindable().Where(p => p.FocalLength < Int32.Parse(filterSetting.FilterValue)).ToList();
                        break;
                    case "is greater than or equal to":
                        filteredCollection = collection.AsBindable().Where(p => p.FocalLength >= Int32.Parse(filterSetting.FilterValue)).ToList();
                        break;
                    case "is less than or equal to":
                        filteredCollection = collection.AsBindable().Where(p => p.FocalLength <= Int32.Parse(filterSetting.FilterValue)).ToList();
                        break;
                    case "is not":
                        filteredCollection = collection.AsBindable().Where(p => p.FocalLength != Int32.Parse(filterSetting.FilterValue)).ToList();
                        break;
                    case "is":
                        filteredCollection = collection.AsBindable().Where(p => p.FocalLength == Int32.Parse(filterSetting.FilterValue)).ToList();
                        break;
                }

                return filteredCollection;
            }

            /// <summary>
            /// Same as IsoSpeedFilter, but compares ExposureTime with the parsed value. It returns
            /// null for an unknown comparison.
            /// </summary>
            public List<Photo> ExposureTimeFilter(FilterSetting filterSetting, List<Photo> collection)
            {
                List<Photo> filteredCollection = null;
                string filterClause = filterSetting.FilterComparison;

                switch (filterClause)
                {
                    case "is greater than":
                        filteredCollection = collection.AsBindable().Where(p => p.ExposureTime > Int32.Parse(filterSetting.FilterValue)).ToList();
                        break;
                    case "is less than":
                        filteredCollection = collection.AsBindable().Where(p => p.ExposureTime < Int32.Parse(filterSetting.FilterValue)).ToList();
                        break;
                    case "is greater than or equal to":
                        filteredCollection = collection.AsBindable().Where(p => p.ExposureTime >= Int32.Parse(filterSetting.FilterValue)).ToList();
                        break;
                    case "is less than or equal to":
                        filteredCollection = collection.AsBindable().Where(p => p.ExposureTime <= Int32.Parse(filterSetting.FilterValue)).ToList();
                        break;
                    case "is not":
                        filteredCollection = collection.AsBindable().Where(p => p.ExposureTime != Int32.Parse(filterSetting.FilterValue)).ToList();
                        break;
                    case "is":
                        filteredCollection = collection.AsBindable().Where(p => p.ExposureTime == Int32.Parse(filterSetting.FilterValue)).ToList();
                        break;
                }

                return filteredCollection;
            }

            /// <summary>
            /// Same as IsoSpeedFilter, but compares LensAperture with the parsed value. It returns
            /// null for an unknown comparison.
            /// </summary>
            public List<Photo> LensApertureFilter(FilterSetting filterSetting, List<Photo> collection)
            {
                List<Photo> filteredCollection = null;
                string filterClause = filterSetting.FilterComparison;

                switch (filterClause)
                {
                    case "is greater than":
                        filteredCollection = collection.AsBindable().Where(p => p.LensAperture > Int32.Parse(filterSetting.FilterValue)).ToList();
                        break;
                    case "is less than":
                        filteredCollection = collection.AsBindable().Where(p => p.LensAperture < Int32.Parse(filterSetting.FilterValue)).ToList();
                        break;
                    case "is greater than or equal to":
                        filteredCollection = collection.AsBindable().Where(p => p.LensAperture >= Int32.Parse(filterSetting.FilterValue)).ToList();
                        break;
                    case "is less than or equal to":
                        filteredCollection = collection.AsBindable().Where(p => p.LensAperture <= Int32.Parse(filterSetting.FilterValue)).ToList();
                        break;
                    case "is not":
                        filteredCollection = collection.AsBindable().Where(p => p.LensAperture != Int32.Parse(filterSetting.FilterValue)).ToList();
                        break;
                    case "is":
                        filteredCollection = collection.AsBindable().Where(p => p.LensAperture == Int32.Parse(filterSetting.FilterValue)).ToList();
                        break;
                }

                return filteredCollection;
            }

        

            /// <summary>
            /// Parses the month before the switch, so a value that is not a number throws even when
            /// the comparison is not "is". Only "is" adds a condition; any other comparison returns
            /// the predicate unchanged. A photo with no DateTaken never matches. For example, value
            /// 3 keeps only photos taken in March of any year.
            /// </summary>
            public Expression<Func<Photo, Boolean>> MonthFilter(FilterSetting filterSetting, Expression<Func<Photo, Boolean>> photoFilter)
            {
                // The lambda below captures this local, so the parsed number ends up inside the
                // returned expression tree.
                int month = Int32.Parse(filterSetting.FilterValue);

                switch (filterSetting.FilterComparison)
                {
                    case "is":
                        photoFilter = PredicateBuilder.And(photoFilter, p => p.DateTaken.HasValue && p.DateTaken.Value.Month == month);
                        break;
                }

                return photoFilter;
            }

            /// <summary>
            /// Same as the month overload, checking DateTaken.Value.Day. Value 31 keeps photos
            /// taken on the 31st of any month, and photos without a date are dropped.
            /// </summary>
            public Expression<Func<Photo, Boolean>> DayFilter(FilterSetting filterSetting, Expression<Func<Photo, Boolean>> photoFilter)
            {
                int day = Int32.Parse(filterSetting.FilterValue);

                switch (filterSetting.FilterComparison)
                {
                    case "is":
                        photoFilter = PredicateBuilder.And(photoFilter, p => p.DateTaken.HasValue && p.DateTaken.Value.Day == day);
                        break;
                }

                return photoFilter;
            }

            /// <summary>
            /// Same as the month overload, checking DateTaken.Value.Year. Only "is" is handled, so
            /// comparisons such as "is greater than" leave the predicate as it was.
            /// </summary>
            public Expression<Func<Photo, Boolean>> YearFilter(FilterSetting filterSetting, Expression<Func<Photo, Boolean>> photoFilter)
            {
                int year = Int32.Parse(filterSetting.FilterValue);

                switch (filterSetting.FilterComparison)
                {
                    case "is":
                        photoFilter = PredicateBuilder.And(photoFilter, p => p.DateTaken.HasValue && p.DateTaken.Value.Year == year);
                        break;
                }

                return photoFilter;
            }

            /// <summary>
            /// Checks a photo's PhotoSets collection. "is" and "is not" compare names exactly and
            /// case-sensitively. "starts with" and "ends with" use the default String methods, so
            /// they follow the current culture.
            /// </summary>
            public Expression<Func<Photo, Boolean>> PhotoSetFilter(FilterSetting filterSetting, Expression<Func<Photo, Boolean>> photoFilter)
            {
                var photoSetName = filterSetting.FilterValue;

                switch (filterSetting.FilterComparison)
                {
                    case "is":
                        photoFilter = PredicateBuilder.And(photoFilter, p => p.PhotoSets.Any(ps => ps.PhotoSetName == photoSetName));
                        break;
                    case "is not":
                        // A photo that belongs to no set matches "is not", because Any over an
                        // empty collection is false.
                        photoFilter = PredicateBuilder.And(photoFilter, p => !p.PhotoSets.Any(ps => ps.PhotoSetName == photoSetName));
                        break;
                    case "starts with":
                        photoFilter = PredicateBuilder.And(photoFilter, p => p.PhotoSets.Any(ps => ps.PhotoSetName.StartsWith(photoSetName)));
                        break;
                    case "ends with":
                        photoFilter = PredicateBuilder.And(photoFilter, p => p.PhotoSets.Any(ps => ps.PhotoSetName.EndsWith(photoSetName)));
                        break;
                }

                return photoFilter;
            }

            /// <summary>
            /// Checks a photo's Tags collection for at least one tag that meets the comparison.
            /// "doesn't contain" inverts the whole Any, so it keeps only photos where no tag holds
            /// the text. For example, with tag value sea, a photo tagged seaside and forest is
            /// dropped. An unknown comparison returns the predicate unchanged.
            /// </summary>
            public Expression<Func<Photo, Boolean>> TagFilter(FilterSetting filterSetting, Expression<Func<Photo, Boolean>> photoFilter)
            {
                var tag = filterSetting.FilterValue;

                switch (filterSetting.FilterComparison)
                {
                    case "is":
                        photoFilter = PredicateBuilder.And(photoFilter, p => p.Tags.Any(t => t.TagName == tag));
                        break;
                    // A photo contains a word when one of its tags holds it.
                    case "contains":
                        photoFilter = PredicateBuilder.And(photoFilter, p => p.Tags.Any(t => t.TagName.Contains(tag)));
                        break;
                    case "doesn't contain":
                        photoFilter = PredicateBuilder.And(photoFilter, p => !p.Tags.Any(t => t.TagName.Contains(tag)));
                        break;
                    case "starts with":
                        photoFilter = PredicateBuilder.And(photoFilter, p => p.Tags.Any(t => t.TagName.StartsWith(tag)));
                        break;
                    case "ends with":
                        photoFilter = PredicateBuilder.And(photoFilter, p => p.Tags.Any(t => t.TagName.EndsWith(tag)));
                        break;
                    // These two cases ignore FilterValue and test only whether the photo has any
                    // tags at all.
                    case "are empty":
                        photoFilter = PredicateBuilder.And(photoFilter, p => !p.Tags.Any());
                        break;
                    case "aren't empty":
                        photoFilter = PredicateBuilder.And(photoFilter, p => p.Tags.Any());
                        break;
                }

                return photoFilter;
            }

            /// <summary>
            /// Expects FilterValue as comma-separated path IDs, such as 3,7,12, which become the
            /// list [3, 7, 12]. A photo then matches when its Paths.PathID is 7. int.Parse accepts
            /// spaces around each number, but an empty entry, as in "3,,7" or an empty value,
            /// throws FormatException. Parsing runs before the switch, so a bad value throws
            /// whatever the comparison is. Only "in" adds a condition.
            /// </summary>
            public Expression<Func<Photo, Boolean>> PathFilter(FilterSetting filterSetting, Expression<Func<Photo, Boolean>> photoFilter)
            {
                var strPathString = filterSetting.FilterValue.Split(',');
                int[] pathInt = Array.ConvertAll(strPathString, int.Parse);
                List<int> idList = new List<int>(pathInt);

                switch (filterSetting.FilterComparison)
                {
                    case "in":
                        photoFilter = PredicateBuilder.And(photoFilter, p => idList.Contains(p.Paths.PathID));
                        break;
                }

                return photoFilter;
            }

            /// <summary>
            /// Builds p =&gt; condition by hand, so one method serves every string column named in
            /// the row (Title, Subject, Comment, CameraModel). PropertyOrField throws
            /// ArgumentException if Photo has no member with that name. The Convert target is the
            /// runtime type of FilterValue, so a null FilterValue throws NullReferenceException
            /// here.
            /// </summary>
            public Expression<Func<Photo, Boolean>> StringFilter(FilterSetting filterSetting, Expression<Func<Photo, Boolean>> photoFilter)
            {
                // Stays null when the comparison matches no case, and Expression.Lambda then
                // throws ArgumentNullException, so every comparison in the UI needs a case below.
                BinaryExpression binaryExpression = null;
                var propertyConstant = Expression.Constant(filterSetting.FilterValue);
                var propertyIdExpression = Expression.Parameter(typeof(Photo), "p");
                Expression propertyMemberExpression = Expression.PropertyOrField(propertyIdExpression, filterSetting.ColumnName);
                propertyMemberExpression = Expression.Convert(propertyMemberExpression, filterSetting.FilterValue.GetType());
                // A photo without the value matches only "doesn't contain", "is empty" and "is not".
                var isNull = Expression.Equal(propertyMemberExpression, Expression.Constant(null, typeof(string)));
                var notNull = Expression.NotEqual(propertyMemberExpression, Expression.Constant(null, typeof(string)));
                // Strings have no relational operators, so those comparisons go through
                // String.Compare.
                var compare = Expression.Call(typeof(String), "Compare", null, propertyMemberExpression, propertyConstant);
                switch (filterSetting.FilterComparison)
                {
                    case "contains":
                        // AndAlso evaluates notNull first, so Contains is never called on a null
                        // property.
                        binaryExpression = Expression.AndAlso(notNull, Expression.Call(propertyMemberExpression, "Contains", null, propertyConstant));
                        break;
                    case "doesn't contain":
                        // OrElse lets a null property match at once, so Contains is not called on
                        // null.
                        binaryExpression = Expression.OrElse(isNull, Expression.Not(Expression.Call(propertyMemberExpression, "Contains", null, propertyConstant)));
                        break;
                    case "starts with":
                        binaryExpression = Expression.AndAlso(notNull, Expression.Call(propertyMemberExpression, "StartsWith", null, propertyConstant));
                        break;
                    case "ends with":
                        binaryExpression = Expression.AndAlso(notNull, Expression.Call(propertyMemberExpression, "EndsWith", null, propertyConstant));
                        break;
                    case "is empty":
                        // Treats null and "" alike as empty. "is not empty" below requires both a
                        // non-null and a non-empty value.
                        binaryExpression = Expression.OrElse(isNull, Expression.Equal(propertyMemberExpression, Expression.Constant("")));
                        break;
                    case "is not empty":
                        binaryExpression = Expression.AndAlso(notNull, Expression.NotEqual(propertyMemberExpression, Expression.Constant("")));
                        break;
                    case "is greater than":
                        binaryExpression = Expression.AndAlso(notNull, Expression.GreaterThan(compare, Expression.Constant(0)));
                        break;
                    case "is less than":
                        binaryExpression = Expression.AndAlso(notNull, Expression.LessThan(compare, Expression.Constant(0)));
                        break;
                    case "is greater than or equal to":
                        binaryExpression = Expression.AndAlso(notNull, Expression.GreaterThanOrEqual(compare, Expression.Constant(0)));
                        break;
                    case "is less than or equal to":
                        binaryExpression = Expression.AndAlso(notNull, Expression.LessThanOrEqual(compare, Expression.Constant(0)));
                        break;
                    case "is not":
                        // Equal and NotEqual on strings use the string equality operator, which is
                        // exact and case-sensitive. A null property matches "is not" but not "is".
                        binaryExpression = Expression.NotEqual(propertyMemberExpression, propertyConstant);
                        break;
                    case "is":
                        binaryExpression = Expression.Equal(propertyMemberExpression, propertyConstant);
                        break;
                }

                // The lambda must reuse the same ParameterExpression that the member access was
                // built on. A new parameter named "p" would be a different parameter, and the
                // lambda would not bind it.
                Expression<Func<Photo, Boolean>> bExpression = Expression.Lambda<Func<Photo, Boolean>>(binaryExpression, propertyIdExpression);
                photoFilter = PredicateBuilder.And(photoFilter, bExpression);
                bExpression.ToString();
                return photoFilter;
            }

            /// <summary>
            /// Parses the value as int before building anything, so text that is not a number
            /// throws FormatException even for an unknown comparison. FilterCollection sends
            /// IsoSpeed, FocalLength, ExposureTime and LensAperture here. The named property is
            /// converted to int? whatever its declared type, so the comparisons below are the
            /// lifted nullable forms.
            /// </summary>
            public Expression<Func<Photo, Boolean>> IntFilter(FilterSetting filterSetting, Expression<Func<Photo, Boolean>> photoFilter)
            {
                int value = Int32.Parse(filterSetting.FilterValue);
                BinaryExpression binaryExpression = null;
                // Compared as nullable, so a photo without the value matches only "is not".
                var propertyConstant = Expression.Constant(value, typeof(int?));
                var propertyIdExpression = Expression.Parameter(typeof(Photo), "p");
                Expression propertyMemberExpression = Expression.PropertyOrField(propertyIdExpression, filterSetting.ColumnName);
                propertyMemberExpression = Expression.Convert(propertyMemberExpression, typeof(int?));
                switch (filterSetting.FilterComparison)
                {
                    case "is greater than":
                        // A lifted comparison with a null operand is false. So, for value 200, a
                        // photo with no ISO speed fails every relational case, while one at 400
                        // passes "is greater than".
                        binaryExpression = Expression.GreaterThan(propertyMemberExpression, propertyConstant);
                        break;
                    case "is less than":
                        binaryExpression = Expression.LessThan(propertyMemberExpression, propertyConstant);
                        break;
                    case "is greater than or equal to":
                        binaryExpression = Expression.GreaterThanOrEqual(propertyMemberExpression, propertyConstant);
                        break;
                    case "is less than or equal to":
                        binaryExpression = Expression.LessThanOrEqual(propertyMemberExpression, propertyConstant);
                        break;
                    case "is not":
                        binaryExpression = Expression.NotEqual(propertyMemberExpression, propertyConstant);
                        break;
                    case "is":
                        // As in StringFilter, an unknown comparison leaves binaryExpression null
                        // and the Lambda call below throws.
                        binaryExpression = Expression.Equal(propertyMemberExpression, propertyConstant);
                        break;
                }

                Expression<Func<Photo, Boolean>> bExpression = Expression.Lambda<Func<Photo, Boolean>>(binaryExpression, propertyIdExpression);
                photoFilter = PredicateBuilder.And(photoFilter, bExpression);
                bExpression.ToString();
                return photoFilter;
            }

            /// <summary>
            /// Same construction as IntFilter, but for short columns; FilterCollection sends Rating
            /// here. Int16.Parse throws OverflowException outside -32768 to 32767. For example,
            /// value 3 with "is greater than or equal to" keeps ratings 3 and above and drops
            /// photos with no rating.
            /// </summary>
            public Expression<Func<Photo, Boolean>> ShortFilter(FilterSetting filterSetting, Expression<Func<Photo, Boolean>> photoFilter)
            {
                short value = Int16.Parse(filterSetting.FilterValue);
                BinaryExpression binaryExpression = null;
                var propertyConstant = Expression.Constant(value, typeof(short?));
                var propertyIdExpression = Expression.Parameter(typeof(Photo), "p");
                Expression propertyMemberExpression = Expression.PropertyOrField(propertyIdExpression, filterSetting.ColumnName);
                propertyMemberExpression = Expression.Convert(propertyMemberExpression, typeof(short?));
                switch (filterSetting.FilterComparison)
                {
                    case "is greater than":
                        binaryExpression = Expression.GreaterThan(propertyMemberExpression, propertyConstant);
                        break;
                    case "is less than":
                        binaryExpression = Expression.LessThan(propertyMemberExpression, propertyConstant);
                        break;
                    case "is greater than or equal to":
                        binaryExpression = Expression.GreaterThanOrEqual(propertyMemberExpression, propertyConstant);
                        break;
                    case "is less than or equal to":
                        binaryExpression = Expression.LessThanOrEqual(propertyMemberExpression, propertyConstant);
                        break;
                    case "is not":
                        binaryExpression = Expression.NotEqual(propertyMemberExpression, propertyConstant);
                        break;
                    case "is":
                        binaryExpression = Expression.Equal(propertyMemberExpression, propertyConstant);
                        break;
                }

                Expression<Func<Photo, Boolean>> bExpression = Expression.Lambda<Func<Photo, Boolean>>(binaryExpression, propertyIdExpression);
                photoFilter = PredicateBuilder.And(photoFilter, bExpression);
                bExpression.ToString();
                return photoFilter;
            }

      
        
            /// <summary>
            /// Builds one predicate from every filter row in order and returns a new list of the
            /// matching photos. Rows with an unlisted ColumnName add nothing, and a parse error in
            /// any row aborts the whole call. The predicate is compiled and run in memory over
            /// photoCollection, so the result is a snapshot that does not follow later changes to
            /// the collection.
            /// </summary>
            public List<Photo> FilterCollection()
            {
                // The starting predicate that each row's condition is added to with And, so an
                // empty filters collection leaves this starting predicate alone.
                var photoFilter = PredicateBuilder.True<Photo>();

                foreach (FilterSetting filterSetting in this.filters)
                {
                    switch(filterSetting.ColumnName)
                    {
                        // Rating goes through ShortFilter, while the four numeric EXIF columns
                        // below go through IntFilter. The choice sets the type the parsed value is
                        // converted to.
                        case "Rating":
                            photoFilter = this.ShortFilter( filterSetting, photoFilter );
                            break;

                        case "IsoSpeed":
                            photoFilter = this.IntFilter( filterSetting, photoFilter );
                            break;

                        case "FocalLength":
                            photoFilter = this.IntFilter( filterSetting, photoFilter );
                            break;

                        case "ExposureTime":
                            photoFilter = this.IntFilter( filterSetting, photoFilter );
                            break;

                        case "LensAperture":
                            photoFilter = this.IntFilter( filterSetting, photoFilter );
                            break;

                        case "PhotoSet":
                            photoFilter = this.PhotoSetFilter( filterSetting, photoFilter );
                            break;

                        case "Year":
                            photoFilter = this.YearFilter( filterSetting, photoFilter );
                            break;

                        case "Day":
                            photoFilter = this.DayFilter( filterSetting, photoFilter );
                            break;

                        case "Month":
                            photoFilter = this.MonthFilter( filterSetting, photoFilter );
                            break;

                        case "Tag":
                            photoFilter = this.TagFilter( filterSetting, photoFilter );
                            break;

                        // Any column that StringFilter accepts must also be listed here, because a
                        // ColumnName missing from this switch adds no condition at all.
                        case "Title":
                        case "Subject":
                        case "Comment":
                        case "CameraModel":
                            photoFilter = this.StringFilter( filterSetting, photoFilter );
                            break;

                        case "Path":
                            photoFilter = this.PathFilter( filterSetting, photoFilter );
                            break;
                    }
                }

                return this.photoCollection.Where(photoFilter.Compile()).ToList();

            }

            /// <summary>
            /// Builds SQL condition text from the same filters collection that FilterCollection
            /// uses. Each row yields one parenthesised condition, and the conditions are joined
            /// with AND. For example, Year 2010 followed by Tag contains cat gives ( datename(Year,
            /// DateTaken)  = 2010 ) AND (Path IN (SELECT Path FROM TagTable WHERE Tag LIKE
            /// '%cat%')).
            /// </summary>
            public string BuildFilter()
            {
                string filter = "";
                string filterItem = "";

                foreach (FilterSetting filterSetting in this.filters)
                {
                    switch (filterSetting.ColumnName)
                    {
                        case "Tag":
                            filterItem = this.TagFilter(filterSetting);
                            break;

                        case "Subject":
                        case "Title":
                        case "Comment":
                        case "CameraModel":
                            filterItem = this.TextFieldFilter(filterSetting);
                            break;


                        case "Year":
                            filterItem = this.YearFilter(filterSetting);
                            break;

                        case "Month":
                            filterItem = this.MonthFilter(filterSetting);
                            break;

                        case "Day":
                            filterItem = this.DayFilter(filterSetting);
                            break;

                        case "Path":
                            filterItem = this.PathFilter(filterSetting);
                            break;


                        case "PhotoSetName":
                            filterItem = this.PhotoSetNameFilter(filterSetting);
                            break;

                        // Any column not named above, such as Rating or IsoSpeed, gets a plain
                        // column comparison against a quoted value.
                        default:
                            filterItem = this.ColumnFilter(filterSetting);
                            break;

                    }

                    // An empty result so far takes the new item as it is, so the text never begins
                    // with AND. An empty item, from an unknown comparison, is skipped.
                    if (filter == "")
                    {
                        filter = filterItem;
                    }
                    else if (filterItem != "")
                    {
                        filter = filter + " AND " + filterItem;
                    }
                    
                }

                return filter;
            }
    }
}
