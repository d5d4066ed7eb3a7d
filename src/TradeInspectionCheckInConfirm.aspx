<%@ Page Language="C#" Inherits="Welririx.CDR.TradeLicense.TradeInspectionCheckInConfirm" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Check-In Inspection</title></head>
<body>
  <form id="form1" runat="server">
    <w:GroupBox id="GroupBox1" runat="server" Text="Check-In Inspection">
      <w:TextButton id="tbTradeCheckInConfirm" runat="server" />
    </w:GroupBox>
    <w:NavigationBar id="NavigationBar1" runat="server">
      <w:Button id="btnOk" runat="server" Text="OK" Method="OnCheckInConfirmOK" />
      <w:Button id="btnCancel" runat="server" Text="Cancel" Method="OnCheckInConfirmCancel" CausesValidation="false" />
    </w:NavigationBar>
  </form>
</body>
</html>
