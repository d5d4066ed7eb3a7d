<%@ Control Language="C#" Inherits="Welririx.CDR.TradeLicense.TradeInspectionScheduleSearchParcel" %>
<w:SearchGridLayout id="RG" runat="server">
  <w:GroupBox id="gbAPSearchCriteria" runat="server" Text="License">
    <w:EditBox id="ebApNumber" runat="server" Label="License #" Bind="Inspection.TradeLicense.LicenseNumber" Popup="TradeLicensesPopup" />
    <w:EditBox id="ebApplType" runat="server" Label="License Type" Bind="Inspection.TradeLicense.LicenseType.LicenseType" />
    <w:EditBox id="ebParcel" runat="server" Label="Parcel" Bind="Inspection.TradeLicense.Parcel" />
    <w:EditBox id="ebParcelArea" runat="server" Label="Parcel Area" Bind="Inspection.TradeLicense.ParcelArea" />
  </w:GroupBox>
  <w:GroupBox id="gbInspSearchCriteria" runat="server" Text="Inspection">
    <w:EditBox id="ebInspType" runat="server" Label="Inspection Type" Bind="Inspection.InspectionType.Code" />
    <w:EditBox id="ebInspResult" runat="server" Label="Result" Bind="Inspection.InspectionResult.Code" />
    <w:EditBox id="ebPriority" runat="server" Label="Priority" Bind="Inspection.Priority" />
    <w:EditBox id="ebAssignedTo" runat="server" Label="Assigned To" Bind="Inspection.AssignedTo.EmployeeID" />
    <w:EditBox id="ebSupervisor" runat="server" Label="Supervisor" Bind="Inspection.AssignedTo.Supervisor" />
    <w:SearchRange id="srScheduleDate" runat="server" Label="Scheduled Date" Bind="Inspection.ScheduledDateTime" Format="date" />
    <w:CheckBox id="cbUnscheduledOnly" runat="server" Label="Unscheduled Only" />
    <w:CheckBox id="cbUnassignedOnly" runat="server" Label="Unassigned Only" />
  </w:GroupBox>
  <w:NavigationBar id="nbSearchTradeAppl" runat="server">
    <w:Button id="button1" runat="server" Text="Search" Method="PerformSearch" />
    <w:MenuCommand id="mcSchedule" runat="server" Text="Schedule" Method="OnScheduleInspection" />
    <w:MapDrawer id="mdMap" runat="server" Text="Schedule from Map" Grid="gTradeInspections" Moniker="Welririx.CDR.TradeLicense.Inspection" Method="OnScheduleInspectionFromMapDrawer" />
  </w:NavigationBar>
  <w:Grid id="gTradeInspections" runat="server">
    <w:GridColumn id="gcInspKey" runat="server" Header="Inspection #" Bind="Inspection.InspectionKey" />
    <w:GridColumn id="gcLicenseNumber" runat="server" Header="License #" Bind="Inspection.TradeLicense.LicenseNumber" />
    <w:GridColumn id="gcAppType" runat="server" Header="License Type" Bind="Inspection.TradeLicense.LicenseType.LicenseType" />
    <w:GridColumn id="gcStatus" runat="server" Header="Status" Bind="Inspection.TradeLicense.TradeStatus.Code" />
    <w:GridColumn id="gcInspType" runat="server" Header="Inspection Type" Bind="Inspection.InspectionType.Code" />
    <w:GridColumn id="gcLocation" runat="server" Header="Location" Bind="Inspection.Location" />
    <w:GridColumn id="gcScheduled" runat="server" Header="Scheduled" Bind="Inspection.ScheduledDateTime" />
    <w:GridColumn id="gcAssignedTo" runat="server" Header="Assigned To" Bind="Inspection.AssignedTo.EmployeeID" />
  </w:Grid>
</w:SearchGridLayout>
