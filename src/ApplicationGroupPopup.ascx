<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<w:SearchGridLayout id="RG" runat="server">
  <w:EditBox id="ebGroupName" runat="server" Label="Group Name" Bind="ApplicationGroup.ApplicationGroupName" />
  <w:NavigationBar id="nbPopup" runat="server">
    <w:Button id="btnSearch" runat="server" Text="Search" Method="PerformSearch" />
    <w:Button id="btnOk" runat="server" Text="OK" Method="ReturnSelection" />
    <w:Button id="btnCancel" runat="server" Text="Cancel" Method="CloseView" CausesValidation="false" />
  </w:NavigationBar>
  <w:Grid id="gdSearch" runat="server">
    <w:GridColumn id="gcGroupKey" runat="server" Header="Group #" Bind="ApplicationGroup.ApplicationGroupKey" />
    <w:GridColumn id="gcGroupName" runat="server" Header="Group Name" Bind="ApplicationGroup.ApplicationGroupName" />
  </w:Grid>
</w:SearchGridLayout>
