<%@ Control Language="C#" Inherits="SubjectHome_Controls_Menu" %>
