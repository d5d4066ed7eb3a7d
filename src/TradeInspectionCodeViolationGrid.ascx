<%@ Control Language="C#" Inherits="Welririx.CDR.TradeLicense.TradeInspectionCodeViolationGrid" %>
<w:Grid id="gInspCodeViols" runat="server" Bind="InspectionCodeViolationCollection" MultiSelect="true">
  <w:GridColumn id="gcKey" runat="server" Header="Violation #" Bind="InspectionCodeViolationKey" />
  <w:GridColumn id="gcInspection" runat="server" Header="Inspection #" Bind="InspectionKey" />
  <w:GridColumn id="gcCode" runat="server" Header="Code" Bind="CodeViolation.Code" />
  <w:GridColumn id="gcStatus" runat="server" Header="Status" Bind="ViolationStatus.Code" />
  <w:GridColumn id="gcLocation" runat="server" Header="Location" Bind="Location" />
  <w:GridColumn id="gcComments" runat="server" Header="Comments" Bind="Comments" />
</w:Grid>
<w:Label id="lblUpdateStatus" runat="server" Text="Update Status" Method="OnClickUpdateStatus" />
<w:Grid id="gNewCodeViols" runat="server" Bind="Inspection.InspectionCodeViolations" CanAdd="true" AddMethod="OnCodeViolationAdd" CanEdit="true" EditMethod="OnCodeViolationChange">
  <w:GridColumn id="gcNewCode" runat="server" Header="New Violation" Bind="CodeViolation.Code" />
  <w:GridColumn id="gcNewLocation" runat="server" Header="Location" Bind="Location" />
  <w:GridColumn id="gcNewComments" runat="server" Header="Comments" Bind="Comments" />
</w:Grid>
