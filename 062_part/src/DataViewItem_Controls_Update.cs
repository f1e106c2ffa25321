/*
 * A user control for editing a DataViewItemDefinition. Save hands its work to the Attributes
 * member, and three data methods all return the same Entity, so every part bound to them works on
 * one shared value. Profile and ApplicationInstance give typed access to the current request's
 * objects.
 */
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.Profile;
using System.Web.Configuration;
using System.Web.Hosting;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


public partial class DataViewItem_Controls_Update : global::CymeVik.Web.UI.Core.UserControls.UpdateEntityUserControl<global::CymeVik.Business.Workspaces.DataViewItemDefinition> {
    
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
    /// The cast throws InvalidCastException unless Attributes is an UpdateEntityUserControl of this
    /// same entity type.
    /// </summary>
    public override void Save() {
        ((global::CymeVik.Web.UI.Core.UserControls.UpdateEntityUserControl<global::CymeVik.Business.Workspaces.DataViewItemDefinition>)(Attributes)).Save();
    }
    
    protected global::CymeVik.Business.Workspaces.DataViewItemDefinition Attributes_GetData() {
        return Entity;
    }
    
    /// <summary>
    /// Returns Entity unchanged, as Attributes_GetData and Filter_GetData also do.
    /// </summary>
    protected global::CymeVik.Business.Workspaces.DataViewItemDefinition GroupByList_GetData() {
        return Entity;
    }
    
    protected global::CymeVik.Business.Workspaces.DataViewItemDefinition Filter_GetData() {
        return Entity;
    }
}
