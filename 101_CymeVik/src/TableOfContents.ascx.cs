/*
 * Shows a table of contents for the variable groups of a data entry panel and moves between its
 * pages. Groups are numbered into pages once, with a new page starting at each group that has a
 * page break before it, and that list stays cached until ClearPagingVariableGroupCache. Selecting
 * an entry validates the current page, stores the group's page and id, rebinds, and raises NewPage
 * with the old and new page numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI.Variables;
using CymeVik.Core;

/// <summary>
/// Pairs a variable group with the page number it falls on; the id and name are read through the
/// wrapped group.
/// </summary>
public class PagingVariableGroup
{
	public IVariableGroup VariableGroup { get; private set; }
	public int VariableGroupId { get { return VariableGroup.VariableGroupId; } }
	public string Name { get { return VariableGroup.VariableGroupName; } }
	public int PageNumber { get; private set; }

	public PagingVariableGroup(IVariableGroup variableGroup, int pageNumber)
	{
		VariableGroup = variableGroup;
		PageNumber = pageNumber;
	}
}

public partial class VariableGroups_Controls_TableOfContents : EntityUserControl<IVariablePanelItemProvider>, IListUserControl
{
	private const string PagingVariableGroupDataCacheKey = "PagingVariableGroup";

	public event EventHandler<TableOfContentsEventArgs> NewPage;

	public int? PageNumber
	{
		// Kept in view state so the current page survives postbacks; it is null until set.
		get { return (int?)ViewState["PageNumber"]; }
		set { ViewState["PageNumber"] = value; }
	}

	public int? SelectedVariableGroupId { get; set; }

	protected IList<PagingVariableGroup> VariableGroups
	{
		get
		{
			if (!DataCache.Contains(PagingVariableGroupDataCacheKey))
			{
				List<PagingVariableGroup> pagingVariableGroups = new List<PagingVariableGroup>();

				// The first group is on page 1 even if it has a page break before it. For example,
				// breaks on groups 1, 3 and 4 of four give pages 1, 1, 2, 3.
				int currentPageNumber = 1;
				bool first = true;
				foreach (IVariableGroupExt variableGroup in Entity.GetVariableGroups())
				{
					if (variableGroup.HasPageBreakBefore && !first)
					{
						currentPageNumber++;
					}
					pagingVariableGroups.Add(new PagingVariableGroup(variableGroup, currentPageNumber));
					first = false;
				}

				DataCache.AddCachedObject(PagingVariableGroupDataCacheKey, pagingVariableGroups);
			}

			return DataCache.GetCachedObject<List<PagingVariableGroup>>(PagingVariableGroupDataCacheKey);
		}
	}

	public void ClearPagingVariableGroupCache()
	{
		DataCache.Remove(PagingVariableGroupDataCacheKey);
	}

	private void Page_Load(object sender, System.EventArgs e)
	{
		if (IsPostBack)
		{
			SessionManager.UserPreference.ShowVariableActionsMenu = ShowActionsMenuCheckBox.Checked;
		}
	}

	public override void DataBind()
	{
		ListView.DataBind();
		base.DataBind();
	}

	protected string GetCompletionStatusResourceKey(IVariableGroup variableGroup)
	{
		DataCompletionStatus status = Entity.GetVariableGroupDataCompletionStatus(variableGroup.VariableGroupId);
		// Complete and Approved map to one key, Incomplete and UnderParticipantReview to another,
		// and any other status to Unknown.
		if (status == DataCompletionStatus.Complete || status == DataCompletionStatus.Approved)
		{
			return "Complete";
		}
		if (status == DataCompletionStatus.Incomplete || status == DataCompletionStatus.UnderParticipantReview)
		{
			return "InComplete";
		}

		return "Unknown";
	}

	protected void ListView_ItemCommand(object sender, ListViewCommandEventArgs e)
	{
		if (e.CommandName == "SelectVariableGroup")
		{
			// If you're on a page, you need to validate it before you can navigate away.
			UpdateEntityBasePage page = Page as UpdateEntityBasePage;
			// Navigation happens only when both the page's validation and its OnValidate pass;
			// otherwise the page number and selection stay as they were.
			if (page.PerformValidate() && page.OnValidate())
			{
				int variableGroupId = ControlUtils.GetDataKey<int>(ListView, e.Item);
				var pagingVariableGroup = VariableGroups.Where(vg => vg.VariableGroupId == variableGroupId).SingleOrDefault();

				// The previous page number is read before PageNumber is overwritten, so the event
				// can report both the old and the new page.
				int old = PageNumber.Value;
				PageNumber = pagingVariableGroup.PageNumber;
				SelectedVariableGroupId = variableGroupId;

				// ListView doesn't rebind when you update the AjaxControl - need to force it
				ReDataBind();

				if (NewPage != null)
				{
					var args = new TableOfContentsEventArgs(old, pagingVariableGroup.PageNumber, variableGroupId);
					NewPage(this, args);
				}
			}
		}
	}
}
