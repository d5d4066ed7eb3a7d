<%@ Page Language="C#" Inherits="Welririx.CDR.TradeLicense.TradeComplianceInfoReInspection" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Reschedule Inspection</title></head>
<body>
  <form id="form1" runat="server">
    <w:EditBox id="EBViolationStatus" runat="server" Label="Violation Status" Bind="InspectionCodeViolation.ViolationStatus.Code" Required="true" />
    <w:EditBox id="EBStatusDateTime" runat="server" Label="Status Date/Time" Bind="InspectionCodeViolation.StatusDateTime" />
    <w:EditBox id="EBScheduledDateTime" runat="server" Label="Scheduled Date/Time" Bind="ReInspection.ScheduledDateTime" />
    <w:EditBox id="EBAssignedTo" runat="server" Label="Assigned To" Bind="ReInspection.AssignedTo.EmployeeID" />
    <w:EditBox id="EBTimePreference" runat="server" Label="Time Preference" Bind="ReInspection.TimePreference" />
    <w:HTMLComments id="hcComments" runat="server" Label="Comments" Bind="ReInspection.Comments" />
    <w:NavigationBar id="NBTradeComplianceInfoReInspection" runat="server">
      <w:Button id="btnOk" runat="server" Text="OK" Method="OnReInspectionOkay" />
      <w:Button id="btnCancel" runat="server" Text="Cancel" Method="OnCancelClick" CausesValidation="false" />
    </w:NavigationBar>
  </form>
</body>
</html>
