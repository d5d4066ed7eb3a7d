<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Inspections To Do</title></head>
<body>
  <p><a href="Default.aspx">Home</a></p>
  <form id="form1" runat="server">
    <w:EditBox id="ebInspector" runat="server" Label="Inspector" Bind="Inspection.AssignedTo.EmployeeID" Popup="InspectorPopupSearch" />
    <w:Button id="btnReload" runat="server" Text="Show" Method="ReloadInspection" />
    <w:ToDoList id="todo" runat="server" Applet="Welririx.CDR.TradeLicense.TradeInspectionCheckToDoListApplet" />
  </form>
</body>
</html>
