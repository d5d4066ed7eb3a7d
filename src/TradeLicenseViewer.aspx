<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Trade License</title></head>
<body>
  <form id="form1" runat="server">
    <w:GroupBox id="gbLicense" runat="server" Text="Trade License">
      <w:EditBox id="ebLicenseNumber" runat="server" Label="License #" Bind="TradeLicense.LicenseNumber" Enabled="false" />
      <w:EditBox id="ebBusinessName" runat="server" Label="Business" Bind="TradeLicense.BusinessName" Enabled="false" />
      <w:EditBox id="ebAddress" runat="server" Label="Address" Bind="TradeLicense.Address" Enabled="false" />
      <w:EditBox id="ebLicenseType" runat="server" Label="License Type" Bind="TradeLicense.LicenseType.Code" Enabled="false" />
      <w:EditBox id="ebStatus" runat="server" Label="Status" Bind="TradeLicense.TradeStatus.Code" Enabled="false" />
    </w:GroupBox>
    <w:Button id="btClose" runat="server" Text="Close" Method="CloseView" CausesValidation="false" />
  </form>
</body>
</html>
