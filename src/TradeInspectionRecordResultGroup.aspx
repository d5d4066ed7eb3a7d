<%@ Page Language="C#" Inherits="Welririx.CDR.TradeLicense.TradeInspectionRecordResultGroup" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Record Results for a Group</title></head>
<body>
  <form id="form1" runat="server">
    <w:GroupBox id="gbMain" runat="server" Text="Result for every selected inspection">
      <w:EditBox id="ebInspResult" runat="server" Label="Result" Bind="Inspection.InspectionResult.Code" Popup="OnResultCodePopup" />
      <w:EditBox id="ebInspResultDate" runat="server" Label="Result Date" Bind="Inspection.ResultDateTime" />
      <w:EditBox id="ebInspBy" runat="server" Label="Inspected By" Bind="Inspection.InspectedBy.EmployeeID" />
      <w:EditBox id="ebInspStartedDate" runat="server" Label="Started" Bind="Inspection.StartDateTime" />
      <w:EditBox id="ebInspComplDate" runat="server" Label="Completed" Bind="Inspection.CompletedDateTime" />
      <w:EditBox id="ebInspHrs" runat="server" Label="Hours" Bind="Inspection.InspectionHours" />
      <w:EditBox id="ebInspOdometerStart" runat="server" Label="Odometer Start" Bind="Inspection.OdometerStart" />
      <w:EditBox id="ebInspOdometerStop" runat="server" Label="Odometer Stop" Bind="Inspection.OdometerStop" />
      <w:EditBox id="ebSameTripInspNo" runat="server" Label="Same Trip Inspection #" Bind="Inspection.SameTripInspection" Popup="OnTradeInspectionPopup" />
    </w:GroupBox>
    <w:UserControlContainer id="uccSwap" runat="server" />
    <w:NavigationBar id="nbInspectionResults" runat="server">
      <w:Button id="nbSave" runat="server" Text="Save" Method="OnInspectionSave" />
      <w:Button id="nbClose" runat="server" Text="Close" Method="OnCancelClick" CausesValidation="false" />
    </w:NavigationBar>
  </form>
</body>
</html>
