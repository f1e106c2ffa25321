/*
 * Hands the control's ListView decorator to the ListUserControl<Workspace> base through the
 * GetListView override, and recasts Profile and ApplicationInstance to their concrete types.
 */
using System.Web.UI;
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;

public partial class Workspaces_Controls_List: ListUserControl<Workspace> {
  #region Properties
  protected new System.Web.Profile.DefaultProfile Profile {
    get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
  }
  #endregion

  #region Protected Properties
  /// <summary>
  /// The direct cast throws InvalidCastException if the running application instance is not
  /// global_asax.
  /// </summary>
  protected new global::ASP.global_asax ApplicationInstance {
    get { return (global::ASP.global_asax)Context.ApplicationInstance; }
  }
  #endregion

  #region Overridden Methods
  public override ListViewDecorator GetListView()
  {
    return ListView;
  }
  #endregion
}
