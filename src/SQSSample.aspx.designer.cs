namespace SampleSQSS3
{
    public partial class SQSSample
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.TextBox txtQueueName;

        protected global::System.Web.UI.WebControls.Button btnCreate;

        protected global::System.Web.UI.WebControls.Button btnShowQueues;

        protected global::System.Web.UI.WebControls.Button btnDeleteQueue;

        protected global::System.Web.UI.WebControls.ListBox QueuesList;

        protected global::System.Web.UI.WebControls.Button btnSendMessage;

        protected global::System.Web.UI.WebControls.TextBox txtMessage;

        protected global::System.Web.UI.WebControls.Button btnReceiveMessages;

        protected global::System.Web.UI.WebControls.Button btnDeleteMessage;

        protected global::System.Web.UI.WebControls.TextBox txtReceivedMessage;
    }
}
