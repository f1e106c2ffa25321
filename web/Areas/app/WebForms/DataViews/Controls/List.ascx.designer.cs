public partial class DataViews_Controls_List
{
    protected global::CymeVik.Web.UI.Controls.Buttons.CopyButton CopyButton;
    protected global::CymeVik.Web.UI.Controls.Buttons.DeleteButton DeleteButton;
}
