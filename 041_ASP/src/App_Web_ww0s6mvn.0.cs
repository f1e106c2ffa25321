/*
 * Two user controls for output interval groups: one copies a name text box into the entity held by
 * its base class when Save runs, the other hands its list view to its base list control. Both
 * expose the request's profile and application object as typed properties.
 */
namespace ASP {
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class OutputIntervalGroups_Controls_Attributes : CymeVik.Web.UI.Core.UserControls.UpdateEntityUserControl<CymeVik.Business.IntervalsNS.OutputIntervalGroup> {
        protected global::System.Web.Profile.DefaultProfile Profile {
            get {
                // A direct cast, so it throws if Context.Profile holds a different profile type.
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        protected global::ASP.global_asax ApplicationInstance {
            get {
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        /// <summary>
        /// Writes only the group name into base.Entity; the cast throws if NameText is not a
        /// TextBox.
        /// </summary>
        public override void Save() {
            base.Entity.IntervalGroupName = ((System.Web.UI.WebControls.TextBox)(NameText)).Text;
        }
    }
    
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class OutputIntervalGroups_Controls_List : CymeVik.Web.UI.Core.ListUserControl<CymeVik.Data.Xsd.OutputIntervalDataSet.OutputIntervalGroupRow> {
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
        /// The generic base list control works on whatever ListView holds, including null.
        /// </summary>
        public override CymeVik.Web.UI.Controls.ListViews.ListViewDecorator GetListView() {
            return ListView;
        }
    }
}
