/*
 * Checks that FilterSetting maps each display name, including paired forms such as Photo Set and
 * Photo Sets or ISO and ISO Speed, to the photo column its filter reads.
 */
using TagFlo;
using Xunit;

namespace TagFlo.Tests
{
    public class FilterSettingTests
    {
        /// <summary>
        /// The names the selection panel's branches and the smart set dialog's filter types use.
        /// </summary>
        [Theory]
        [InlineData("Photo Set", "PhotoSet")]
        [InlineData("Photo Sets", "PhotoSet")]
        [InlineData("ISO Speed", "IsoSpeed")]
        [InlineData("ISO", "IsoSpeed")]
        [InlineData("Exposure Time", "ExposureTime")]
        [InlineData("Aperture", "LensAperture")]
        [InlineData("Lens Aperture", "LensAperture")]
        [InlineData("Focal Length", "FocalLength")]
        [InlineData("Camera Model", "CameraModel")]
        [InlineData("Rating", "Rating")]
        [InlineData("Tag", "Tag")]
        [InlineData("Title", "Title")]
        [InlineData("Subject", "Subject")]
        [InlineData("Comment", "Comment")]
        public void DisplayNameGivesTheColumnPhotoFilterReads(string name, string column)
        {
            FilterSetting setting = new FilterSetting(name);

            Assert.Equal(column, setting.ColumnName);
            // FilterType keeps the name exactly as passed, so it is not normalised to the column
            // name.
            Assert.Equal(name, setting.FilterType);
        }
    }
}
