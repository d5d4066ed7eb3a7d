<%@ Control Language="C#" %>
<w:SearchGridLayout id="RG" runat="server">
  <w:CheckBox id="ckEffectiveOnly" runat="server" Label="In effect only" Checked="true" />
  <w:NavigationBar id="nbPopup" runat="server">
    <w:Button id="btnSearch" runat="server" Text="Search" Method="PerformSearch" />
    <w:Button id="btnOk" runat="server" Text="OK" Method="ReturnSelection" />
    <w:Button id="btnCancel" runat="server" Text="Cancel" Method="CloseView" CausesValidation="false" />
  </w:NavigationBar>
  <w:Grid id="gdSearch" runat="server" KeyColumn="CodeViolation.Code">
    <w:GridColumn id="gcCode" runat="server" Header="Code" Bind="CodeViolation.Code" />
    <w:GridColumn id="gcDescription" runat="server" Header="Description" Bind="CodeViolation.Description" />
  </w:Grid>
</w:SearchGridLayout>
