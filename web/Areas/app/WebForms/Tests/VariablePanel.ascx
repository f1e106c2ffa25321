<%@ Control Language="C#" Inherits="Tests_VariablePanel" %>
<%# GetCode() %>
