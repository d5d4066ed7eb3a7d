<%@ Page Language="C#" Inherits="Welririx.CDR.TradeLicense.TradeInspectionSchedule" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Schedule Trade License Inspections</title></head>
<body>
  <form id="form1" runat="server">
    <w:GroupBox id="Groupbox1" runat="server" Text="Apply to every chosen inspection the ticked fields">
      <w:CheckBox id="cbCallDate" runat="server" /><w:EditBox id="ebCallDateTime" runat="server" Label="Call Date/Time" Bind="Inspection.CallDateTime" />
      <w:CheckBox id="cbScheduleDate" runat="server" /><w:EditBox id="ebScheduledDateTime" runat="server" Label="Scheduled Date/Time" Bind="Inspection.ScheduledDateTime" />
      <w:CheckBox id="cbTimePref" runat="server" /><w:EditBox id="ebTimePreference" runat="server" Label="Time Preference" Bind="Inspection.TimePreference" />
    </w:GroupBox>
    <w:GroupBox id="Groupbox2" runat="server">
      <w:CheckBox id="cbAssignedTo" runat="server" /><w:EditBox id="ebAssignedTo" runat="server" Label="Assigned To" Bind="Inspection.AssignedTo.EmployeeID" />
    </w:GroupBox>
    <w:GroupBox id="Groupbox5" runat="server">
      <w:CheckBox id="cbComments" runat="server" /><w:HTMLComments id="hcComments" runat="server" Label="Comments" Bind="Inspection.Comments" />
    </w:GroupBox>
    <w:NavigationBar id="nbTradeInspSchedule" runat="server">
      <w:Button id="btnApply" runat="server" Text="Apply" Method="OnApply" />
      <w:Button id="btnCancel" runat="server" Text="Cancel" Method="OnCancel" CausesValidation="false" />
    </w:NavigationBar>
  </form>
</body>
</html>
