<%@ Page Language="C#" Inherits="Welririx.CDR.TradeLicense.TradeInspRecordCodeViolations" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Code Violation</title></head>
<body>
  <form id="Form1" runat="server">
    <w:GroupArea id="gbCodeViolationSearch" runat="server" Text="Find the violated code">
      <w:EditBox id="ebCodeViol" runat="server" Label="Code" Bind="CodeViolation.Code" />
      <w:EditBox id="ebCVGroup" runat="server" Label="Type" Bind="CodeViolation.ViolationType.Code" />
      <w:EditBox id="ebDescription" runat="server" Label="Description" Bind="CodeViolation.Description" />
      <w:CheckBox id="ckEffectiveOnly" runat="server" Label="In effect only" Checked="true" />
      <w:Button id="btnSearch" runat="server" Text="Search" Method="PerformSearch" />
    </w:GroupArea>
    <w:GroupArea id="gbCodeViolationSearchGrid" runat="server">
      <w:Grid id="gdSearch" runat="server">
        <w:GridColumn id="gcCodeViol" runat="server" Header="Code" Bind="CodeViolation.Code" />
        <w:GridColumn id="gcCVGrp" runat="server" Header="Type" Bind="CodeViolation.ViolationType.Code" />
        <w:GridColumn id="gcDescription" runat="server" Header="Description" Bind="CodeViolation.Description" />
        <w:GridColumn id="gcCodeViolText" runat="server" Header="Text" Bind="CodeViolation.CodeText" />
        <w:GridColumn id="gcEffDate" runat="server" Header="Effective" Bind="CodeViolation.EffectiveDate" />
        <w:GridColumn id="gcExpDate" runat="server" Header="Expires" Bind="CodeViolation.ExpireDate" />
      </w:Grid>
    </w:GroupArea>
    <w:GroupArea id="gbViolatedCode" runat="server" Text="Violation">
      <w:EditBox id="ebViolatedDateTime" runat="server" Label="Violation Date/Time" Bind="InspectionCodeViolation.ViolationDateTime" Required="true" />
      <w:EditBox id="ebViolatedStatus" runat="server" Label="Status" Bind="InspectionCodeViolation.ViolationStatus.Code" />
      <w:EditBox id="ebViolatedStatusDateTime" runat="server" Label="Status Date/Time" Bind="InspectionCodeViolation.StatusDateTime" />
      <w:EditBox id="ebViolatedLocation" runat="server" Label="Location" Bind="InspectionCodeViolation.Location" />
    </w:GroupArea>
    <w:GroupBox id="gbHtmlComments" runat="server" Text="Comments">
      <w:HTMLComments id="htmlCodeViolationComments" runat="server" Bind="InspectionCodeViolation.Comments" />
    </w:GroupBox>
    <w:NavigationBar id="NavigationBar1" runat="server">
      <w:Button id="btnSave" runat="server" Text="Save" Method="OnCodeViolationSave" />
      <w:Button id="btnCancel" runat="server" Text="Cancel" Method="OnCodeViolationCancel" CausesValidation="false" />
    </w:NavigationBar>
  </form>
</body>
</html>
