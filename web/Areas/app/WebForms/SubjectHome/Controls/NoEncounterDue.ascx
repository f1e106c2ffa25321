<%@ Control Language="C#" Inherits="SubjectHome_Controls_NoEncounterDue" %>
<p><%# Introduction %></p>
<p><asp:Literal runat="server" Text="<%$ Resources:Labels, SubjectHomeNoEncountersDue.Text %>" /></p>
