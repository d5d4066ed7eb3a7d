<%@ Page Language="C#" Inherits="Welririx.CDR.TradeLicense.TradeInspectionDetailLog" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Inspection Detail Log</title></head>
<body>
  <form id="form1" runat="server">
    <w:GroupBox id="GroupBox1" runat="server" Text="Inspection Detail">
      <w:EditBox id="ebDescription" runat="server" Label="Detail" Bind="Detail.InspectionDetailType.Description" Enabled="false" />
    </w:GroupBox>
    <w:Grid id="gDetailsLog" runat="server" Bind="DetailLog">
      <w:GridColumn id="gridColumn1" runat="server" Header="Date/Time" Bind="InspectionDetailLog.LogDateTime" />
      <w:GridColumn id="gridColumn2" runat="server" Header="Changed By" Bind="InspectionDetailLog.ChangedBy" />
      <w:GridColumn id="gridColumn3" runat="server" Header="Change" Bind="InspectionDetailLog.Description" />
    </w:Grid>
    <w:NavigationBar id="nbDetail" runat="server">
      <w:Button id="button1" runat="server" Text="Close" Method="CloseView" CausesValidation="false" />
    </w:NavigationBar>
  </form>
</body>
</html>
