<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<w:SearchGridLayout id="RG" runat="server">
  <w:EditBox id="ebLicenseNumber" runat="server" Label="License #" Bind="TradeLicense.LicenseNumber" />
  <w:EditBox id="ebBusinessName" runat="server" Label="Business" Bind="TradeLicense.BusinessName" />
  <w:NavigationBar id="nbPopup" runat="server">
    <w:Button id="btnSearch" runat="server" Text="Search" Method="PerformSearch" />
    <w:Button id="btnOk" runat="server" Text="OK" Method="ReturnSelection" />
    <w:Button id="btnCancel" runat="server" Text="Cancel" Method="CloseView" CausesValidation="false" />
  </w:NavigationBar>
  <w:Grid id="gdSearch" runat="server" KeyColumn="TradeLicense.LicenseNumber">
    <w:GridColumn id="gcLicenseNumber" runat="server" Header="License #" Bind="TradeLicense.LicenseNumber" />
    <w:GridColumn id="gcBusinessName" runat="server" Header="Business" Bind="TradeLicense.BusinessName" />
    <w:GridColumn id="gcLicenseType" runat="server" Header="License Type" Bind="TradeLicense.LicenseType.LicenseType" />
    <w:GridColumn id="gcStatus" runat="server" Header="Status" Bind="TradeLicense.TradeStatus.Code" />
  </w:Grid>
</w:SearchGridLayout>
