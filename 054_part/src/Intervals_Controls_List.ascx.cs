/*
 * Code-behind for a list of interval rows. The base ListUserControl reaches its list view only
 * through GetListView. AllowNew and SelectLink are settable properties with no logic of their own
 * here.
 */
#pragma warning disable 1591

/// <summary>
/// Intervals_Controls_List
/// </summary>
public class Intervals_Controls_List : global::CymeVik.Web.UI.Core.ListUserControl<CymeVik.Data.Xsd.IntervalDataSet.IntervalRow> {

    protected global::App_Code.IntervalListView ListView;

    public bool AllowNew {
        get;
        set;
    }

    public global::CymeVik.Web.UI.Navigation.Pages.EntityIdAutoProjectIdPageLink SelectLink {
        get;
        set;
    }

    /// <summary>
    /// Returns the declared ListView field, which the base class works with as its decorator.
    /// </summary>
    public override global::CymeVik.Web.UI.Controls.ListViews.ListViewDecorator GetListView() {
        return ListView;
    }

    /// <summary>
    /// Profile property.
    /// </summary>
    protected new global::System.Web.Profile.DefaultProfile Profile {
        get {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    /// <summary>
    /// ApplicationInstance property.
    /// </summary>
    protected new global::ASP.global_asax ApplicationInstance {
        get {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
}

#pragma warning restore 1591
