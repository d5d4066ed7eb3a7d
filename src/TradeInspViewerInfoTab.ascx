<%@ Control Language="C#" Inherits="Welririx.CDR.TradeLicense.TradeInspViewerInfoTab" %>
<w:EditBox id="ebLICENSENO" runat="server" Label="License #" Bind="Inspection.TradeLicense.LicenseNumber" />
<w:EditBox id="ebLicenseType" runat="server" Label="License Type" Bind="Inspection.TradeLicense.LicenseType.Code" />
<w:EditBox id="ebApplicationName" runat="server" Label="Business" Bind="Inspection.TradeLicense.BusinessName" />
<w:EditBox id="ebTradeLicenseArea" runat="server" Label="Address" Bind="Inspection.TradeLicense.Address" />
<w:EditBox id="ebPriority" runat="server" Label="Priority" Bind="Inspection.Priority" />
