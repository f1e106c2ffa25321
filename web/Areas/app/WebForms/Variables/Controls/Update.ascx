<%@ Control Language="C#" Inherits="Variables_Controls_Update" %>
<%@ Register TagPrefix="variables" TagName="Attributes" Src="~/Areas/app/WebForms/Variables/Controls/Attributes.ascx" %>
<%@ Register TagPrefix="variables" TagName="PickLists" Src="~/Areas/app/WebForms/Variables/Controls/PickLists.ascx" %>
<%@ Register TagPrefix="variables" TagName="MissingValues" Src="~/Areas/app/WebForms/Variables/Controls/MissingValues.ascx" %>
<%@ Register TagPrefix="variables" TagName="Layout" Src="~/Areas/app/WebForms/Variables/Controls/Layout.ascx" %>
<variables:Attributes ID="Attributes" runat="server" OnGetData="GetEntity" />
<variables:PickLists ID="PickLists" runat="server" OnGetData="GetEntity" />
<variables:MissingValues ID="MissingValues" runat="server" OnGetData="GetEntity" />
<variables:Layout ID="Layout" runat="server" OnGetData="GetEntity" />
