<%@ Page Language="C#" Inherits="Welririx.CDR.TradeLicense.TradeInspectionDetailsPopupGrid" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Inspection Detail Types</title></head>
<body>
  <form id="form1" runat="server">
    <w:Grid id="InspectionDetailTypeGrid" runat="server">
      <w:GridColumn id="gridColumn1" runat="server" Header="Detail Type" Bind="InspectionDetailType.Description" />
      <w:GridColumn id="gridColumn2" runat="server" Header="Add-on Condition" Bind="InspectionDetailType.AddOnConditionFormula.HandlerDisplayName" />
      <w:GridColumn id="gridColumn3" runat="server" Header="Order" Bind="InspectionDetailType.DisplayOrder" />
      <w:GridColumn id="gridColumn4" runat="server" Header="Page" Bind="InspectionDetailType.PagePath" HideAlways="true" />
      <w:GridColumn id="gridColumn5" runat="server" Header="Class" Bind="InspectionDetailType.ClassName" HideAlways="true" />
      <w:GridColumn id="gridColumn6" runat="server" Header="Access" Bind="InspectionDetailType.AccessItem" HideAlways="true" />
    </w:Grid>
    <w:NavigationBar id="PageNavBar" runat="server">
      <w:Button id="button1" runat="server" Text="Choose Row" Method="OnRowSelected" />
      <w:Button id="NavBarSelectButton" runat="server" Text="Select" Method="OnGridSelected" />
      <w:Button id="button2" runat="server" Text="Cancel" Method="CloseView" CausesValidation="false" />
    </w:NavigationBar>
  </form>
</body>
</html>
