<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Trade License Inspections</title></head>
<body>
  <h1>Trade License Inspections</h1>
  <ul>
    <li><a href="View.aspx?applet=Welririx.CDR.TradeLicense.SearchTradeInspectionsApplet">Search inspections</a></li>
    <li><a href="CreateTradeInspection.aspx">Create an inspection</a></li>
    <li><a href="View.aspx?applet=Welririx.CDR.TradeLicense.TradeInspectionScheduleSearchApplet">Schedule inspections</a></li>
    <li><a href="View.aspx?applet=Welririx.CDR.TradeLicense.TradeInspectionRecordResultSearchApplet">Record inspection results</a></li>
  </ul>
  <form id="form1" runat="server">
    <w:ToDoList id="todo" runat="server" Text="Inspections to do" Applet="Welririx.CDR.TradeLicense.TradeInspectionCheckToDoListApplet" />
    <w:InspectionCalendar id="cal" runat="server" Applet="Welririx.CDR.TradeLicense.TradeInspectionCalendarApplet" />
  </form>
</body>
</html>
