/*
 * Runs PhotoFilter's rule matching over a small set of in-memory photos keyed by letter, and
 * checks which letters each rule or group of rules keeps. Each test builds FilterSetting rules
 * through Rule and hands them to Filter. Filter places the photos and rules in a PhotoFilter made
 * without its constructor, then maps the matches back to keys. One test instead reads the SQL text
 * that BuildFilter produces. xUnit builds a new instance for each test, so a test may add photos
 * to the dictionary without affecting the others.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using TagFlo;
using Xunit;

namespace TagFlo.Tests
{
    /// <summary>
    /// Rules as the selection panel and smart sets build them, by display name, applied to three
    /// photos: none has a subject, "b" lacks its title and ISO speed, "c" its rating, comment and
    /// camera model.
    /// Tag, photo set and folder rules go through Entity Framework's relationships, which load
    /// every type of the program, WPF's among them, so they can't run here.
    /// </summary>
    public class PhotoFilterTests
    {
        /// <summary>
        /// Keyed by letter so a filter result can be written and compared as a short string.
        /// </summary>
        private readonly Dictionary<string, Photo> photos = new Dictionary<string, Photo>();

        public PhotoFilterTests()
        {
            Photo a = Photo.CreatePhoto("a.jpg", @"C:\Photos\a.jpg", 1);
            a.Title = "Harbour at dusk";
            // An empty comment here, beside c's unset one, lets the Comment "is empty" case show
            // that both forms match.
            a.Comment = "";
            a.CameraModel = "X100";
            a.IsoSpeed = 200;
            a.Rating = 3;
            a.DateTaken = new DateTime(2012, 3, 5);

            Photo b = Photo.CreatePhoto("b.jpg", @"C:\Photos\Trip\b.jpg", 2);
            b.Comment = "Left early";
            b.CameraModel = "Z6";
            b.Rating = 5;
            b.DateTaken = new DateTime(2013, 3, 5);

            Photo c = Photo.CreatePhoto("c.jpg", @"D:\Other\c.jpg", 3);
            c.Title = "Boats";
            c.IsoSpeed = 800;
            c.DateTaken = new DateTime(2012, 7, 5);

            photos.Add("a", a);
            photos.Add("b", b);
            photos.Add("c", c);
        }

        private string Filter(params FilterSetting[] rules)
        {
            // GetUninitializedObject skips PhotoFilter's constructor, so only the fields set below
            // hold values; reflection fills the private photoCollection that FilterCollection
            // reads.
            PhotoFilter photoFilter = (PhotoFilter)FormatterServices.GetUninitializedObject(typeof(PhotoFilter));
            typeof(PhotoFilter).GetField("photoCollection", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(photoFilter, new ThreadedObservableCollection<Photo>(null, photos.Values.ToList()));
            // Replacing filters on each call means only the rules passed in take part.
            photoFilter.filters = new Collection<FilterSetting>(rules);
            List<Photo> result = photoFilter.FilterCollection();
            // Joins the keys of matching photos with spaces; when nothing matches this is an empty
            // string, as the Subject case expects.
            return String.Join(" ", photos.Where(p => result.Contains(p.Value)).Select(p => p.Key));
        }

        /// <summary>
        /// Numbers and dates are passed as text, like every other value, and the rule is named by
        /// its display name.
        /// </summary>
        private static FilterSetting Rule(string name, string comparison, string value)
        {
            FilterSetting rule = new FilterSetting(name);
            rule.FilterComparison = comparison;
            rule.FilterValue = value;
            return rule;
        }

        /// <summary>
        /// 'is not' keeps photos lacking the value: ISO is not 200 keeps b, which has none, and c
        /// with 800, while the other comparisons leave b out.
        /// </summary>
        [Theory]
        [InlineData("ISO Speed", "is", "200", "a")]
        [InlineData("ISO Speed", "is not", "200", "b c")]
        [InlineData("ISO Speed", "is greater than", "200", "c")]
        [InlineData("ISO Speed", "is less than", "800", "a")]
        [InlineData("ISO Speed", "is greater than or equal to", "200", "a c")]
        [InlineData("ISO Speed", "is less than or equal to", "800", "a c")]
        [InlineData("Rating", "is", "3", "a")]
        [InlineData("Rating", "is greater than", "2", "a b")]
        [InlineData("Rating", "is not", "5", "a c")]
        public void NumberRulesSkipPhotosWithoutTheValue(string name, string comparison, string value, string expected)
        {
            Assert.Equal(expected, Filter(Rule(name, comparison, value)));
        }

        [Fact]
        public void DateRulesSelectTheDay()
        {
            // d has no DateTaken set and must match none of the date rules.
            photos.Add("d", Photo.CreatePhoto("d.jpg", @"C:\Photos\d.jpg", 4));
            // Rules combine: day 5 and month 3 hold for a and b, then year 2012 drops b, taken in
            // 2013.
            Assert.Equal("a", Filter(Rule("Day", "is", "5"), Rule("Month", "is", "3"), Rule("Year", "is", "2012")));
            Assert.Equal("a c", Filter(Rule("Year", "is", "2012")));
        }

        /// <summary>
        /// Comment "is empty" keeps both a's empty string and c's unset comment, and Camera Model
        /// "is less than" Y keeps X100 but not Z6.
        /// </summary>
        [Theory]
        [InlineData("Title", "is", "Boats", "c")]
        [InlineData("Title", "is not", "Boats", "a b")]
        [InlineData("Title", "contains", "at d", "a")]
        [InlineData("Title", "doesn't contain", "at d", "b c")]
        [InlineData("Title", "starts with", "Boa", "c")]
        [InlineData("Title", "ends with", "dusk", "a")]
        [InlineData("Title", "is empty", "", "b")]
        [InlineData("Title", "is not empty", "", "a c")]
        [InlineData("Comment", "is empty", "", "a c")]
        [InlineData("Subject", "is not empty", "", "")]
        [InlineData("Camera Model", "starts with", "Z", "b")]
        [InlineData("Camera Model", "is less than", "Y", "a")]
        public void TextRulesTreatAMissingValueAsEmpty(string name, string comparison, string value, string expected)
        {
            Assert.Equal(expected, Filter(Rule(name, comparison, value)));
        }

        [Fact]
        public void SqlRulesMatchPartsAndSkipEmptyPieces()
        {
            // No photo collection is set because BuildFilter only turns the rules into SQL text.
            PhotoFilter photoFilter = (PhotoFilter)FormatterServices.GetUninitializedObject(typeof(PhotoFilter));
            photoFilter.filters = new Collection<FilterSetting> { Rule("Tag", "contains", "sea"), Rule("Title", "is", "Boats"), Rule("Comment", "doesn't contain", "early") };
            // The tag rule becomes a subquery on TagTable and the comment rule a NOT LIKE; the
            // Title rule adds no piece, and no stray AND is left in its place.
            Assert.Equal("(Path IN (SELECT Path FROM TagTable WHERE Tag LIKE '%sea%')) AND ( Comment NOT LIKE '%early%')", photoFilter.BuildFilter());
        }

        [Fact]
        public void EveryRuleOfASmartSetMustHold()
        {
            // Title not empty keeps a and c, ISO above 200 keeps only c, so requiring both leaves
            // c.
            Assert.Equal("c", Filter(Rule("Title", "is not empty", ""), Rule("ISO Speed", "is greater than", "200")));
        }
    }
}
