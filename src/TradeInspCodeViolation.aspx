<%@ Page Language="C#" Inherits="Welririx.CDR.TradeLicense.TradeInspCodeViolation" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Code Violation</title></head>
<body>
  <form id="Form1" runat="server">
    <w:GroupBox id="GroupBox5" runat="server" Text="Code Violation">
      <w:EditBox id="ebCodeViolation" runat="server" Label="Code" Bind="InspectionCodeViolation.CodeViolation.Code" Popup="OnCodeViolationPopup" />
      <w:EditBox id="Editbox1" runat="server" Label="Description" Bind="InspectionCodeViolation.CodeViolation.Description" />
      <w:EditBox id="ebCodeViolDateTime" runat="server" Label="Violation Date/Time" Bind="InspectionCodeViolation.ViolationDateTime" />
      <w:EditBox id="ebCodeViolStatus" runat="server" Label="Status" Bind="InspectionCodeViolation.ViolationStatus.Code" />
      <w:EditBox id="ebCodeViolStatusDateTime" runat="server" Label="Status Date/Time" Bind="InspectionCodeViolation.StatusDateTime" />
      <w:EditBox id="ebLocation" runat="server" Label="Location" Bind="InspectionCodeViolation.Location" />
      <w:HTMLComments id="HTMLComments2" runat="server" Label="Comments" Bind="InspectionCodeViolation.Comments" />
    </w:GroupBox>
    <w:NavigationBar id="NBTradeConditions" runat="server">
      <w:Button id="btnSave" runat="server" Text="Save" Method="OnCodeSave" />
      <w:Button id="btnClose" runat="server" Text="Close" Method="OnCloseCondition" CausesValidation="false" />
    </w:NavigationBar>
  </form>
</body>
</html>
