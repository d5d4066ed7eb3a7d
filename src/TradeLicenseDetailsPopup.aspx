<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>License Detail Types</title></head>
<body>
  <form id="form1" runat="server">
    <w:Grid id="LicenseDetailTypeGrid" runat="server">
      <w:GridColumn id="gcDescription" runat="server" Header="Detail Type" Bind="LicenseDetailType.Description" />
    </w:Grid>
    <w:NavigationBar id="PageNavBar" runat="server">
      <w:Button id="btSelect" runat="server" Text="Select" Method="OnGridSelected" />
      <w:Button id="btCancel" runat="server" Text="Cancel" Method="CloseView" CausesValidation="false" />
    </w:NavigationBar>
  </form>
</body>
</html>
