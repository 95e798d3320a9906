<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SQSSample.aspx.cs" Inherits="SampleSQSS3.SQSSample" %>
<!DOCTYPE html>
<html>
<head><title>SQS Sample</title></head>
<body>
    <form id="form1" runat="server">
        Queue name: <asp:TextBox ID="txtQueueName" runat="server" />
        <asp:Button ID="btnCreate" runat="server" Text="Create Queue" OnClick="btnCreate_Click" />
        <asp:Button ID="btnShowQueues" runat="server" Text="Show Queues" OnClick="btnShowQueues_Click" />
        <asp:Button ID="btnDeleteQueue" runat="server" Text="Delete Queue" OnClick="btnDeleteQueue_Click" /><br />
        <asp:ListBox ID="QueuesList" runat="server" Visible="false" /><br />
        Message: <asp:TextBox ID="txtMessage" runat="server" />
        <asp:Button ID="btnSendMessage" runat="server" Text="Send Message" OnClick="btnSendMessage_Click" /><br />
        <asp:Button ID="btnReceiveMessages" runat="server" Text="Receive Messages" OnClick="btnReceiveMessage_Click" />
        <asp:Button ID="btnDeleteMessage" runat="server" Text="Delete Message" OnClick="btnDeleteMessage_Click" /><br />
        Received: <asp:TextBox ID="txtReceivedMessage" runat="server" TextMode="MultiLine" />
    </form>
</body>
</html>
