<%@ Control Language="C#" Inherits="Welririx.CDR.TradeLicense.TradeInspectionRecordResultSearch" %>
<w:SearchGridLayout id="RG" runat="server">
  <w:GroupBox id="gbSearchCriteria" runat="server" Text="Inspections Awaiting Results">
    <w:EditBox id="ebLicenseNumber" runat="server" Label="License #" Bind="Inspection.TradeLicense.LicenseNumber" Popup="TradeLicensesPopup" />
    <w:EditBox id="ebGroupName" runat="server" Label="Group Name" Bind="Inspection.TradeLicense.GroupName" Popup="OnGroupNamePopup" />
    <w:EditBox id="ebInspector" runat="server" Label="Inspected By" Bind="Inspection.InspectedBy.EmployeeID" />
  </w:GroupBox>
  <w:NavigationBar id="NavigationBar1" runat="server">
    <w:Button id="button1" runat="server" Text="Search" Method="PerformSearch" />
    <w:Button id="button2" runat="server" Text="Record Results" Method="OnRecordResult" />
  </w:NavigationBar>
  <w:Grid id="gTradeInspections" runat="server" MultiSelect="true">
    <w:GridColumn id="gcInspKey" runat="server" Header="Inspection #" Bind="Inspection.InspectionKey" />
    <w:GridColumn id="gcLicenseNumber" runat="server" Header="License #" Bind="Inspection.TradeLicense.LicenseNumber" />
    <w:GridColumn id="gcBusinessName" runat="server" Header="Business" Bind="Inspection.TradeLicense.BusinessName" />
    <w:GridColumn id="gcInspTypeNo" runat="server" Header="Inspection Type" Bind="Inspection.InspectionType.Code" />
    <w:GridColumn id="gcReviewDueDate" runat="server" Header="Scheduled" Bind="Inspection.ScheduledDateTime" />
    <w:GridColumn id="gcAssignedTo" runat="server" Header="Assigned To" Bind="Inspection.AssignedTo.EmployeeID" />
  </w:Grid>
</w:SearchGridLayout>
