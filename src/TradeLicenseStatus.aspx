<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Trade License</title></head>
<body>
  <p><a href="Default.aspx">Home</a></p>
  <form id="form1" runat="server">
    <w:Label id="lblMessage" runat="server" />
    <w:GroupBox id="gbLicense" runat="server" Text="Trade License">
      <w:EditBox id="ebLicenseNumber" runat="server" Label="License #" Bind="TradeLicense.LicenseNumber" Enabled="false" />
      <w:EditBox id="ebBusinessName" runat="server" Label="Business" Bind="TradeLicense.BusinessName" Enabled="false" />
      <w:EditBox id="ebStatus" runat="server" Label="Status" Bind="TradeLicense.TradeStatus.Code" Enabled="false" />
    </w:GroupBox>
    <w:TextButton id="tbOpenRecord" runat="server" />
  </form>
</body>
</html>
