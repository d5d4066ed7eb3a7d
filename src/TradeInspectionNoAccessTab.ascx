<%@ Control Language="C#" Inherits="Welririx.CDR.TradeLicense.TradeInspectionNoAccessTab" %>
<p>You do not have access to any part of this inspection.</p>
