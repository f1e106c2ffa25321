/*
 * Lets the user tick which intervals of the same project are reconciled with this one. On each
 * pre-render the list view is rebound to the project's intervals, IsChecked marks rows already
 * present in ReconciliationList, and the check box handler adds or deletes the reconciliation on
 * the entity straight away, which is why Save is empty.
 */
#region

using CymeVik.Common.Core.Enums;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.App_Code;
using System;
using System.Linq;
using System.Web.UI.WebControls;

#endregion

public class Intervals_Controls_Reconciliation : UpdateEntityUserControl<Interval>
{
	protected IntervalObjectListView ListView;

	#region Event Handling

	protected void Page_Load(object sender, EventArgs e)
	{
	}

	#endregion

	#region IUpdateControl members

	public override void Save()
	{
	}

	override protected void OnPreRender(EventArgs e)
	{
		base.OnPreRender(e);
		if (Entity != null)
		{
			// Intervals of type CustomEntity are never offered.
			var intervals = ServiceLocator<IIntervalServices>.Instance.GetList(Entity.ProjectId, false, null).Where(i => i.IntervalType != IntervalType.CustomEntity);
			ListView.DataSource = intervals;
			ListView.DataBind();
		}
	}

	protected void IntervalList_OnCheckedChanged(object sender, EventArgs e)
	{
		var checkBox = (CheckBox)sender;
		// A disabled box's state never changes the entity.
		if (!checkBox.Enabled)
		{
			return;
		}
		var intervalId = ListView.GetDataKey<int>(sender, 0);
		if (checkBox.Checked)
		{
			Entity.AddReconciliation(intervalId);
			return;
		}
		Entity.DeleteReconciliation(intervalId);
	}

	protected bool IsChecked(int intervalId)
	{
		// A row counts as checked when any reconciliation on the entity refers to that interval
		// id.
		return Entity.ReconciliationList.FirstOrDefault(r => r.IntervalId == intervalId) != null;
	}

	#endregion

}
