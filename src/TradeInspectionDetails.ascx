<%@ Control Language="C#" Inherits="Welririx.CDR.TradeLicense.TradeInspectionDetailsViewer" %>
<w:Grid id="gridInspectionDetails" runat="server" Bind="Inspection.InspectionDetails" CanAdd="true" AddMethod="OnAddInspectionDetail">
  <w:GridColumn id="gcKey" runat="server" Header="Detail" Bind="InspectionDetail.InspectionDetailType.Description" Zoom="Welririx.CDR.TradeLicense.TradeInspectionDetailLogApplet" />
  <w:GridColumn id="gridColumn1" runat="server" Header="Value" Bind="InspectionDetail.DetailValue" />
</w:Grid>
<w:Button id="btDeleteInspDetail" runat="server" Text="Delete" Method="InfoDeleteRows" />
