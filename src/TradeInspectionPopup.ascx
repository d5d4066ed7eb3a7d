<%@ Control Language="C#" Inherits="Welririx.CDR.TradeLicense.TradeInspectionPopup" %>
<w:SearchGridLayout id="RG" runat="server">
  <w:GroupBox id="gbSearchCriteria" runat="server" Text="Inspections">
    <w:SearchRange id="srInspNo" runat="server" Label="Inspection #" Bind="Inspection.InspectionKey" Format="int" />
    <w:UserControlContainer id="uccAddress" runat="server" />
  </w:GroupBox>
  <w:NavigationBar id="nbPopup" runat="server">
    <w:Button id="btnSearch" runat="server" Text="Search" Method="PerformSearch" />
    <w:Button id="btnOk" runat="server" Text="OK" Method="ReturnSelection" />
    <w:Button id="btnCancel" runat="server" Text="Cancel" Method="CloseView" CausesValidation="false" />
  </w:NavigationBar>
  <w:Grid id="gdSearch" runat="server">
    <w:GridColumn id="gcApplKey" runat="server" Header="Inspection #" Bind="Inspection.InspectionKey" />
    <w:GridColumn id="gridColumn1" runat="server" Header="License #" Bind="Inspection.TradeLicense.LicenseNumber" />
    <w:GridColumn id="gridColumn2" runat="server" Header="Inspection Type" Bind="Inspection.InspectionType.Code" />
    <w:GridColumn id="gridColumn3" runat="server" Header="Scheduled" Bind="Inspection.ScheduledDateTime" />
    <w:GridColumn id="gridColumn4" runat="server" Header="Assigned To" Bind="Inspection.AssignedTo.EmployeeID" />
    <w:GridColumn id="gridColumn5" runat="server" Header="Result" Bind="Inspection.InspectionResult.Code" />
    <w:GridColumn id="gridColumn6" runat="server" Header="Location" Bind="Inspection.Location" />
    <w:GridColumn id="gridColumn10" runat="server" Header="Business" Bind="Inspection.TradeLicense.BusinessName" />
  </w:Grid>
</w:SearchGridLayout>
