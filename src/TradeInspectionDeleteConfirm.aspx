<%@ Page Language="C#" Inherits="Welririx.CDR.TradeLicense.TradeInspectionDeleteConfirm" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Delete Inspection</title></head>
<body>
  <form id="form1" runat="server">
    <w:GroupBox id="GroupBox1" runat="server" Text="Delete Inspection">
      <w:TextButton id="tbTradeDeleteConfirm" runat="server" />
    </w:GroupBox>
    <w:NavigationBar id="NavigationBar1" runat="server">
      <w:Button id="btnOk" runat="server" Text="OK" Method="OnDeleteConfirmOK" />
      <w:Button id="btnCancel" runat="server" Text="Cancel" Method="OnDeleteConfirmCancel" CausesValidation="false" />
    </w:NavigationBar>
  </form>
</body>
</html>
