/*
 * Lists the entity's variable groups as a table of contents and numbers them into pages.
 * VariableGroups assigns the page numbers and caches the result under its own key. Selecting a
 * group, or the attributes link, runs the page's validation first. It then stores the new
 * PageNumber in ViewState and SelectedVariableGroupId in memory, rebinds, and raises NewPage with
 * the old and new page. On postback, Page_Load copies the actions-menu checkbox into the user's
 * preference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Variables;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Utils;

public class VariableGroups_Controls_TableOfContents : EntityUserControl<IVariablePanelItemProvider>, IListUserControl
{
    // Due to the way the drag and drop insert behavior of the variable groups, we can't rely on the VariableGroup's
    // property for this and must cache it separately since the VariableGroup.HasPageBreakBefore value may not be the same
    // as the data model.
    private const string PagingVariableGroupDataCacheKey = "PagingVariableGroup";

    protected CheckBox ShowActionsMenuCheckBox;

    protected LinkButton AttributesTocLink;
    protected ListView ListView;
    /// <summary>
    /// Kept in ViewState so it survives postbacks. Both click handlers read PageNumber.Value, so a
    /// page number must be set before either runs.
    /// </summary>
    public System.Nullable<int> PageNumber
    {
        get => (int?)ViewState["PageNumber"];
        set => ViewState["PageNumber"] = value;
    }

    /// <summary>
    /// A plain property, so it is not kept across requests the way PageNumber is.
    /// </summary>
    public int? SelectedVariableGroupId { get; set; }

    public event EventHandler<TableOfContentsEventArgs> NewPage;

    /// <summary>
    /// The attributes entry is shown only when at least one group exists and none of them is an
    /// Project group. An empty list returns false.
    /// </summary>
    protected bool ShowAttributesSystemVariableGroup()
    {
        var groups = VariableGroups;
        return groups.Count > 0 && groups.All(e => e.VariableGroup.Category != VariableGroupCategory.Project);
    }

    protected IList<PagingVariableGroup> VariableGroups
    {
        get
        {
            // The numbered list is built once and reused until ClearPagingVariableGroupCache
            // removes it.
            if (!DataCache.Contains(PagingVariableGroupDataCacheKey))
            {
                var list = new List<PagingVariableGroup>();

                var pageNumber = 1;

                var isFirst = true;

                foreach (var variableGroup in Entity.GetVariableGroups())
                {
                    // A page break on the first group is ignored so numbering starts at 1. For
                    // example, groups A, B (break), C, D (break) get pages 1, 2, 2, 3.
                    if (variableGroup.HasPageBreakBefore && !isFirst)
                    {
                        pageNumber++;
                    }

                    list.Add(new PagingVariableGroup(variableGroup, pageNumber));

                    isFirst = false;
                }

                DataCache.AddCachedObject(PagingVariableGroupDataCacheKey, list);
            }

            return DataCache.GetCachedObject<List<PagingVariableGroup>>(PagingVariableGroupDataCacheKey);
        }
    }

    /// <summary>
    /// Call this after group order or break flags change so the next read renumbers the pages.
    /// </summary>
    public void ClearPagingVariableGroupCache()
    {
        DataCache.Remove(PagingVariableGroupDataCacheKey);
    }

    private void Page_Load(object sender, System.EventArgs e)
    {
        if (IsPostBack)
        {
            // On postback the posted checkbox state becomes the stored preference.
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
        var completionStatus = Entity.GetVariableGroupDataCompletionStatus(variableGroup.VariableGroupId);

        // NoDataAndComplete counts as complete and NoDataAndIncomplete counts as incomplete. Any
        // other status maps to the "Unknown" resource key.
        if (completionStatus == DataCompletionStatus.Complete || completionStatus == DataCompletionStatus.NoDataAndComplete)
        {
            return "Complete";
        }

        if (completionStatus == DataCompletionStatus.Incomplete || completionStatus == DataCompletionStatus.NoDataAndIncomplete)
        {
            return "InComplete";
        }

        return "Unknown";
    }

    protected void ListView_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        if (e.CommandName == "SelectVariableGroup")
        {
            var page = Page as UpdateEntityBasePage;

            // Navigation happens only when both validations pass; otherwise the page, the
            // selection and the event are all left alone.
            if (page.PerformValidate() && page.OnValidate())
            {
                // The first data key of the clicked item is the group id.
                var variableGroupId = ControlUtils.GetDataKey<int>(ListView, e.Item, 0);

                // The clicked group's page number comes from the numbered list, not from the group
                // itself.
                var pagingVariableGroup = VariableGroups.Where(vg => vg.VariableGroupId == variableGroupId).SingleOrDefault();

                int oldPageNumber = PageNumber.Value;

                PageNumber = pagingVariableGroup.PageNumber;
                SelectedVariableGroupId = variableGroupId;

                // Rebinding after the state change lets the list reflect the new selection.
                ReDataBind();

                if (NewPage != null)
                {
                    // The event carries the old page, the new page and the chosen group id.
                    TableOfContentsEventArgs eventArgs = new TableOfContentsEventArgs(oldPageNumber, pagingVariableGroup.PageNumber, variableGroupId);
                    NewPage(this, eventArgs);
                }
            }
        }
    }

    protected void AttributesTocLink_Click(object sender, EventArgs e)
    {
        var page = Page as UpdateEntityBasePage;

        if (page.PerformValidate() && page.OnValidate())
        {

            var oldPageNumber = PageNumber.Value;

            // The attributes entry always sits on page 1 with no selected group, and its event
            // reports group id 0.
            PageNumber = 1;
            SelectedVariableGroupId = null;

            ReDataBind();

            if (NewPage != null)
            {
                TableOfContentsEventArgs eventArgs = new TableOfContentsEventArgs(oldPageNumber, 1, 0);
                NewPage(this, eventArgs);
            }
        }
    }
}
