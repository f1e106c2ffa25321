/*
 * Code-behind for a user control that lists the Variable-type group-bys of a
 * DataViewItemDefinition. DataBind runs the base binding, then points the ListView at that
 * collection. The new-group-by button appends an empty GroupByOutputVariable to the entity and
 * rebinds the list.
 */
using System;
using System.Web.Profile;
using System.Web.UI;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;

public partial class DataViewItem_Controls_GroupByList : UpdateEntityUserControl<DataViewItemDefinition>
{
    public override void DataBind()
    {
        base.DataBind();
        ListView.DataSource = Entity.GroupBys.GetCollection(GroupByType.Variable);
    }

    protected void GroupByListView_ItemCommand(object sender, System.Web.UI.WebControls.ListViewCommandEventArgs e)
    {
        
    }

    public override void Save()
    {
    
    }

    protected void NewGroupBy_Click(object sender, EventArgs e)
    {
        Save();
        Entity.GroupBys.Add(new GroupByOutputVariable(GroupByType.Variable)); 
        // The source is read again before rebinding so that the list includes the item just added.
        ListView.DataSource = Entity.GroupBys.GetCollection(GroupByType.Variable);
        ReDataBind();
    }

    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)Context.Profile; }
    }

    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)Context.ApplicationInstance;
        }
    }

}
