public partial class VariableGroups_Controls_Import
{
    protected global::System.Web.UI.UpdatePanel UpdatePanel;

    protected global::System.Web.UI.WebControls.RadioButtonList ImportType;

    protected global::System.Web.UI.WebControls.FileUpload ImportFileUpload;

    protected global::System.Web.UI.HtmlControls.HtmlTableRow ExistingVariableGroupRow;

    protected global::System.Web.UI.HtmlControls.HtmlTableCell ExistingVariableGroupCell;

    protected global::System.Web.UI.WebControls.DropDownList ProjectDrop;

    protected global::System.Web.UI.WebControls.DropDownList VariableGroupDrop;
}
