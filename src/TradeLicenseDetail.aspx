<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>License Details</title></head>
<body>
  <form id="form1" runat="server">
    <w:Grid id="gridDetails" runat="server" Bind="TradeLicense.Details">
      <w:GridColumn id="gcDetailType" runat="server" Header="Detail" Bind="LicenseDetail.LicenseDetailType.Description" />
      <w:GridColumn id="gcValue" runat="server" Header="Value" Bind="LicenseDetail.DetailValue" />
    </w:Grid>
    <w:Button id="btEdit" runat="server" Text="Edit" Method="OnEditDetail" />
    <w:GroupBox id="gbDetail" runat="server" Text="Detail">
      <w:EditBox id="ebDetailType" runat="server" Label="Detail" Bind="LicenseDetail.LicenseDetailType.Description" Enabled="false" />
      <w:EditBox id="ebDetailValue" runat="server" Label="Value" Bind="LicenseDetail.DetailValue" />
      <w:Button id="btSave" runat="server" Text="Save" Method="OnSaveDetail" />
    </w:GroupBox>
    <w:Button id="btClose" runat="server" Text="Close" Method="OnClose" />
  </form>
</body>
</html>
