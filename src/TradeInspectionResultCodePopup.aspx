<%@ Page Language="C#" Inherits="Welririx.CDR.TradeLicense.TradeInspectionResultCodePopup" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Result Code Popup</title></head>
<body>
  <form id="form1" runat="server">
    <w:EditBox id="ebResultCode" runat="server" Label="Result Code" Bind="InspectionResult.Code" />
    <w:EditBox id="ebCodeDesc" runat="server" Label="Description" Bind="InspectionResult.Description" />
    <w:CheckBox id="ckEffectiveOnly" runat="server" Label="Effective Only" Checked="true" />
    <w:NavigationBar id="NBTradeInspectionResultCodePopup" runat="server">
      <w:Button id="btnSearch" runat="server" Text="Search" Method="OnInspectionResultSearch" />
      <w:Button id="btnClear" runat="server" Text="Clear" Method="OnClearSearchCriteria" />
      <w:Button id="btnSelect" runat="server" Text="Select" Method="OnInspectionResultSelect" />
      <w:Button id="btnClose" runat="server" Text="Close" Method="OnInspectionResultClose" />
    </w:NavigationBar>
    <w:Grid id="gInspResult" runat="server" Bind="InspectionResults" CanDelete="true" DeleteMethod="DeleteSelectedRows">
      <w:GridColumn id="gcCode" runat="server" Header="Code" Bind="Code" />
      <w:GridColumn id="gcDescription" runat="server" Header="Description" Bind="Description" />
    </w:Grid>
  </form>
</body>
</html>
