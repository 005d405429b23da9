/*
 * Tests the three SmartFile calls on files in a fresh temporary folder, where a file of all zero
 * bytes counts as a placeholder whose data is the same-named file in the cloud subfolder. Each
 * test instance gets its own folders from the constructor, which points SMARTFILE_CLOUD at them,
 * and Dispose removes them. The checks run in order because DownloadFile replaces a placeholder
 * with its cloud copy.
 */
using System;
using System.IO;
using Xunit;

namespace SmartFile.Tests
{
    public class SmartFileTests : IDisposable
    {
        private readonly string local = Directory.CreateTempSubdirectory().FullName;

        private readonly string cloud;

        public SmartFileTests()
        {
            cloud = Directory.CreateDirectory(Path.Combine(local, "cloud")).FullName;
            Environment.SetEnvironmentVariable("SMARTFILE_CLOUD", cloud);
        }

        public void Dispose()
        {
            // The cloud folder lies inside local, so this one recursive delete removes both.
            Directory.Delete(local, true);
        }

        [Fact]
        public void CompleteFileIsLeftAsItIs()
        {
            var fileName = Path.Combine(local, "a");
            File.WriteAllText(fileName, "local");

            Assert.True(SmartFile.IsFileAvailable(fileName));
            Assert.False(SmartFile.IsFileLocallyIncomplete(fileName));
            Assert.True(SmartFile.DownloadFile(fileName));
            Assert.Equal("local", File.ReadAllText(fileName));
        }

        [Fact]
        public void PlaceholderWithCloudCopyIsDownloaded()
        {
            var fileName = Path.Combine(local, "a");
            // Five zero bytes make this file a placeholder.
            File.WriteAllBytes(fileName, new byte[5]);
            File.WriteAllText(Path.Combine(cloud, "a"), "cloud");

            Assert.True(SmartFile.IsFileLocallyIncomplete(fileName));
            Assert.True(SmartFile.IsFileAvailable(fileName));
            Assert.True(SmartFile.DownloadFile(fileName));
            Assert.Equal("cloud", File.ReadAllText(fileName));
            // The file now holds the cloud text rather than zero bytes, so it no longer counts as
            // incomplete.
            Assert.False(SmartFile.IsFileLocallyIncomplete(fileName));
        }

        [Fact]
        public void PlaceholderWithoutCloudCopyIsUnavailable()
        {
            var fileName = Path.Combine(local, "a");
            File.WriteAllBytes(fileName, new byte[5]);

            // With no same-named file in the cloud folder, the placeholder has no data to fetch.
            Assert.False(SmartFile.IsFileAvailable(fileName));
            Assert.False(SmartFile.DownloadFile(fileName));
        }

        /// <summary>
        /// Neither path names an existing file, and each call is expected to answer false rather
        /// than throw.
        /// </summary>
        [Theory]
        [InlineData("")]
        [InlineData("/no/such/file")]
        public void EmptyOrMissingPathIsFalse(string fileName)
        {
            Assert.False(SmartFile.IsFileAvailable(fileName));
            Assert.False(SmartFile.IsFileLocallyIncomplete(fileName));
            Assert.False(SmartFile.DownloadFile(fileName));
        }
    }
}
