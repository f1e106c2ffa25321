/*
 * Shows the variable groups of the selected project and lets the user narrow them to the groups
 * that contain one variable id. The full list is built once and kept in the page's data cache.
 * Each submit stores either that full list or a filtered copy under a second cache key, then
 * rebinds the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Controls.Input.DataBound;

public partial class Debug_ShowProjectVariableInfo : BasePage, IProjectSelector
{
    #region Control Properties

    #region Protected Properties

    protected System.Web.Profile.DefaultProfile Profile { get { return Context.Profile as System.Web.Profile.DefaultProfile; } }
    protected ASP.global_asax ApplicationInstance { get { return Context.ApplicationInstance as ASP.global_asax; } }

    #endregion

    #region Public Properties

    public ToolbarProjectDrop ProjectDropControl { get { return ToolbarProjectDrop; } }

    #endregion

    #endregion

    #region Event Member Functions

    /// <summary>
    /// Called when the toolbar project selection changes; it only triggers a rebind.
    /// </summary>
    public void OnProjectChanged()
    {
        ReDataBind();
    }

    #endregion

    #region Data Operations

    // Custom caching.

    protected override System.Collections.IDictionary GetDataCacheParameters() { return CymeVik.Web.UI.Core.ContextManager.Current.GetGlobalParameters(); }

    /// <summary>
    /// Holds the list chosen by Submit_Click, read from and replaced in the data cache under its
    /// own key.
    /// </summary>
    protected List<CymeVik.Business.Variables.IVariableGroupExt> FilteredVariableGroups 
    {
        get { return DataCache.GetCachedObject<List<CymeVik.Business.Variables.IVariableGroupExt>>("FilteredVariableGroups"); }
        set { DataCache.ReplaceCachedObject("FilteredVariableGroups", value); }
    }

    protected List<CymeVik.Business.Variables.IVariableGroupExt> VariableGroups
    {
        get 
        {
            // Builds the list on first access only, so later reads reuse the cached groups without
            // calling the manager again.
            if (!DataCache.Contains("VariableGroups"))
            {
                DataCache.AddCachedObject("VariableGroups", GetVariableGroups());
            }
            return DataCache.GetCachedObject<List<CymeVik.Business.Variables.IVariableGroupExt>>("VariableGroups");
        }
    }

    protected List<CymeVik.Business.Variables.IVariableGroupExt> GetVariableGroups()
    {
        // Loads the group summaries first, then reloads each group with its child data, so 20
        // groups cost 21 manager calls.
        List<IVariableGroup> variableGroups = VariableGroupManager.GetAllVariableGroupsInProject(CustomerId, ProjectId.Value, true, false);
        List<IVariableGroupExt> variableGroupsExt = new List<IVariableGroupExt>();
        VariableGroup variableGroup;
        foreach (IVariableGroup group in variableGroups)
        {
            variableGroup = VariableGroupManager.SelectWithChildData(UserId, group.VariableGroupIdentity);
            variableGroupsExt.Add((IVariableGroupExt)variableGroup);
        }
        return variableGroupsExt;
    }

    #endregion

    protected void Submit_Click(object sender, EventArgs e)
    {
        // An empty box means no filter, so every cached group is shown.
        if (VariableId.Text == "")
        {
            FilteredVariableGroups = VariableGroups;
            ReDataBind();
            return;
        }

        int variableId = TypeConvert.ChangeType<int>(VariableId.Text);

        // Keeps a group if any of its variables has this id. For id 7, only groups holding
        // variable 7 remain, and the result may be empty.
        FilteredVariableGroups = VariableGroups.Where(vg => vg.Variables.Select(v => v.VariableId).Contains(variableId)).ToList();
        ReDataBind();
    }
}
