public partial class Variables_Controls_Finder
{
    protected global::System.Web.UI.WebControls.DropDownList ProjectDrop;

    protected global::CymeVik.Web.UI.Controls.Input.DataBound.ResourceDrop SearchType;

    protected global::System.Web.UI.WebControls.DropDownList EntityGroups;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox Filter;

    protected global::System.Web.UI.WebControls.Button SearchButton;

    protected global::System.Web.UI.WebControls.CheckBox IncludeAnySearchTerms;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ListViewToolbar;

    protected global::CymeVik.Web.UI.Controls.Buttons.PageButton AddAllSearchResultsButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.PageButton RemoveAllSearchResultsButton;

    protected global::CymeVik.Web.UI.App_Code.ISearcherVariableListView ListView;

    protected global::CymeVik.Web.UI.Controls.Buttons.VariableInformationButton VariableInformationButton;
}
