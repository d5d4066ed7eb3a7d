<%@ Control Language="C#" Inherits="Welririx.CDR.TradeLicense.TradeInspectionTypePopup" %>
<w:SearchGridLayout id="RG" runat="server">
  <w:EditBox id="ebInspType" runat="server" Label="Inspection Type" Bind="InspectionType.Code" />
  <w:CheckBox id="ckEffectiveOnly" runat="server" Label="In effect only" Checked="true" />
  <w:UserControlContainer id="uccAddress" runat="server" />
  <w:NavigationBar id="nbPopup" runat="server">
    <w:Button id="btnSearch" runat="server" Text="Search" Method="PerformSearch" />
    <w:Button id="btnOk" runat="server" Text="OK" Method="ReturnSelection" />
    <w:Button id="btnCancel" runat="server" Text="Cancel" Method="CloseView" CausesValidation="false" />
  </w:NavigationBar>
  <w:Grid id="gdSearch" runat="server">
    <w:GridColumn id="gcApplKey" runat="server" Header="Key" Bind="InspectionType.InspectionTypeKey" />
    <w:GridColumn id="gridColumn1" runat="server" Header="Code" Bind="InspectionType.Code" />
    <w:GridColumn id="gcDescription" runat="server" Header="Description" Bind="InspectionType.Description" />
    <w:GridColumn id="gcLicenseType" runat="server" Header="License Type" Bind="InspectionType.LicenseType.LicenseType" HideAlways="true" />
    <w:GridColumn id="gridColumn2" runat="server" Header="Effective" Bind="InspectionType.EffectiveDate" />
    <w:GridColumn id="gridColumn3" runat="server" Header="Expires" Bind="InspectionType.ExpireDate" />
    <w:GridColumn id="gridColumn4" runat="server" Header="License Type Key" Bind="InspectionType.LicenseType.LicenseTypeKey" HideAlways="true" />
    <w:GridColumn id="gridColumn5" runat="server" Header="Formula" Bind="InspectionType.ScheduleConditionFormula.HandlerKey" HideAlways="true" />
    <w:GridColumn id="gridColumn6" runat="server" Header="License Type Description" Bind="InspectionType.LicenseType.Description" />
    <w:GridColumn id="gridColumn10" runat="server" Header="Type" Bind="InspectionType.Code" HideAlways="true" />
  </w:Grid>
</w:SearchGridLayout>
