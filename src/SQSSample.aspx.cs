/*
 * Runs an ASP.NET page that manages SQS queues through one client per page instance: buttons
 * create, list and delete queues, send a message, receive a batch and delete the received
 * messages. Deleting a queue, sending, receiving and deleting messages all take the target queue
 * URL from the selected item of QueuesList. DisplayQueues fills that list from ListQueues, so
 * queues must be shown before any of those actions can be used. A receive stores the receipt
 * handles in Session so that a later delete postback can use them, which means message deletion
 * only works after a receive in the same session.
 */
using System;
using Amazon.S3;
using Amazon;
using Amazon.S3.Model;
using Amazon.SQS;
using Amazon.SQS.Model;
using System.Collections.Generic;

namespace SampleSQSS3
{
    public partial class SQSSample : System.Web.UI.Page
    {
        /// <summary>
        /// Gathers receipt handles during a receive. ASP.NET builds a new page object for each
        /// request, so this list starts empty every time and carries data forward only through
        /// Session.
        /// </summary>
        private List<string> receiptHandles = new List<string>();
        /// <summary>
        /// Shared by every handler and created again with each page instance.
        /// </summary>
        AmazonSQSClient objClient = new AmazonSQSClient("YOUR_ACCESS_KEY_ID", "YOUR_SECRET_ACCESS_KEY");

        protected void Page_Load(object sender, EventArgs e)
        { }

        protected void btnShowQueues_Click(object sender, EventArgs e)
        {
            DisplayQueues();
        }
        /// <summary>
        /// Creates queues
        /// </summary>
        protected void btnCreate_Click(object sender, EventArgs e)
        {
            //Create Queue
            objClient.CreateQueue(new CreateQueueRequest { QueueName = txtQueueName.Text });
            Response.Write("<script>alert('Queue Creation Request sent. It may take few seconds to Create Queue.');</script>");
            // Rebinding rebuilds QueuesList from the returned URLs, so any earlier selection is
            // lost.
            DisplayQueues();
        }
        /// <summary>
        /// Delete queues
        /// </summary>
        protected void btnDeleteQueue_Click(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is chosen, which is also the case before
            // DisplayQueues has filled the list.
            if (QueuesList.SelectedIndex > -1)
            {
                // The item value is the queue URL, because DisplayQueues binds the raw URL
                // strings.
                string _QueueUrl = QueuesList.SelectedItem.Value;
                //Delete Queue
                objClient.DeleteQueue(new DeleteQueueRequest { QueueUrl = _QueueUrl });
                DisplayQueues();
                Response.Write("<script>alert('Queue Deletion Request sent. It may take few seconds to Delete Queue.');</script>");
            }
            else
            {
                Response.Write("<script>alert('Please select Queue from list.');</script>");
            }
        }
        /// <summary>
        /// Display list of available queues
        /// </summary>
        private void DisplayQueues()
        {
            ListQueuesResponse listQResponse = new ListQueuesResponse();
            // The ListQueues result replaces the empty response built on the line above.
            listQResponse = objClient.ListQueues(new ListQueuesRequest());
            QueuesList.Visible = true;
            //Bind Queues List
            QueuesList.DataSource = listQResponse.QueueUrls;
            QueuesList.DataBind();
        }


        /// <summary>
        /// Send message to selected queue in the message box
        /// </summary>
        protected void btnSendMessage_Click(object sender, EventArgs e)
        {
            if (QueuesList.SelectedIndex > -1)
            {
                // Empty text is refused before any call is made, but text made only of whitespace
                // passes this check.
                if (!string.IsNullOrEmpty(txtMessage.Text))
                {
                    string _QueueUrl = QueuesList.SelectedItem.Value;

                    //Send Message
                    objClient.SendMessage(new SendMessageRequest { MessageBody = txtMessage.Text, QueueUrl = _QueueUrl });
                    Response.Write("<script>alert('Message sent successfully to Queue.');</script>");
                }
                else
                {
                    Response.Write("<script>alert('Please enter Message Text.');</script>");
                }
            }
            else
            {
                Response.Write("<script>alert('Please select Queue from list.');</script>");
            }
        }

        /// <summary>
        /// Receives messages from the selected queue
        /// </summary>
        protected void btnReceiveMessage_Click(object sender, EventArgs e)
        {
            if (QueuesList.SelectedIndex > -1)
            {
                
                string receivedMessages = string.Empty;
                string _QueueUrl = QueuesList.SelectedItem.Value;
            
            //Receive Message
            ReceiveMessageResponse ReceiveMessageResponse = new ReceiveMessageResponse();
            // Asks for at most ten messages. SQS may return fewer, including none, in which case
            // the text box is cleared and an empty handle list is stored.
            ReceiveMessageResponse = objClient.ReceiveMessage(new ReceiveMessageRequest { QueueUrl = _QueueUrl, MaxNumberOfMessages = 10 });
            List<Message> MessageList = new List<Message>();
            MessageList = ReceiveMessageResponse.Messages;
            foreach (Message msg in MessageList)
            {
                // Each body goes on its own line. For example, bodies "a" and "b" give "a", a
                // newline, "b" and a trailing newline.
                receivedMessages += msg.Body + Environment.NewLine;
                receiptHandles.Add(msg.ReceiptHandle);
            }
            // Replaces any handles stored by an earlier receive, so a later delete only targets
            // this batch.
            Session["MessageReceiptHandle"] = receiptHandles;

            txtReceivedMessage.Text = receivedMessages;
            }
            else
            {
                Response.Write("<script>alert('Please select Queue from list.');</script>");
            }
        }

        /// <summary>
        /// Deletes received message
        /// </summary>
        protected void btnDeleteMessage_Click(object sender, EventArgs e)
        {
            if (QueuesList.SelectedIndex > -1)
            {
                string _QueueUrl = QueuesList.SelectedItem.Value;
                // The as-cast yields null when no receive has happened in this session or when the
                // entry holds some other type.
                List<string> _ReceiptHandles = Session["MessageReceiptHandle"] as List<string>;
                if (_ReceiptHandles != null && _ReceiptHandles.Count > 0)
                {
                    //Delete Message
                    foreach (string _ReceiptHandle in _ReceiptHandles)
                        objClient.DeleteMessage(new DeleteMessageRequest { QueueUrl = _QueueUrl, ReceiptHandle = _ReceiptHandle });
                    // Handles are deleted one call at a time against whichever queue is selected
                    // now.
                    Response.Write("<script>alert('Message Deleted Successfully!');</script>");
                    // Only the text box is cleared here; the handles stay in Session.
                    txtReceivedMessage.Text = string.Empty;
                }
                else
                {
                    Response.Write("<script>alert('Please receive Messages from Queue first.');</script>");
                }
            }
            else
            {
                Response.Write("<script>alert('Please select Queue from list.');</script>");
            }
        }
    }
}
