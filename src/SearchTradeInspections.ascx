<%@ Control Language="C#" Inherits="Welririx.CDR.TradeLicense.SearchTradeInspections" %>
<w:SearchGridLayout id="RG" runat="server">
  <w:GroupBox id="gbSearchCriteria" runat="server" Text="Search Trade License Inspections">
    <w:EditBox id="ebApNumber" runat="server" Label="License #" Bind="Inspection.TradeLicense.LicenseNumber" Popup="TradeLicensesPopup" />
    <w:EditBox id="ebApplType" runat="server" Label="License Type" Bind="Inspection.TradeLicense.LicenseType.LicenseType" />
    <w:EditBox id="ebApplName" runat="server" Label="Business Name" Bind="Inspection.TradeLicense.BusinessName" />
    <w:EditBox id="ebGroupName" runat="server" Label="Group Name" Bind="Inspection.TradeLicense.GroupName" Popup="OnGroupNamePopup" />
    <w:Label id="lblAddress" runat="server" Text="Inspection Details" />
    <w:EditBox id="ebInspType" runat="server" Label="Inspection Type" Bind="Inspection.InspectionType.Code" Popup="ShowInspectionAppTypePopup" />
    <w:EditBox id="ebPriority" runat="server" Label="Priority" Bind="Inspection.Priority" />
    <w:EditBox id="ebResult" runat="server" Label="Result" Bind="Inspection.InspectionResult.Code" />
    <w:CheckBox id="cbNoResultRecorded" runat="server" Label="No Result Recorded" />
    <w:EditBox id="ebInspBy" runat="server" Label="Inspected By" Bind="Inspection.InspectedBy.EmployeeID" />
    <w:EditBox id="ebAssignedTo" runat="server" Label="Assigned To" Bind="Inspection.AssignedTo.EmployeeID" />
    <w:SearchRange id="srInspNo" runat="server" Label="Inspection #" Bind="Inspection.InspectionKey" Format="int" />
    <w:SearchRange id="srCallDate" runat="server" Label="Call Date" Bind="Inspection.CallDateTime" Format="date" />
    <w:SearchRange id="srScheduledDate" runat="server" Label="Scheduled Date" Bind="Inspection.ScheduledDateTime" Format="date" />
    <w:SearchRange id="srStartedDate" runat="server" Label="Started Date" Bind="Inspection.StartDateTime" Format="date" />
    <w:SearchRange id="srCompletedDate" runat="server" Label="Completed Date" Bind="Inspection.CompletedDateTime" Format="date" />
    <w:SearchRange id="srMobileDate" runat="server" Label="Mobile Date" Bind="Inspection.MobileDateTime" Format="date" />
    <w:EditBox id="ebMobileEmployee" runat="server" Label="Mobile Employee" Bind="Inspection.MobileEmployee" />
    <w:UserControlContainer id="UserControlContainer2" runat="server" />
  </w:GroupBox>
  <w:NavigationBar id="nbSearchTradeInsp" runat="server">
    <w:Button id="button1" runat="server" Text="Search" Method="PerformSearch" />
    <w:MenuCommand id="mcDeleteInspection" runat="server" Text="Delete Inspection" Method="OnDeleteInspection" />
    <w:MenuCommand id="mcCheckInInspection" runat="server" Text="Check-In Inspection" Method="CheckInInspections" />
  </w:NavigationBar>
  <w:Grid id="gTradeInspections" runat="server">
    <w:GridColumn id="gcInspApplKey" runat="server" Header="Inspection #" Bind="Inspection.InspectionKey" Zoom="Welririx.CDR.TradeLicense.TradeInspectionViewerApplet" />
    <w:GridColumn id="gridColumn1" runat="server" Header="License #" Bind="Inspection.TradeLicense.LicenseNumber" />
    <w:GridColumn id="gridColumn6" runat="server" Header="Business" Bind="Inspection.TradeLicense.BusinessName" />
    <w:GridColumn id="gcAddress" runat="server" Header="Address" Bind="Inspection.TradeLicense.Address" />
    <w:GridColumn id="gridColumn2" runat="server" Header="Inspection Type" Bind="Inspection.InspectionType.Code" />
    <w:GridColumn id="gridColumn3" runat="server" Header="Scheduled" Bind="Inspection.ScheduledDateTime" />
    <w:GridColumn id="gridColumn4" runat="server" Header="Assigned To" Bind="Inspection.AssignedTo.EmployeeID" />
    <w:GridColumn id="gridColumn5" runat="server" Header="Result" Bind="Inspection.InspectionResult.Code" />
    <w:GridColumn id="gridColumn10" runat="server" Header="Completed" Bind="Inspection.CompletedDateTime" />
    <w:GridColumn id="gcReviewNo" runat="server" Header="Same Trip #" Bind="Inspection.SameTripInspection" />
  </w:Grid>
</w:SearchGridLayout>
