<%@ Control Language="C#" Inherits="Z_JavaScriptTests_Controls_VariableGroupPanel" %>
