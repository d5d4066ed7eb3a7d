<%@ Control Language="C#" %>
<w:EditBox id="ebTimePreference" runat="server" Label="Time Preference" Bind="Inspection.TimePreference" />
<w:EditBox id="ebPriority" runat="server" Label="Priority" Bind="Inspection.Priority" />
