/*
 * Shows every latest published data-entry variable group as a row, so the user can attach groups
 * to an Interval and set per-group options. GetListDataSource filters and orders the cached groups
 * and merges in the interval's own settings for each group. An int.MaxValue display order marks an
 * unattached group. The checkbox and text-box handlers write each change straight into the entity
 * as the event fires, which is why Save does nothing. CanUnselect decides whether an attached
 * group may be removed, based on whether it has data or is referenced by the interval's
 * expressions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Business.IntervalsNS;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Value;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Security;

public class Intervals_Controls_VariableGroupSelector : UpdateEntityUserControl<Interval>
{
    protected CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;
    protected CymeVik.Web.UI.App_Code.VariableGroupListView ListView;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox RewardPoints;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox DisplayOrder;

    public override void DataBind()
    {
        // The data source must be set before base.DataBind, which binds the list view to it.
        ListView.DataSource = GetListDataSource();
        base.DataBind();
    }

    /// <summary>
    /// Left empty because the event handlers below already apply every change to the entity.
    /// </summary>
    public override void Save()
    {
    }

    protected void AllowSubjectsToEnter_OnCheckedChanged(object sender, EventArgs e)
    {
        CheckBox checkbox = (CheckBox) sender;
        if (!checkbox.Enabled)
        {
            // A disabled checkbox is ignored so its state is never written to the entity.
            return;
        }

        // If the days to complete was not already set, lets set it to the interval range. 
        if (Entity.EncounterSubjectCreateDays == -1)
        {
            // -1 means unset; the days come from converting the interval's RangeAfter in its
            // RangeTimeUnit.
            Entity.EncounterSubjectCreateDays = TimeUnitUtils.ConvertToDays(
                Entity.RangeAfter,
                Entity.RangeTimeUnit);
        }

        // Reads the variable group id from the data key of the list item holding the checkbox.
        int variableGroupId = ListView.GetDataKey<int>(sender, 0);
        Entity.SetAllowSubjectsToEnterData(variableGroupId, checkbox.Checked);
    }

    protected void DisplayOrder_OnTextChanged(object sender, EventArgs e)
    {
        TextBox textbox = (TextBox) sender;
        int variableGroupId = ListView.GetDataKey<int>(sender, 0);

        double displayOrder;
        // Text that does not parse, including empty text, sets the order to 0; "2.5" sets 2.5.
        if (double.TryParse(textbox?.Text, out displayOrder))
        {
            Entity.SetNewIntervalDisplayOrder(variableGroupId, displayOrder);
        }
        else
        {
            Entity.SetNewIntervalDisplayOrder(
                variableGroupId, 
                0);
        }
    }

    protected void RewardPoints_OnTextChanged(object sender, EventArgs e)
    {
        TextBox textbox = (TextBox) sender;
        int variableGroupId = ListView.GetDataKey<int>(sender, 0);

        int rewardPoints;

        if (!int.TryParse(textbox?.Text, out rewardPoints))
        {
            // Empty or non-numeric text is stored as 0 reward points.
            rewardPoints = 0;
        }

        Entity.SetRewardPoints(variableGroupId, rewardPoints);
    }

    protected List<VariableGroupLinkDataSet.VariableGroupRow> GetListDataSource()
    {
        // Pulled from the data cache through the published-group loader, shared with
        // IncludeVariableGroup_OnCheckedChanged.
        VariableGroupLinkDataSet.VariableGroupDataTable allPublishedEntryVariableGroups
            = DataCache.GetCachedObject<int, int, VariableGroupLinkDataSet.VariableGroupDataTable>(
                VariableGroupsDataLoaders.GetLatestPublishedDataEntryVariableGroups);
        Interval entity = Entity;
        IntervalType intervalType = entity.IntervalType;
        ProjectValue project = Project;

        // Sorted by category, then by the group's own display order, which fixes the numbering
        // assigned below.
        var orderedVariableGroupList = allPublishedEntryVariableGroups
            .OrderBy(vg => vg.CategoryId)
            .ThenBy(vg => vg.DisplayOrder);

        List<VariableGroupLinkDataSet.VariableGroupRow> listDataSource =
            new List<VariableGroupLinkDataSet.VariableGroupRow>(allPublishedEntryVariableGroups.Count);

        // Incremented only for rows that pass both filters, so shown rows are numbered 1, 2, 3
        // with no gaps.
        int currentProjectOrder = 1;

        foreach(VariableGroupLinkDataSet.VariableGroupRow variableGroup in orderedVariableGroupList)
        {
            // Only show Encounter Variable Groups on custom entity intervals.
            if (intervalType == IntervalType.CustomEntity && variableGroup.CategoryId != 3)
            {
                continue;
            }

            // Only show non-encounter variable groups if double data entry and versioning are off.
            if (variableGroup.CategoryId != 3 &&
                (project.AllowDoubleDataEntry || project.UseVersioning))
            {
                continue;
            }

            // Null when the group is not attached to this interval.
            VariableGroupLinkDataSet.VariableGroupRow intervalVariableGroup = entity.GetVariableGroupRow(variableGroup.VariableGroupId);

            variableGroup.ProjectDisplayOrder = currentProjectOrder++;

            if (intervalVariableGroup != null)
            {
                variableGroup.AllowSubjectsToEnterData = intervalVariableGroup.AllowSubjectsToEnterData;
                variableGroup.HasData = intervalVariableGroup.HasData;
                variableGroup.IntervalDisplayOrder = intervalVariableGroup.DisplayOrder;
                variableGroup.IsUsed = true;
                // Points are copied only for category 3 rows whose interval value is not null; all
                // others get 0.
                variableGroup.RewardPoints = variableGroup.CategoryId == 3 && !intervalVariableGroup.IsRewardPointsNull()
                    ? intervalVariableGroup.RewardPoints
                    : 0;
            }
            else
            {
                variableGroup.AllowSubjectsToEnterData = false;
                variableGroup.HasData = false;
                // int.MaxValue marks the row as unattached; GetIntervalDisplayOrder shows it as
                // blank.
                variableGroup.IntervalDisplayOrder = int.MaxValue;
                variableGroup.IsUsed = false;
                variableGroup.RewardPoints = 0;
            }


            listDataSource.Add(variableGroup);
        }

        return listDataSource;
    }

    protected string GetRewardPointsValue(VariableGroupLinkDataSet.VariableGroupRow containerItem)
    {
        // A null value renders as an empty box instead of "0".
        return containerItem.IsRewardPointsNull() ? "" : containerItem.RewardPoints.ToString();
    }

    protected string GetIntervalDisplayOrder(VariableGroupLinkDataSet.VariableGroupRow containerItem)
    {
        // Tolerance comparison against the int.MaxValue sentinel set for unattached rows.
        if (Math.Abs(
                containerItem.IntervalDisplayOrder -
                (double)int.MaxValue
            ) < .0001) // means it is not used
        {
            return "";
        }

        // Invariant culture keeps a decimal point, so 2.5 renders as "2.5".
        return containerItem.IntervalDisplayOrder.ToString(
            System.Globalization.CultureInfo.InvariantCulture);
    }

    protected void IncludeVariableGroup_OnCheckedChanged(object sender, EventArgs e)
    {
        CheckBox checkBox = (CheckBox) sender;
        if (!checkBox.Enabled)
        {
            return;
        }

        ListViewDataItem<VariableGroupLinkDataSet.VariableGroupRow> containerItem =
            (ListViewDataItem<VariableGroupLinkDataSet.VariableGroupRow>) checkBox.NamingContainer;
        int variableGroupId = ListView.GetDataKey<int>(containerItem, 0);

        if (checkBox.Checked)
        {
            VariableGroupLinkDataSet.VariableGroupDataTable allLatestDataEntryVariableGroups
                = DataCache.GetCachedObject<int, int, VariableGroupLinkDataSet.VariableGroupDataTable>(
                    VariableGroupsDataLoaders.GetLatestPublishedDataEntryVariableGroups);

            // Single throws if the id matches no cached row or more than one.
            VariableGroupLinkDataSet.VariableGroupRow selectedVariableGroup =
                allLatestDataEntryVariableGroups.Single(
                    vg => vg.VariableGroupId == variableGroupId);

            // The category found in the cached row is passed along with the id.
            Entity.AddVariableGroup(variableGroupId, selectedVariableGroup.CategoryId);
        }

        if (!checkBox.Checked)
        {
            Entity.DeleteVariableGroup(variableGroupId);
        }
    }

    /// <summary>
    /// Unattached rows may always be unchecked; attached ones only when they have no data and no
    /// expression of the interval refers to them.
    /// </summary>
    protected bool CanUnselect(VariableGroupLinkDataSet.VariableGroupRow variableGroupRow)
    {
        if (!variableGroupRow.IsUsed)
        {
            return true;
        }

        if (variableGroupRow.HasData)
        {
            //Can't remove these variable groups while they have data.
            return false;
        }

        return !Entity.IsVariableGroupUsedInIntervalOrScreeningExpression(
            variableGroupRow.VariableGroupId);
    }

    /// <summary>
    /// Maps category ids 1 to 3 to display names; any other id shows "Unknown".
    /// </summary>
    protected string GetCategoryName(int categoryId)
    {
        switch (categoryId)
        {
            case 1:
                return "Subject";
            case 2:
                return "Project";
            case 3:
                return "Encounter";
            default:
                return "Unknown";
        }
    }
}
