/*
 * Edits a workspace's name, description, and active and public flags; Save copies each control's
 * current value straight onto Entity and does no checks of its own.
 */
using System.Web.UI;
using CymeVik.Business.Projects;
using CymeVik.Business.Security;
using CymeVik.Business.Variables.Search;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Core.Entities;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core.UserControls;


public partial class Workspaces_Controls_Attributes : UpdateEntityUserControl<Workspace>
{
    protected TextBox WorkspaceName;
    protected TextArea Description;    
    protected CheckBox Active;
    protected CheckBox Public;

    /// <summary>
    /// Text boxes are stored as entered, so an empty name box gives the workspace an empty name.
    /// </summary>
    public override void Save()
    {
        var entity = Entity;
       
        entity.WorkspaceName = WorkspaceName.Text;
        entity.IsActive = Active.Checked;
        entity.IsPublic = Public.Checked;
        entity.Description = Description.Text;
     }
}
