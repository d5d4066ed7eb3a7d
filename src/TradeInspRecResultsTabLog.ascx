<%@ Control Language="C#" %>
<w:UserControlContainer id="uccLog" runat="server" Moniker="Welririx.CDR.TradeLicense.TradeInspLogGridApplet" Bind="Inspection.InspectionKey" />
