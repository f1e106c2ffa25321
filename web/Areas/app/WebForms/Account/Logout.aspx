<%@ Page Language="C#" Inherits="Account_Logout" %>
