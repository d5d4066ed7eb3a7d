<%@ Control Language="C#" Inherits="Welririx.CDR.TradeLicense.TradeInspViewerInspectionTab" %>
<w:EditBox id="ebInspCallDate" runat="server" Label="Call Date/Time" Bind="Inspection.CallDateTime" />
<w:EditBox id="ebInspSched" runat="server" Label="Scheduled Date/Time" Bind="Inspection.ScheduledDateTime" />
<w:EditBox id="ebInspSchedBy" runat="server" Label="Scheduled By" Bind="Inspection.ScheduledBy.EmployeeID" />
<w:EditBox id="ebInspAssignedTo" runat="server" Label="Assigned To" Bind="Inspection.AssignedTo.EmployeeID" />
<w:EditBox id="ebInspTimePref" runat="server" Label="Time Preference" Bind="Inspection.TimePreference" />
<w:EditBox id="ebInspLocation" runat="server" Label="Location" Bind="Inspection.Location" />
<w:GroupBox id="gbComments" runat="server" Text="Comments">
  <w:HTMLComments id="htmlcComments" runat="server" Bind="Inspection.Comments" />
</w:GroupBox>
