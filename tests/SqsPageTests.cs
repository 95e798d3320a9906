/*
 * Tests SQSSample.aspx through Browser posts, creating a uniquely named queue in each test and
 * reading results from alerts, the queue drop-down and the received-messages textarea. Buttons
 * that need a queue are first pressed with no QueuesList field, to check the page's prompt, and
 * then with the queue URL posted as QueuesList. Message counts bypass the page: StandInCount calls
 * GetQueueAttributes directly on the Aws endpoint.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using Xunit;

namespace SampleSQSS3.Tests
{
    public class SqsPageTests
    {
        readonly Browser page = new Browser("SQSSample.aspx");
        const string SelectQueue = "Please select Queue from list.";

        /// <summary>
        /// Returns the prefix followed by 32 hex digits, for example Z and then the GUID without
        /// hyphens.
        /// </summary>
        static string NewName(string first) => first + Guid.NewGuid().ToString("N");

        string Create(string name)
        {
            page.Post("btnCreate", ("txtQueueName", name));
            // Picks the new queue's URL from the option values by its trailing slash and name, or
            // returns null when the queue is not listed, which callers check with NotNull.
            return page.Options.SingleOrDefault(url => url.EndsWith("/" + name));
        }

        /// <summary>
        /// The lazy capture and the whitespace around it trim the textarea's text, so an empty area
        /// yields an empty string. Single fails if the page has no textarea or more than one.
        /// </summary>
        string Received => page.Matches(@"<textarea[^>]*>\s*([^<]*?)\s*</textarea>").Single();

        int StandInCount(string url)
        {
            // Sends an AWS JSON 1.0 request, with the action named in the X-Amz-Target header and
            // the queue URL in the body.
            var request = new HttpRequestMessage(HttpMethod.Post, Browser.Aws)
            {
                Content = new StringContent(JsonSerializer.Serialize(new { QueueUrl = url, AttributeNames = new[] { "All" } }), Encoding.UTF8, "application/x-amz-json-1.0")
            };
            request.Headers.Add("X-Amz-Target", "AmazonSQS.GetQueueAttributes");
            request.Headers.TryAddWithoutValidation("Authorization", "AWS4-HMAC-SHA256 Credential=key/20260101/us-east-1/sqs/aws4_request");
            var attributes = JsonDocument.Parse(page.Http.SendAsync(request).Result.Content.ReadAsStringAsync().Result).RootElement.GetProperty("Attributes");
            // Adds visible and in-flight messages, and each attribute arrives as a string, so each
            // is parsed. One sent message that has not been received gives 1 + 0 = 1. Two received
            // and then deleted give 0 + 0 = 0.
            return int.Parse(attributes.GetProperty("ApproximateNumberOfMessages").GetString()) + int.Parse(attributes.GetProperty("ApproximateNumberOfMessagesNotVisible").GetString());
        }

        [Fact]
        public void CreateQueue_ListsTheNewQueue()
        {
            Assert.NotNull(Create(NewName("Z")));
            Assert.StartsWith("Queue Creation Request sent.", page.Alerts.Single());
        }

        [Fact]
        public void ShowQueues_ListsEveryQueue()
        {
            string first = NewName("Z"), second = NewName("A");
            Create(first);
            Assert.NotNull(Create(second));
            // A new Browser has its own cookies and an unposted page, so the options it shows come
            // only from btnShowQueues, not from the Create posts above.
            var fresh = new Browser("SQSSample.aspx");
            fresh.Post("btnShowQueues");
            Assert.Contains(fresh.Options, url => url.EndsWith("/" + first));
            Assert.Contains(fresh.Options, url => url.EndsWith("/" + second));
        }

        [Fact]
        public void DeleteQueue_RemovesTheSelectedQueue_OrAsksForOne()
        {
            // No QueuesList field is posted, so no queue is selected.
            page.Post("btnDeleteQueue");
            Assert.Equal(SelectQueue, page.Alerts.Single());
            var url = Create(NewName("Z"));
            page.Post("btnDeleteQueue", ("QueuesList", url));
            Assert.StartsWith("Queue Deletion Request sent.", page.Alerts.Single());
            Assert.DoesNotContain(url, page.Options);
        }

        [Fact]
        public void SendMessage_PutsItOnTheSelectedQueue_AndRefusesAnEmptyText()
        {
            page.Post("btnSendMessage", ("txtMessage", "hello"));
            Assert.Equal(SelectQueue, page.Alerts.Single());
            var url = Create(NewName("Z"));
            // A queue is selected, so the empty text is the only thing left to be refused.
            page.Post("btnSendMessage", ("QueuesList", url), ("txtMessage", ""));
            Assert.Equal("Please enter Message Text.", page.Alerts.Single());
            page.Post("btnSendMessage", ("QueuesList", url), ("txtMessage", "hello"));
            Assert.Equal("Message sent successfully to Queue.", page.Alerts.Single());
            Assert.Equal(1, StandInCount(url));
        }

        [Fact]
        public void ReceiveMessages_ShowsTheBodies()
        {
            var url = Create(NewName("Z"));
            page.Post("btnSendMessage", ("QueuesList", url), ("txtMessage", "hello"));
            page.Post("btnReceiveMessages", ("QueuesList", url));
            Assert.Equal("hello", Received);
        }

        [Fact]
        public void DeleteMessage_DeletesEveryReceivedMessage_OrAsksToReceiveFirst()
        {
            var url = Create(NewName("Z"));
            // The prompt comes even though the queue exists, because nothing has been received on
            // this page yet.
            page.Post("btnDeleteMessage", ("QueuesList", url));
            Assert.Equal("Please receive Messages from Queue first.", page.Alerts.Single());
            page.Post("btnSendMessage", ("QueuesList", url), ("txtMessage", "hello"));
            page.Post("btnSendMessage", ("QueuesList", url), ("txtMessage", "world"));
            page.Post("btnReceiveMessages", ("QueuesList", url));
            // One post deletes both received messages, which leaves the textarea empty and the
            // queue count at zero.
            page.Post("btnDeleteMessage", ("QueuesList", url));
            Assert.Equal("Message Deleted Successfully!", page.Alerts.Single());
            Assert.Equal("", Received);
            Assert.Equal(0, StandInCount(url));
        }
    }
}
