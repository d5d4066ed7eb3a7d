<%@ Control Language="C#" Inherits="Welririx.CDR.TradeLicense.NoTradeInspCodeViolationGrid" %>
<w:Label id="Label1" runat="server" Text="The selected inspections have no open code violations." />
<w:Grid id="gNewCodeViols" runat="server" Bind="Inspection.InspectionCodeViolations" CanAdd="true" AddMethod="OnCodeViolationAdd" CanEdit="true" EditMethod="OnCodeViolationChange">
  <w:GridColumn id="gcNewCode" runat="server" Header="New Violation" Bind="CodeViolation.Code" />
  <w:GridColumn id="gcNewLocation" runat="server" Header="Location" Bind="Location" />
  <w:GridColumn id="gcNewComments" runat="server" Header="Comments" Bind="Comments" />
</w:Grid>
