/*
 * Uploads a chosen file to a fixed S3 bucket and downloads an object back to the web server for
 * display. An upload first saves the posted file under S3FilesUpload, then sends it to the bucket
 * with public-read access and a content type chosen from its extension. The local copy is removed
 * whether or not the put succeeds. A download resolves the requested name inside S3FilesDownload
 * and fetches the object only if its ETag matches the value the user entered. It buffers the
 * object in memory, writes it to disk through SaveStreamToFile, and points the image control at
 * the saved file.
 */
using System;
using Amazon.S3;
using Amazon;
using System.IO;
using Amazon.S3.Model;
using Amazon.SQS;
using Amazon.SQS.Model;

namespace SampleSQSS3
{
    public partial class S3Sample : System.Web.UI.Page
    {
        //Instantiate S3 Client
        AmazonS3Client s3Client = new AmazonS3Client("YOUR_ACCESS_KEY_ID", "YOUR_SECRET_ACCESS_KEY");
        
        protected void Page_Load(object sender, EventArgs e)
        {}
        protected void btnUpload_Click(object sender, EventArgs e)
        {
            // When no file is chosen, FileName is empty, so nothing happens and no message is
            // shown.
            if (!string.IsNullOrEmpty(fileUpload.FileName))
            {
                //Upload File to File Server first
                string _PathToSave = Server.MapPath("S3FilesUpload") + "\\" + fileUpload.FileName;
                // Takes the text after the last dot, so "photo.png" gives "png". With no dot,
                // LastIndexOf returns -1, so the whole name is used and normally maps to no
                // content type.
                string _FileExtension = fileUpload.FileName.Substring(fileUpload.FileName.LastIndexOf(".") + 1);
                // PutObject below reads this saved copy through FilePath.
                fileUpload.SaveAs(_PathToSave);

                //Get File Content Type
                string _FileContentType = GetContentType(_FileExtension);

                //Set Put Object Request object to Set S3 Object Parameters
                PutObjectRequest _Request = new PutObjectRequest()
                {
                    Key = fileUpload.FileName,
                    FilePath = _PathToSave,
                    ContentType = _FileContentType,
                    BucketName = "sample-files-bucket",
                    CannedACL = S3CannedACL.PublicRead
                };

                // There is no catch block: a failed upload still removes the local file, and the
                // exception still propagates to the caller.
                try
                {
                    //Invoke Put Object Using S3 Client
                    PutObjectResponse _Response = s3Client.PutObject(_Request);
                    // The success alert is shown only when S3 returned an ETag.
                    if (_Response.ETag != null)
                    {
                        //Get ETag and VersionId of the files uploaded on S3
                        string _ETag = _Response.ETag;
                        string _VersionId = _Response.VersionId;
                        Response.Write("<script>alert('File uploaded to S3 Bucket Successfully.');</script>");
                    }
                }
                finally
                {
                    //Delete the File from File server
                    if (File.Exists(_PathToSave))
                    {
                        File.Delete(_PathToSave);
                    }
                }
            }

        }
        private string GetContentType(string fileExtension)
        {
            string _ContentType = string.Empty;
            // Matching is exact and case-sensitive, so "PNG" or any unlisted extension falls
            // through and an empty string is returned.
            switch (fileExtension)
            {
                case "bmp":
                    _ContentType = "image/bmp";
                    break;
                case "jpeg":
                    _ContentType = "image/jpeg";
                    break;
                case "jpg":
                    _ContentType = "image/jpg";
                    break;
                case "gif":
                    _ContentType = "image/gif";
                    break;
                case "tiff":
                    _ContentType = "image/tiff";
                    break;
                case "png":
                    _ContentType = "image/png";
                    break;
                case "txt":
                    _ContentType = "text/plain";
                    break;
                case "rtf":
                    _ContentType = "text/rtf";
                    break;
                case "doc":
                    _ContentType = "application/msword";
                    break;
                case "zip":
                    _ContentType = "application/zip";
                    break;
                case "mp3":
                    _ContentType = "audio/mpeg";
                    break;
                case "pdf":
                    _ContentType = "application/pdf";
                    break;
                case "gz":
                    _ContentType = "application/x-gzip";
                    break;
                case "tgz":
                    _ContentType = "application/x-compressed";
                    break;
            }
            return _ContentType;
        }

        protected void btnDownload_Click(object sender, EventArgs e)
        {
            //Get file specific details till now specified
            string _FileName = txtFileName.Text;
            // This value is sent as an ETag match condition, so S3 returns the object only when
            // its current ETag equals it; otherwise the request fails.
            string _ETag = txtEtag.Text;
            
            //Get the File extension
            string _FileExtension = Path.GetExtension(_FileName);
            //Specify the path where the file to be download 
            string _DownloadFolder = Path.GetFullPath(Server.MapPath("S3FilesDownload")).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            // Combining the parts and normalizing them resolves segments such as "..". For
            // example, "..\web.config" resolves to a path outside the download folder.
            string _PathToDownload = Path.GetFullPath(_DownloadFolder + "\\" + _FileName);
            // Any name that does not resolve strictly inside the download folder, including one
            // that resolves to the folder itself, is refused before S3 is contacted.
            if (!_PathToDownload.StartsWith(_DownloadFolder + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
            {
                Response.Write("<script>alert('Invalid File Name.');</script>");
                return;
            }
            // The whole object is copied into memory first so the S3 response can be disposed
            // before the file is written.
            Stream tempFileStream = new MemoryStream();

            using (GetObjectResponse _Response = s3Client.GetObject(new GetObjectRequest()
            {
                BucketName = "sample-files-bucket",
                Key = _FileName,
                EtagToMatch=_ETag
            }))
                _Response.ResponseStream.CopyTo(tempFileStream);

            // Rewinding is required: after CopyTo the position sits at the end, and
            // SaveStreamToFile would write an empty file.
            tempFileStream.Position = 0;
            SaveStreamToFile(_PathToDownload, tempFileStream);  
            
            // Points the image at the saved copy through a path relative to the page, built from
            // the raw file name.
            imgDownloaded.ImageUrl = "S3FilesDownload/" + _FileName;
            Response.Write("<script>alert('File Downloaded from S3 Successfully.');</script>");          
        }

        private void SaveStreamToFile(string fileFullPath, Stream stream)
        {
            // The using on the parameter means this method disposes the caller's stream, and
            // FileMode.Create overwrites any existing file at the path.
            using (stream)
            using (var fileStream = new FileStream(fileFullPath, FileMode.Create, FileAccess.Write))
            {
                var bytesInStream = new byte[32768];
                int bytesRead = 0;
                do
                {
                    // Reads up to 32768 bytes per pass. The final read returns 0, which writes
                    // nothing and ends the loop.
                    bytesRead = stream.Read(bytesInStream, 0, bytesInStream.Length);
                    fileStream.Write(bytesInStream, 0, bytesRead);
                }
                while (bytesRead > 0);
                fileStream.Flush();
            }
        }
    }
}
