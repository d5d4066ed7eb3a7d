<%@ Page Language="C#" Inherits="Welririx.CDR.TradeLicense.TradeComplianceInfo" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Compliance Information</title></head>
<body>
  <form id="form1" runat="server">
    <w:TextTemplate id="ttComplianceInfo" runat="server" Text="The result complies: give the status of the open code violations." />
    <w:EditBox id="EBViolationStatus" runat="server" Label="Violation Status" Bind="InspectionCodeViolation.ViolationStatus.Code" Required="true" />
    <w:EditBox id="EBStatusDateTime" runat="server" Label="Status Date/Time" Bind="InspectionCodeViolation.StatusDateTime" />
    <w:NavigationBar id="NBTradeComplianceInfo" runat="server">
      <w:Button id="btnOk" runat="server" Text="OK" Method="OnComplyOkay" />
      <w:Button id="btnCancel" runat="server" Text="Cancel" Method="OnCancelClick" CausesValidation="false" />
    </w:NavigationBar>
  </form>
</body>
</html>
