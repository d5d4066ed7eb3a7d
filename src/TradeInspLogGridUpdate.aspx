<%@ Page Language="C#" Inherits="Welririx.CDR.TradeLicense.TradeInspLogGridUpdate" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Inspection Log Entry</title></head>
<body>
  <form id="Form1" runat="server">
    <w:GroupBox id="GroupBox1" runat="server" Text="Log Entry">
      <w:EditBox id="ebLogType" runat="server" Label="Log Type" Bind="Log.LogType" Required="true" />
      <w:EditBox id="ebLogFromDate" runat="server" Label="From" Bind="Log.FromDateTime" Required="true" />
      <w:EditBox id="ebLogToDate" runat="server" Label="To" Bind="Log.ToDateTime" />
      <w:EditBox id="ebTotalTime" runat="server" Label="Total Time" Bind="Log.TotalTime" />
      <w:EditBox id="ebStartedBy" runat="server" Label="Started By" Bind="Log.StartedBy.EmployeeID" />
      <w:EditBox id="ebStoppedBy" runat="server" Label="Stopped By" Bind="Log.StoppedBy.EmployeeID" />
      <w:HTMLComments id="HTMLComments1" runat="server" Label="Comments" Bind="Log.Comments" />
    </w:GroupBox>
    <w:NavigationBar id="NavigationBar1" runat="server">
      <w:Button id="btnSave" runat="server" Text="Save" Method="OnClickSaveEventLog" />
      <w:Button id="btnClose" runat="server" Text="Close" Method="OnCloseLogGrid" CausesValidation="false" />
    </w:NavigationBar>
  </form>
</body>
</html>
