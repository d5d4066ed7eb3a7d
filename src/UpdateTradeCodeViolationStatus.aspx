<%@ Page Language="C#" Inherits="Welririx.CDR.TradeLicense.UpdateTradeCodeViolationStatus" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>Update Code Violation Status</title></head>
<body>
  <form id="Form1" runat="server">
    <w:GroupArea id="gbViolatedCode" runat="server" Text="Status of the selected violations">
      <w:EditBox id="ebStatus" runat="server" Label="Status" Bind="InspectionCodeViolation.ViolationStatus.Code" />
      <w:EditBox id="ebViolatedStatusDateTime" runat="server" Label="Status Date/Time" Bind="InspectionCodeViolation.StatusDateTime" />
    </w:GroupArea>
    <w:GroupBox id="GroupBox2" runat="server" Text="Comments">
      <w:HTMLComments id="ebCVComments" runat="server" Bind="InspectionCodeViolation.Comments" />
    </w:GroupBox>
    <w:NavigationBar id="NavigationBar1" runat="server">
      <w:Button id="btnSave" runat="server" Text="Save" Method="OnClickSaveUpdateStatus" />
      <w:Button id="btnCancel" runat="server" Text="Cancel" Method="CloseView" CausesValidation="false" />
    </w:NavigationBar>
  </form>
</body>
</html>
