<%@ Control Language="C#" %>
<w:SearchGridLayout id="RG" runat="server">
  <w:NavigationBar id="nbPopup" runat="server">
    <w:Button id="btnOk" runat="server" Text="OK" Method="ReturnSelection" />
    <w:Button id="btnCancel" runat="server" Text="Cancel" Method="CloseView" CausesValidation="false" />
  </w:NavigationBar>
  <w:Grid id="gdSearch" runat="server" KeyColumn="CodeViolationType.Code">
    <w:GridColumn id="gcCode" runat="server" Header="Type" Bind="CodeViolationType.Code" />
    <w:GridColumn id="gcDescription" runat="server" Header="Description" Bind="CodeViolationType.Description" />
  </w:Grid>
</w:SearchGridLayout>
