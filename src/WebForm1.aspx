<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WebForm1.aspx.cs" Inherits="SampleSQSS3.S3Sample" %>
<!DOCTYPE html>
<html>
<head><title>S3 Sample</title></head>
<body>
    <form id="form1" runat="server">
        File: <asp:FileUpload ID="fileUpload" runat="server" />
        <asp:Button ID="btnUpload" runat="server" Text="Upload" OnClick="btnUpload_Click" /><br />
        File name: <asp:TextBox ID="txtFileName" runat="server" />
        ETag: <asp:TextBox ID="txtEtag" runat="server" />
        <asp:Button ID="btnDownload" runat="server" Text="Download" OnClick="btnDownload_Click" /><br />
        <asp:Image ID="imgDownloaded" runat="server" />
    </form>
</body>
</html>
