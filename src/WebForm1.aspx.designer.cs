namespace SampleSQSS3
{
    public partial class S3Sample
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.FileUpload fileUpload;

        protected global::System.Web.UI.WebControls.Button btnUpload;

        protected global::System.Web.UI.WebControls.TextBox txtEtag;

        protected global::System.Web.UI.WebControls.TextBox txtFileName;

        protected global::System.Web.UI.WebControls.Button btnDownload;

        protected global::System.Web.UI.WebControls.Image imgDownloaded;
    }
}
