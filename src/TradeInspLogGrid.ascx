<%@ Control Language="C#" %>
<w:Grid id="gEventLog" runat="server" Bind="Inspection.Logs" AddMethod="OnLogAdd" EditMethod="OnLogChange" DeleteMethod="OnLogDelete">
  <w:GridColumn runat="server" Header="#" Bind="LogKey" />
  <w:GridColumn runat="server" Header="Type" Bind="LogType" />
  <w:GridColumn runat="server" Header="From" Bind="FromDateTime" />
  <w:GridColumn runat="server" Header="To" Bind="ToDateTime" />
  <w:GridColumn runat="server" Header="Total Time" Bind="TotalTime" />
  <w:GridColumn runat="server" Header="Started By" Bind="StartedBy.EmployeeID" />
  <w:GridColumn runat="server" Header="Stopped By" Bind="StoppedBy.EmployeeID" />
  <w:GridColumn runat="server" Header="Comments" Bind="Comments" />
</w:Grid>
