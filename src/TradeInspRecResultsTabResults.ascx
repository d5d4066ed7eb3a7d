<%@ Control Language="C#" Inherits="Welririx.CDR.TradeLicense.TradeInspRecResultsTabResults" %>
<w:EditBox id="ebInspectionResult" runat="server" Label="Result" Bind="Inspection.InspectionResult.Code" Popup="OnResultCodePopup" />
<w:EditBox id="ebReviewResultDate" runat="server" Label="Result Date" Bind="Inspection.ResultDateTime" />
<w:EditBox id="ebInspBy" runat="server" Label="Inspected By" Bind="Inspection.InspectedBy.EmployeeID" />
<w:EditBox id="ebReviewStartedDate" runat="server" Label="Started" Bind="Inspection.StartDateTime" />
<w:EditBox id="ebReviewComplDate" runat="server" Label="Completed" Bind="Inspection.CompletedDateTime" />
<w:EditBox id="ebInspHrs" runat="server" Label="Hours" Bind="Inspection.InspectionHours" />
<w:EditBox id="ebOdometerStart" runat="server" Label="Odometer Start" Bind="Inspection.OdometerStart" />
<w:EditBox id="ebOdometerStop" runat="server" Label="Odometer Stop" Bind="Inspection.OdometerStop" />
<w:EditBox id="ebSameTripInspNo" runat="server" Label="Same Trip Inspection #" Bind="Inspection.SameTripInspection" Popup="OnTradeInspectionPopup" />
