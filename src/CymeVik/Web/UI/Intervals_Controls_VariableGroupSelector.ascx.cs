/*
 * Lists the latest published data-entry variable groups and lets the user attach them to the
 * Interval being edited. GetListDataSource marks each cached group row with the interval's usage,
 * subject-entry flag and data presence. The checkbox handlers apply each change to the entity as
 * it happens: adding or removing groups and setting the subject-entry flag. That is why Save has
 * nothing to do.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;

using CymeVik.Core.Value;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Variables;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

namespace CymeVik.Web.UI
{

    public partial class Intervals_Controls_VariableGroupSelector
        : UpdateEntityUserControl<Interval>
    {

		public override void DataBind()
		{
            // The source is rebuilt on every bind, so the row flags follow the entity's current
            // groups.
            ListView.DataSource = GetListDataSource();
			base.DataBind();
		}


		public override void Save()
		{
		}

		protected void AllowSubjectsToEnter_OnCheckedChanged(object sender, EventArgs e)
		{
			var checkBox = (CheckBox) sender;
			// Events from disabled checkboxes are ignored, so their state never changes the
			// entity.
			if (!checkBox.Enabled) return;

			var variableGroupId = ListView.GetDataKey<int>(sender, 0);
			Entity.SetAllowSubjectsToEnterData(variableGroupId, checkBox.Checked);
		}

        /// <summary>
        /// For example, a group the interval lacks gets IsUsed, AllowSubjectsToEnterData and
        /// HasData all false. A group the interval has takes its two flags from the interval's row.
        /// </summary>
        protected List<VariableGroupLinkDataSet.VariableGroupRow> GetListDataSource()
        {
            var latestPublishedVariableGroups = 
                DataCache.GetCachedObject<int, int, VariableGroupLinkDataSet.VariableGroupDataTable>(VariableGroupsDataLoaders.
                        GetLatestPublishedDataEntryVariableGroups);

            var interval = Entity;
            var result = new List<VariableGroupLinkDataSet.VariableGroupRow>(latestPublishedVariableGroups.Count);
            foreach (var variableGroupRow in latestPublishedVariableGroups)
            {
                var intervalVariableGroupRow = interval.GetVariableGroupRow(variableGroupRow.VariableGroupId);

                variableGroupRow.IsUsed = intervalVariableGroupRow != null;
                variableGroupRow.AllowSubjectsToEnterData = intervalVariableGroupRow != null && intervalVariableGroupRow.AllowSubjectsToEnterData;
                variableGroupRow.HasData = intervalVariableGroupRow != null && intervalVariableGroupRow.HasData;
                result.Add(variableGroupRow);
            }
            return result;
        }

		protected void IncludeVariableGroup_OnCheckedChanged(object sender, EventArgs e)
		{
			var checkBox = (CheckBox) sender;
			if (!checkBox.Enabled) return;

			var listViewItem = (ListViewDataItem<VariableGroupLinkDataSet.VariableGroupRow>) checkBox.NamingContainer;

			var variableGroupId = ListView.GetDataKey<int>(listViewItem, 0);

            if (checkBox.Checked)
            {
				// CategoryId comes from the same cached list; Single throws if that list lacks the
				// id or holds it twice.
				Entity.AddVariableGroup(variableGroupId, DataCache.GetCachedObject<int, int, VariableGroupLinkDataSet.VariableGroupDataTable>(
					VariableGroupsDataLoaders.GetLatestPublishedDataEntryVariableGroups).Single(vg => vg.VariableGroupId == variableGroupId).CategoryId);
            }

            if (!checkBox.Checked)
            {
				Entity.DeleteVariableGroup(variableGroupId);
            }
		}


		protected bool CanUnselect(VariableGroupLinkDataSet.VariableGroupRow variableGroupRow)
		{
			// Can always toggle a new IVG on or off.
			if (!variableGroupRow.IsUsed)
			{
				return true;
			}

			// Cannot toggle off (since it was already toggled on) if it has data.
			if (variableGroupRow.HasData)
			{
				return false;
			}

			// If it toggled on but it does not have any data attached, will still prevent
			// toggling off if it is used in a calculation.
			var isUsedInCalculation =	Entity.IsVariableGroupUsedInIntervalOrScreeningExpression(variableGroupRow.VariableGroupId);
			return !isUsedInCalculation;
		}

    }

}
