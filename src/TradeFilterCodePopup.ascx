<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<w:SearchGridLayout id="RG" runat="server">

  <w:NavigationBar id="nbPopup" runat="server">
    <w:Button id="btnSearch" runat="server" Text="Search" Method="PerformSearch" />
    <w:Button id="btnOk" runat="server" Text="OK" Method="ReturnSelection" />
    <w:Button id="btnCancel" runat="server" Text="Cancel" Method="CloseView" CausesValidation="false" />
  </w:NavigationBar>
  <w:Grid id="gdSearch" runat="server" KeyColumn="FilterCode.InspectionResult.Code">
    <w:GridColumn id="gcCode" runat="server" Header="Code" Bind="FilterCode.InspectionResult.Code" />
    <w:GridColumn id="gcDescription" runat="server" Header="Description" Bind="FilterCode.InspectionResult.Description" />
  </w:Grid>
</w:SearchGridLayout>
