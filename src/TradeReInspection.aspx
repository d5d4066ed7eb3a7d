<%@ Page Language="C#" Inherits="Welririx.CDR.TradeLicense.TradeReInspection" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Schedule Re-Inspection</title></head>
<body>
  <form id="form1" runat="server">
    <w:GroupBox id="Groupbox5" runat="server" Text="Schedule Re-Inspection">
      <w:TextTemplate id="ttNextSchedInfo" runat="server" Text="The result asks for a follow-up inspection of the same type." />
      <w:EditBox id="EBScheduledDateTime" runat="server" Label="Scheduled Date/Time" Bind="ReInspection.ScheduledDateTime" />
      <w:EditBox id="EBAssignedTo" runat="server" Label="Assigned To" Bind="ReInspection.AssignedTo.EmployeeID" />
      <w:EditBox id="EBTimePreference" runat="server" Label="Time Preference" Bind="ReInspection.TimePreference" />
      <w:HTMLComments id="hcComments" runat="server" Label="Comments" Bind="ReInspection.Comments" />
    </w:GroupBox>
    <w:NavigationBar id="NBTradeReInspection" runat="server">
      <w:Button id="btnOk" runat="server" Text="OK" Method="OnReInspectionOkay" />
      <w:Button id="btnCancel" runat="server" Text="Cancel" Method="OnCancelClick" CausesValidation="false" />
    </w:NavigationBar>
  </form>
</body>
</html>
