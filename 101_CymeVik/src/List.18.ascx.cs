/*
 * Lists variable groups and supports refresh, delete and text search. OnInit attaches a handler to
 * the base Delete event that removes every revision of the group, then clears the sender's cache
 * and rebinds it. The refresh button also clears the cache before rebinding, so the list is
 * reloaded. Search matches the entered text against each row's name and description.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;

using CymeVik.Business.Core;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.App_Code;

public partial class VariableGroups_Controls_List : ListUserControl<VariableGroupLinkDataSet.VariableGroupRow>
{
	public string EntityType { get; set; }
	public VariableGroupCategory VariableGroupCategory { get; set; }

	public static void ResetAllVariableGroupsDisplayOrder(List<VariableGroupLinkDataSet.VariableGroupRow> variableGroupList)
	{
		VariableUtils.ResetAllVariableGroupsDisplayOrder(variableGroupList);
	}

	public override ListViewDecorator GetListView()
	{
		return ListView;
	}

	protected override void OnInit(EventArgs e)
	{
		base.OnInit(e);

		Delete += VariableGroups_Controls_List_Delete;
	}

	protected void RefreshButton_Click(object sender, EventArgs e)
	{
		ClearCache();
		ReDataBind();
	}

	private void VariableGroups_Controls_List_Delete(int entityId, object sender, EventArgs e)
	{
		// The handler acts on the control that raised the event, cast to the list base type,
		// rather than on this instance.
		ListUserControl<VariableGroupLinkDataSet.VariableGroupRow> listUserControl = (ListUserControl<VariableGroupLinkDataSet.VariableGroupRow>)sender;
		ListViewDecorator listView = listUserControl.GetListView();

		int variableGroupId = entityId;

		VariableGroupManager.DeleteAllRevisions(UserId, variableGroupId);

		listUserControl.ClearCache();
		var list = listUserControl.List;
		listUserControl.ReDataBind();
	}

	protected void SubmitButton_Click(object sender, EventArgs e)
	{
		// A null description is searched as an empty string, so rows without one can still match
		// by name.
		PerformSearch(
			SearchText.Text,
			(vg) => TextSearcher.IsMatch(new string[]
				{
					vg.VariableGroupName,
					vg.IsDescriptionNull() ? string.Empty : vg.Description
				})
		);
	}
}
