<%@ Control Language="C#" Inherits="Encounters_Controls_Update" %>
