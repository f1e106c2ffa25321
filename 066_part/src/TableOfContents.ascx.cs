/*
 * Shows the variable groups of a panel-item provider as a table of contents split into pages.
 * Groups are numbered into pages on first use and cached under one key, while the current page
 * number lives in view state. Selecting a group validates the hosting page, moves to that group's
 * page, rebinds, and raises NewPage with the old and new page numbers. On postbacks the
 * actions-menu checkbox is copied into the user's preference.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using CymeVik.Business.Variables;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI.Variables;
using CymeVik.Common.Core.Enums;

public partial class VariableGroups_Controls_TableOfContents : EntityUserControl<IVariablePanelItemProvider>, IListUserControl
{
    #region Constants
    private const string PagingVariableGroupDataCacheKey = "PagingVariableGroup";
    #endregion
    
    #region Controls
    protected CheckBox ShowActionsMenuCheckBox;
    protected ListView ListView;
    #endregion

    public new event EventHandler<TableOfContentsEventArgs> NewPage;

    public int? PageNumber
    {
        get { return (int?)ViewState["PageNumber"]; }
        set
        {
            ViewState["PageNumber"] = value;
        }
    }

    public int? SelectedVariableGroupId { get; set; }

    protected IList<PagingVariableGroup> VariableGroups
    {
        get
        {
            // Pages are computed once and then served from the cache. Call
            // ClearPagingVariableGroupCache when the groups change so they are numbered again.
            if (DataCache.Contains(PagingVariableGroupDataCacheKey) == false)
            {
                var pagingVariableGroups = new List<PagingVariableGroup>();
                int pageNumber = 1;
                bool isFirst = true;
                foreach (var variableGroup in Entity.GetVariableGroups())
                {
                    // A page break opens a new page except on the first group, so numbering always
                    // starts at 1. For example, breaks before groups 1 and 3 of four give pages 1,
                    // 1, 2, 2.
                    if(variableGroup.HasPageBreakBefore && isFirst == false)
                    {
                        pageNumber++;
                    }

                    pagingVariableGroups.Add(new PagingVariableGroup(variableGroup, pageNumber));
                    
                    isFirst = false;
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

    private void Page_Load(object sender, EventArgs e)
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
        DataCompletionStatus completionStatus = Entity.GetVariableGroupDataCompletionStatus(variableGroup.VariableGroupId);
        // Complete and not-required-with-children map to "Complete", empty and
        // not-complete-with-children map to "InComplete", and every other status maps to
        // "Unknown".
        if (completionStatus == DataCompletionStatus.Complete ||
            completionStatus == DataCompletionStatus.NotRequiredWithChildren)
        {
            return "Complete";
        }
        else if (completionStatus == DataCompletionStatus.Empty ||
            completionStatus == DataCompletionStatus.NotCompleteWithChildren)
        {
            return "InComplete";
        }
        else
        {
            return "Unknown";
        }
    }

    protected void ListView_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        if (e.CommandName == "SelectVariableGroup")
        {
            UpdateEntityBasePage page = Page as UpdateEntityBasePage; 
            // The hosting page must be an UpdateEntityBasePage. The move happens only if both
            // validation steps pass, so the user stays on the current page while input is invalid.
            if (page.PerformValidate() && page.OnValidate())
            {
                int variableGroupId = ControlUtils.GetDataKey<int>(ListView, e.Item);

                var variableGroup = VariableGroups.Where(vg => vg.VariableGroupId == variableGroupId).SingleOrDefault();

                // Read before PageNumber is overwritten so the event can report the page the user
                // left. PageNumber must already be set at this point.
                var previousPageNumber = PageNumber.Value;
                PageNumber = variableGroup.PageNumber;
                SelectedVariableGroupId = variableGroupId;

                ReDataBind();

                if (NewPage != null)
                {
                    var args = new TableOfContentsEventArgs(previousPageNumber, variableGroup.PageNumber, variableGroupId);
                    NewPage(this, args);
                }
            }
        }
    }
}
