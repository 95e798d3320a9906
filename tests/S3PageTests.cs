/*
 * Tests the upload and download buttons of WebForm1.aspx end to end through a Browser, one per
 * test. An upload is posted through the page and then checked directly against sample-files-bucket
 * on the Aws endpoint. A download is checked by fetching the written file back from the site.
 * Upload gives each file a new GUID name, so tests do not collide in the shared bucket.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace SampleSQSS3.Tests
{
    public class S3PageTests
    {
        readonly Browser page = new Browser("WebForm1.aspx");
        static readonly byte[] Png = { 0x89, 0x50, 0x4E, 0x47, 0, 1, 2, 3 };
        /// <summary>
        /// Climbs from the test output directory to the project's S3FilesUpload folder, which must
        /// hold only .gitignore once an upload has finished or failed.
        /// </summary>
        static readonly string UploadFolder = Path.Combine(AppContext.BaseDirectory, "../../../../src/S3FilesUpload");

        string Upload()
        {
            // The N format gives 32 hex digits without hyphens, so the name is up, then 32 hex
            // digits, then .png.
            var name = "up" + Guid.NewGuid().ToString("N") + ".png";
            page.Post("btnUpload", new (string, string)[0], name, Png);
            return name;
        }

        [Fact]
        public void Upload_PutsTheFileInTheBucketWithItsContentType()
        {
            // A post with no file raises no alert.
            page.Post("btnUpload");
            Assert.Empty(page.Alerts);
            var name = Upload();
            Assert.Equal("File uploaded to S3 Bucket Successfully.", page.Alerts.Single());
            var stored = page.Http.GetAsync(Browser.Aws + "sample-files-bucket/" + name).Result;
            Assert.Equal("image/png", stored.Content.Headers.ContentType.MediaType);
            Assert.Equal(Png, stored.Content.ReadAsByteArrayAsync().Result);
            Assert.Equal(new[] { ".gitignore" }, Directory.GetFiles(UploadFolder).Select(Path.GetFileName));
        }

        [Fact]
        public void Upload_LeavesNoFileInTheFolderWhenThePutFails()
        {
            var bucket = Browser.Aws + "sample-files-bucket";
            // Every key listed in the bucket is deleted first, so that the bucket itself can then
            // be deleted.
            foreach (Match key in Regex.Matches(page.Http.GetStringAsync(bucket).Result, "<Key>([^<]*)</Key>"))
                page.Http.DeleteAsync(bucket + "/" + key.Groups[1].Value).Wait();
            page.Http.DeleteAsync(bucket).Wait();
            try
            {
                // With the bucket gone the put fails, and the page must answer with a non-success
                // status.
                page.Post("btnUpload", new (string, string)[0], "failed.png", Png, false);
                Assert.Equal(new[] { ".gitignore" }, Directory.GetFiles(UploadFolder).Select(Path.GetFileName));
            }
            finally
            {
                // Recreates the bucket even when an assertion fails, so the other tests still find
                // it.
                page.Http.PutAsync(bucket, null).Wait();
            }
        }

        [Fact]
        public void Download_WritesTheObjectToTheFolderAndShowsIt()
        {
            var name = Upload();
            page.Post("btnDownload", ("txtFileName", name), ("txtEtag", ""));
            Assert.Equal("File Downloaded from S3 Successfully.", page.Alerts.Single());
            Assert.Equal("S3FilesDownload/" + name, page.Matches("<img id=\"imgDownloaded\" src=\"([^\"]*)\"").Single());
            Assert.Equal(Png, page.Http.GetByteArrayAsync(Browser.Site + "S3FilesDownload/" + name).Result);
        }

        [Fact]
        public void Download_RefusesANameOutsideTheFolder()
        {
            // A name that climbs out of the download folder gets an alert and nothing is
            // downloaded.
            page.Post("btnDownload", ("txtFileName", "../Web.config"), ("txtEtag", ""));
            Assert.Equal("Invalid File Name.", page.Alerts.Single());
        }
    }
}
