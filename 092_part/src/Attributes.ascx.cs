/*
 * Copies the edit form's name and description text and its active and public check states onto the
 * Workspace held in Entity. Save only sets four properties on that object and does not store
 * anything itself.
 */
using System.Web.UI;
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Core.UserControls;

public partial class Workspaces_Controls_Attributes : UpdateEntityUserControl<Workspace> {
  #region Properties
  /// <summary>
  /// Hides the inherited Profile with a direct cast, which throws InvalidCastException if
  /// Context.Profile is not a DefaultProfile.
  /// </summary>
  protected new System.Web.Profile.DefaultProfile Profile {
    get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
  }
  #endregion

  #region Protected Properties
  protected new global::ASP.global_asax ApplicationInstance {
    get { return (global::ASP.global_asax)Context.ApplicationInstance; }
  }
  #endregion

  #region Implemented Methods
  public override void Save()
  {
    Workspace workspace = Entity;
    workspace.WorkspaceName = WorkspaceName.Text;
    workspace.IsActive = Active.Checked;
    workspace.IsPublic = Public.Checked;
    workspace.Description = Description.Text;
  }
  #endregion
}
