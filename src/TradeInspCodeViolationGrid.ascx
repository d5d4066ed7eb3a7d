<%@ Control Language="C#" Inherits="Welririx.CDR.TradeLicense.TradeInspCodeViolationGrid" %>
<w:Grid id="gInspCodeViols" runat="server" Bind="Inspection.InspectionCodeViolations" AddMethod="OnCodeViolationAdd" EditMethod="OnCodeViolationChange">
  <w:GridColumn runat="server" Header="#" Bind="InspectionCodeViolationKey" />
  <w:GridColumn runat="server" Header="Code" Bind="CodeViolation.Code" />
  <w:GridColumn runat="server" Header="Description" Bind="CodeViolation.Description" />
  <w:GridColumn runat="server" Header="Violation Date" Bind="ViolationDateTime" />
  <w:GridColumn runat="server" Header="Status" Bind="ViolationStatus.Code" />
  <w:GridColumn runat="server" Header="Status Date" Bind="StatusDateTime" />
  <w:GridColumn runat="server" Header="Location" Bind="Location" />
  <w:GridColumn runat="server" Header="Comments" Bind="Comments" />
</w:Grid>
<w:Label id="lblUpdateStatus" runat="server" Text="Update Status" Method="OnClickUpdateStatus" />
<w:EditBox id="ebCVType" runat="server" Label="Code Violation Type" Popup="TradeCVTypePopup" />
