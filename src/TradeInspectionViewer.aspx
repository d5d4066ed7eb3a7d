<%@ Page Language="C#" Inherits="Welririx.CDR.TradeLicense.TradeInspectionViewer" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Trade License Inspection</title></head>
<body>
  <p><a href="Default.aspx">Home</a></p>
  <form id="form1" runat="server">
    <w:NavigationBar id="nbTradeInspectionViewer" runat="server" Text="Inspection">
      <w:EditBox id="ebInspNo" runat="server" Label="Inspection #" Bind="Inspection.InspectionKey" Enabled="false" />
      <w:Button id="btPrevious" runat="server" Text="Previous" Method="InfoPrevious" />
      <w:Button id="btNext" runat="server" Text="Next" Method="InfoNext" />
      <w:Button id="btEdit" runat="server" Text="Edit" Method="InfoEdit" />
      <w:Button id="btSave" runat="server" Text="Save" Method="InfoSave" />
      <w:Button id="btCancel" runat="server" Text="Cancel" Method="InfoCancel" CausesValidation="false" />
      <w:Button id="btLicense" runat="server" Text="License" Method="OnLicenseViewer" />
      <w:Button id="btClose" runat="server" Text="Close" Method="CloseView" CausesValidation="false" />
      <w:NavigationBar id="btAction" runat="server">
        <w:MenuCommand id="mcInspRecordResults" runat="server" Text="Record Results" Method="OnInspRecordResults" />
      </w:NavigationBar>
    </w:NavigationBar>
    <w:TabPane id="tpInspApplInfo" runat="server">
      <w:TabPage id="tabPage1" runat="server" Text="Inspection" Moniker="Welririx.CDR.TradeLicense.TradeInspectionViewerApplet" Method="Rule_swpInsp" />
      <w:TabPage id="tabPage2" runat="server" Text="License" Moniker="Welririx.CDR.TradeLicense.TradeInspectionViewerApplet" Method="Rule_swpInfo" />
      <w:TabPage id="tabPage4" runat="server" Text="Results" Moniker="Welririx.CDR.TradeLicense.TradeInspectionViewerApplet" Method="Rule_swpResults" />
      <w:TabPage id="tabPage5" runat="server" Text="Code Violations" Moniker="Welririx.CDR.TradeLicense.TradeInspectionViewerApplet" Method="Rule_swpCodeViol" />
      <w:TabPage id="tabPage7" runat="server" Text="Log" Moniker="Welririx.CDR.TradeLicense.TradeInspectionViewerApplet" Method="Rule_swpLog" />
      <w:TabPage id="tabPage6" runat="server" Text="Attachments" Moniker="Welririx.CDR.TradeLicense.TradeInspectionViewerApplet" Method="Rule_swpAttachments" />
      <w:TabPage id="tpgApplViewer8" runat="server" Text="License Details" Moniker="Welririx.CDR.TradeLicense.TradeInspectionViewerApplet" Method="Rule_swpDetails" />
      <w:TabPage id="tpgApplViewer9" runat="server" Text="Inspection Details" Moniker="Welririx.CDR.TradeLicense.TradeInspectionViewerApplet" Method="Rule_swpInspectionDetails" />
      <w:TabPage id="tabHistory" runat="server" Text="History" Moniker="Welririx.CDR.TradeLicense.TradeInspectionViewerApplet" Method="Rule_swpHistory" />
      <w:TabPage id="tabPageHidden" runat="server" Text="No Access" Moniker="Welririx.CDR.TradeLicense.TradeInspectionViewerApplet" Method="Rule_swpPermission" />
    </w:TabPane>
  </form>
</body>
</html>
