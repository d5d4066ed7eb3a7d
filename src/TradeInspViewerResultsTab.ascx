<%@ Control Language="C#" Inherits="Welririx.CDR.TradeLicense.TradeInspViewerResultsTab" %>
<w:EditBox id="ebInspResult" runat="server" Label="Result" Bind="Inspection.InspectionResult.Code" />
<w:EditBox id="ebInspResultDate" runat="server" Label="Result Date/Time" Bind="Inspection.ResultDateTime" />
<w:EditBox id="ebInspResultBy" runat="server" Label="Result By" Bind="Inspection.ResultBy.EmployeeID" />
<w:EditBox id="ebInspBy" runat="server" Label="Inspected By" Bind="Inspection.InspectedBy.EmployeeID" />
<w:EditBox id="ebInspStartedDate" runat="server" Label="Started" Bind="Inspection.StartDateTime" />
<w:EditBox id="ebInspComplDate" runat="server" Label="Completed" Bind="Inspection.CompletedDateTime" />
<w:EditBox id="ebInspHrs" runat="server" Label="Hours" Bind="Inspection.InspectionHours" />
<w:EditBox id="ebInspOdometerStart" runat="server" Label="Odometer Start" Bind="Inspection.OdometerStart" />
<w:EditBox id="ebInspOdometerStop" runat="server" Label="Odometer Stop" Bind="Inspection.OdometerStop" />
<w:EditBox id="ebInspSameTripInsp" runat="server" Label="Same Trip #" Bind="Inspection.SameTripInspection" />
