<%@ Control Language="C#" %>
<w:AttachmentsCtl id="AttachmentsCtl1" runat="server">
  <w:Grid id="gridAttachments" runat="server" Bind="Inspection.InspectionAttachments">
    <w:GridColumn id="gcFileName" runat="server" Header="File" Bind="InspectionAttachment.FileName" />
    <w:GridColumn id="gcDescription" runat="server" Header="Description" Bind="InspectionAttachment.Description" />
  </w:Grid>
</w:AttachmentsCtl>
