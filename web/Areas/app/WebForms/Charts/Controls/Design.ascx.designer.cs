public partial class Charts_Controls_Design {
    protected global::Telerik.Web.UI.RadColorPicker FromBackColor;

    protected global::Telerik.Web.UI.RadColorPicker ToBackColor;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox Height;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox Width;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox Title;

    protected global::CymeVik.Web.UI.App_Code.Controls.FontInfoSelector TitleFontInfo;

    protected global::Telerik.Web.UI.RadColorPicker LegendBackColor;

    protected global::CymeVik.Web.UI.App_Code.Controls.FontInfoSelector LegendFontInfo;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox XAxisTitle;

    protected global::CymeVik.Web.UI.App_Code.Controls.FontInfoSelector XAxisFontInfo;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox YAxisTitle;

    protected global::CymeVik.Web.UI.App_Code.Controls.FontInfoSelector YAxisFontInfo;
}
