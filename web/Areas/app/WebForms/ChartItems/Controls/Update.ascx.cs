/*
 * Edits a ChartItemDefinition through the base update control, passing both the update flag and
 * saving on to the Attributes member, so the control itself holds no state.
 */
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Business.Workspaces;
using System.Data.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


public partial class ChartItems_Controls_Update : UpdateEntityUserControl<ChartItemDefinition>
{
 /// <summary>
 /// The cast throws if the current profile is not a DefaultProfile.
 /// </summary>
 protected global::System.Web.Profile.DefaultProfile Profile {
  get {
   return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
  }
 }
 protected global::ASP.global_asax ApplicationInstance {
  get {
   return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
  }
 }
 /// <summary>
 /// Reads and writes go straight to Attributes, so a value set here is what Save sees.
 /// </summary>
 public bool IsUpdate {
  get {
   return this.Attributes.IsUpdate;
  }
  set {
   this.Attributes.IsUpdate = value;
  }
 }
 /// <summary>
 /// Saving is done entirely by Attributes.
 /// </summary>
 public override void Save() {
  this.Attributes.Save();
 }
}
