<%@ Control Language="C#" Inherits="Welririx.CDR.TradeLicense.TradeInspectionApplicationDetails" %>
<w:Grid id="gridDetails" runat="server" Bind="Inspection.TradeLicense.Details" CanAdd="true" AddMethod="OnAddDetail">
  <w:GridColumn id="gcKey" runat="server" Header="Detail" Bind="LicenseDetail.LicenseDetailType.Description" />
  <w:GridColumn id="gridColumn1" runat="server" Header="Value" Bind="LicenseDetail.DetailValue" />
</w:Grid>
<w:Button id="btEditDetail" runat="server" Text="Edit Details" Method="OnEditDetail" />
<w:Button id="btDeleteDetail" runat="server" Text="Delete" Method="InfoDeleteRows" />
