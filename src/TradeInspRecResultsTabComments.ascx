<%@ Control Language="C#" %>
<w:HTMLComments id="hcComments" runat="server" Label="Comments" Bind="Inspection.Comments" />
