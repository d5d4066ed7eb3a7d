<%@ Page Language="C#" Inherits="Welririx.CDR.TradeLicense.CreateTradeInspection" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Create Trade License Inspection</title></head>
<body>
  <p><a href="Default.aspx">Home</a></p>
  <form id="form1" runat="server">
    <w:Header id="hdrCreateTradeInspection" runat="server" Text="Create Trade License Inspection" />
    <w:GroupBox id="gbInspectionInfo" runat="server" Text="Inspection">
      <w:EditBox id="ebLicenseNumber" runat="server" Label="License #" Bind="Inspection.TradeLicense.LicenseNumber" Popup="TradeLicensesPopup" Required="true" />
      <w:NavigationBar id="nbCreateTradeInspType" runat="server">
        <w:EditBox id="ebInspectionType" runat="server" Label="Inspection Type" Bind="Inspection.InspectionType.Code" Popup="TradeInspectionTypePopup" Required="true" />
        <w:EditBox id="ebInspectionDescription" runat="server" Label="Description" Bind="Inspection.InspectionType.Description" />
      </w:NavigationBar>
      <w:EditBox id="ebLocation" runat="server" Label="Location" Bind="Inspection.Location" />
      <w:EditBox id="ebAssignedTo" runat="server" Label="Assigned To" Bind="Inspection.AssignedTo.EmployeeID" />
      <w:EditBox id="ebCallDateTime" runat="server" Label="Call Date/Time" Bind="Inspection.CallDateTime" />
      <w:EditBox id="ebScheduledDateTime" runat="server" Label="Scheduled Date/Time" Bind="Inspection.ScheduledDateTime" />
      <w:EditBox id="ebTimePreference" runat="server" Label="Time Preference" Bind="Inspection.TimePreference" />
    </w:GroupBox>
    <w:GroupBox id="Groupbox2" runat="server" Text="Result">
      <w:EditBox id="ebInspectionResult" runat="server" Label="Result" Bind="Inspection.InspectionResult.Code" Popup="OnResultCodePopup" />
      <w:EditBox id="ebInspHrs" runat="server" Label="Hours" Bind="Inspection.InspectionHours" />
      <w:EditBox id="ebSameTripInspNo" runat="server" Label="Same Trip Inspection #" Bind="Inspection.SameTripInspection" Popup="OnTradeInspectionPopup" />
      <w:HTMLComments id="hcComments" runat="server" Label="Comments" Bind="Inspection.Comments" />
    </w:GroupBox>
    <w:AttachmentsCtl id="AttachmentsCtl1" runat="server" />
    <w:NavigationBar id="nbCreateTradeInspection" runat="server">
      <w:Button id="btnSave" runat="server" Text="Save" Method="SaveTradeInspection" />
      <w:Button id="btnCancel" runat="server" Text="Cancel" Method="OnCancelClick" CausesValidation="false" />
    </w:NavigationBar>
  </form>
</body>
</html>
