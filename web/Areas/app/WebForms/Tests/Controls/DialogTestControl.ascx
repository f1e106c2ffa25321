<%@ Control Language="C#" Inherits="Tests_Controls_DialogTestControl" %>
