<%@ Control Language="C#" Inherits="TradeLicenseInspectionApplet.TradeInspectionHistory" %>
<w:Grid id="historyGrid" runat="server" Bind="Inspection.TradeLicense.Inspections">
  <w:GridColumn id="gcKey" runat="server" Header="Inspection #" Bind="Inspection.InspectionKey" />
  <w:GridColumn id="gcType" runat="server" Header="Type" Bind="Inspection.InspectionType.Code" />
  <w:GridColumn id="gcPartial" runat="server" Header="Partial" Bind="Inspection.IsPartial" />
  <w:GridColumn id="gcResult" runat="server" Header="Result" Bind="Inspection.InspectionResult.Code" />
  <w:GridColumn id="gcResultDate" runat="server" Header="Result Date" Bind="Inspection.ResultDateTime" />
  <w:GridColumn id="gcResultBy" runat="server" Header="Result By" Bind="Inspection.ResultBy.EmployeeID" />
  <w:GridColumn id="gdAssignedTo" runat="server" Header="Assigned To" Bind="Inspection.AssignedTo.EmployeeID" />
  <w:GridColumn id="gcCallDateTime" runat="server" Header="Called" Bind="Inspection.CallDateTime" />
  <w:GridColumn id="gcScheduleDate" runat="server" Header="Scheduled" Bind="Inspection.ScheduledDateTime" />
  <w:GridColumn id="gcScheduledBy" runat="server" Header="Scheduled By" Bind="Inspection.ScheduledBy.EmployeeID" />
  <w:GridColumn id="gcInspectedBy" runat="server" Header="Inspected By" Bind="Inspection.InspectedBy.EmployeeID" />
  <w:GridColumn id="gcCompletedDateTime" runat="server" Header="Completed" Bind="Inspection.CompletedDateTime" />
  <w:GridColumn id="gcLocation" runat="server" Header="Location" Bind="Inspection.Location" />
  <w:GridColumn id="gcComments" runat="server" Header="Comments" Bind="Inspection.Comments" />
</w:Grid>
<w:Label id="recordResultsLink" runat="server">
  <w:Button id="btRecordResult" runat="server" Text="Record Results" Method="OnRecordResult" />
</w:Label>
