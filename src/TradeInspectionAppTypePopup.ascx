<%@ Control Language="C#" Inherits="Welririx.CDR.TradeLicense.TradeInspectionAppTypePopup" %>
<w:SearchGridLayout id="Searchgridlayout2" runat="server">
  <w:GroupBox id="GroupBox1" runat="server" Text="Inspection Types">
    <w:EditBox id="Editbox1" runat="server" Label="Inspection Type" Bind="InspectionType.Code" />
    <w:EditBox id="Editbox2" runat="server" Label="Description" Bind="InspectionType.Description" />
  </w:GroupBox>
  <w:NavigationBar id="nbPopup" runat="server">
    <w:Button id="btnSearch" runat="server" Text="Search" Method="PerformSearch" />
    <w:Button id="btnOk" runat="server" Text="OK" Method="ReturnSelection" />
    <w:Button id="btnCancel" runat="server" Text="Cancel" Method="CloseView" CausesValidation="false" />
  </w:NavigationBar>
  <w:Grid id="gdSearch" runat="server" KeyColumn="InspectionType.Code">
    <w:GridColumn id="gridColumn1" runat="server" Header="Inspection Type" Bind="InspectionType.Code" />
    <w:GridColumn id="gcDescription" runat="server" Header="Description" Bind="InspectionType.Description" />
  </w:Grid>
</w:SearchGridLayout>
