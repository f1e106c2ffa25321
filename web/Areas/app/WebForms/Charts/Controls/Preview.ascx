<%@ Control Language="C#" Inherits="Charts_Controls_Preview" %>
