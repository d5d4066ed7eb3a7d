<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<w:SearchGridLayout id="RG" runat="server">
  <w:EditBox id="ebEmployeeID" runat="server" Label="Employee ID" Bind="Employee.EmployeeID" />
  <w:EditBox id="ebName" runat="server" Label="Name" Bind="Employee.Name" />
  <w:NavigationBar id="nbPopup" runat="server">
    <w:Button id="btnSearch" runat="server" Text="Search" Method="PerformSearch" />
    <w:Button id="btnOk" runat="server" Text="OK" Method="ReturnSelection" />
    <w:Button id="btnCancel" runat="server" Text="Cancel" Method="CloseView" CausesValidation="false" />
  </w:NavigationBar>
  <w:Grid id="gdSearch" runat="server" KeyColumn="Employee.EmployeeID">
    <w:GridColumn id="gcEmployeeID" runat="server" Header="Employee ID" Bind="Employee.EmployeeID" />
    <w:GridColumn id="gcName" runat="server" Header="Name" Bind="Employee.Name" />
  </w:Grid>
</w:SearchGridLayout>
