/*
 * Checks that a configuration saved to a file and loaded again keeps its Flickr sign-in values and
 * its maximum edge, round-tripping through a temporary file.
 */
using System.IO;
using TagFlo;
using Xunit;

namespace TagFlo.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public void SavedConfigurationLoadsWithFlickrSignInAndMaxEdge()
        {
            // GetTempFileName creates the file on disk, which is why the finally block deletes it
            // even when an assertion fails.
            string file = System.IO.Path.GetTempFileName();
            try
            {
                Configuration config = new Configuration();
                config.FlickerToken = "token";
                config.FlickrUserId = "id";
                config.FlickrUsername = "name";
                config.MaxEdge = 1024;

                Configuration.Save(file, config);
                Configuration loaded = Configuration.Load(file);

                Assert.Equal("token", loaded.FlickerToken);
                Assert.Equal("id", loaded.FlickrUserId);
                Assert.Equal("name", loaded.FlickrUsername);
                Assert.Equal(1024, loaded.MaxEdge);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
