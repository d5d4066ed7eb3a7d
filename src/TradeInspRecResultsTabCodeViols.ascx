<%@ Control Language="C#" %>
<w:UserControlContainer id="uccCodeViols" runat="server" Moniker="Welririx.CDR.TradeLicense.TradeInspCodeViolationGridApplet" Bind="Inspection.InspectionKey" />
