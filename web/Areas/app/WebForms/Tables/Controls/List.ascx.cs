/*
 * List control for table definitions, with delete and copy buttons and a settable WorkspaceId.
 */
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;

public class Tables_Controls_List : ListUserControl<TableDefinitionForDisplay>
{
    #region Properties

    public int WorkspaceId {get;set;}

    #endregion

    #region Public Methods

    public override ListViewDecorator GetListView()
    {
        // Hands the page's ListView to the base list class, which drives listing through this
        // decorator.
        return ListView;
    }

    

    #endregion

    #region Fields

    protected CymeVik.Web.UI.Controls.Buttons.DeleteButton DeleteButton;

    protected CymeVik.Web.UI.Controls.Buttons.CopyButton CopyButton;

    protected CymeVik.Web.UI.App_Code.TableDefinitionListView ListView;
    #endregion
}
