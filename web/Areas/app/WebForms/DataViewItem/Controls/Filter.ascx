<%@ Control Language="C#" Inherits="DataViewItem_Controls_Filter" %>
