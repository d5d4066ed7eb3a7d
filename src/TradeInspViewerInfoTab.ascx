<%@ Control Language="C#" Inherits="Welririx.CDR.TradeLicense.TradeInspViewerInfoTab" %>
<w:EditBox id="ebLICENSENO" runat="server" Enabled="false" Label="License #" Bind="Inspection.TradeLicense.LicenseNumber" />
<w:EditBox id="ebLicenseType" runat="server" Enabled="false" Label="License Type" Bind="Inspection.TradeLicense.LicenseType.Code" />
<w:EditBox id="ebApplicationName" runat="server" Label="Business" Bind="Inspection.TradeLicense.BusinessName" />
<w:EditBox id="ebTradeLicenseArea" runat="server" Label="Address" Bind="Inspection.TradeLicense.Address" />
<w:EditBox id="ebPriority" runat="server" Label="Priority" Bind="Inspection.Priority" />
<w:EditBox id="ebWorkType" runat="server" Label="Work Type" Bind="Inspection.TradeLicense.WorkType" />
<w:EditBox id="ebOccupancyType" runat="server" Label="Occupancy Type" Bind="Inspection.TradeLicense.OccupancyType" />
<w:EditBox id="ebNoOfPlans" runat="server" Label="No. of Plans" Bind="Inspection.TradeLicense.NoOfPlans" />
<w:EditBox id="ebNoOfPages" runat="server" Label="No. of Pages" Bind="Inspection.TradeLicense.NoOfPages" />
<w:EditBox id="ebDeclaredValuation" runat="server" Label="Declared Valuation" Bind="Inspection.TradeLicense.DeclaredValuation" />
<w:EditBox id="ebCalculatedValuation" runat="server" Label="Calculated Valuation" Bind="Inspection.TradeLicense.CalculatedValuation" />
