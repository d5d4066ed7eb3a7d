<%@ Page Language="C#" Inherits="Welririx.CDR.TradeLicense.TradeInspectionRecordResult" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Record Result</title></head>
<body>
  <p><a href="Default.aspx">Home</a></p>
  <form id="form1" runat="server">
    <w:NavigationBar id="nbTradeInspectionRecordResult" runat="server">
      <w:Button id="button1" runat="server" Text="Previous" Method="InfoPrevious" />
      <w:Button id="button2" runat="server" Text="Next" Method="InfoNext" />
      <w:Button id="btnAssignInspection" runat="server" Text="Save" Method="OnRecordResultSave" />
      <w:Button id="btnSaveClose" runat="server" Text="Save &amp; Close" Method="OnClickRecordCodeViolationSaveAndClose" />
    </w:NavigationBar>
    <w:GroupBox id="GroupBox1" runat="server" Text="Inspection">
      <w:EditBox id="ebInspectionNo" runat="server" Label="Inspection #" Bind="Inspection.InspectionKey" Enabled="false" />
      <w:EditBox id="ebLicenseNumber" runat="server" Label="License #" Bind="Inspection.TradeLicense.LicenseNumber" Enabled="false" />
      <w:EditBox id="ebReviewNo" runat="server" Label="Business" Bind="Inspection.TradeLicense.BusinessName" Enabled="false" />
      <w:EditBox id="ebInspectionType" runat="server" Label="Inspection Type" Bind="Inspection.InspectionType.Code" Enabled="false" />
      <w:EditBox id="ebInspTypeNo" runat="server" Label="Type Description" Bind="Inspection.InspectionType.Description" Enabled="false" />
      <w:EditBox id="ebLocation" runat="server" Label="Location" Bind="Inspection.Location" Enabled="false" />
      <w:Label id="lblMobileInfo" runat="server" />
    </w:GroupBox>
    <w:TabPane id="tpResultInfo" runat="server">
      <w:TabPage id="tpgResults" runat="server" Text="Results" Moniker="Welririx.CDR.TradeLicense.TradeInspectionRecordResultApplet" Method="Rule_swpResults" />
      <w:TabPage id="tpgProblems" runat="server" Text="Comments" Moniker="Welririx.CDR.TradeLicense.TradeInspectionRecordResultApplet" Method="Rule_swpComments" />
      <w:TabPage id="tpgCodeViolations" runat="server" Text="Code Violations" Moniker="Welririx.CDR.TradeLicense.TradeInspectionRecordResultApplet" Method="Rule_swpCodeViolations" />
      <w:TabPage id="tpgLog" runat="server" Text="Log" Moniker="Welririx.CDR.TradeLicense.TradeInspectionRecordResultApplet" Method="Rule_swpLog" />
      <w:TabPage id="tpgConditions" runat="server" Text="Conditions" Moniker="Welririx.CDR.TradeLicense.TradeInspectionRecordResultApplet" Method="Rule_swpConditions" />
      <w:TabPage id="tpgAttachments" runat="server" Text="Attachments" Moniker="Welririx.CDR.TradeLicense.TradeInspectionRecordResultApplet" Method="Rule_swpAttachments" />
      <w:TabPage id="tpgApplViewer8" runat="server" Text="License Details" Moniker="Welririx.CDR.TradeLicense.TradeInspectionRecordResultApplet" Method="Rule_swpDetails" />
      <w:TabPage id="tpgApplViewer9" runat="server" Text="Inspection Details" Moniker="Welririx.CDR.TradeLicense.TradeInspectionRecordResultApplet" Method="Rule_swpInspectionDetails" />
    </w:TabPane>
  </form>
</body>
</html>
