/*
 * Edits an interval's list of variable settings through a list view that binds one row to each
 * setting. Each row's dropdown, text box and check box handlers find their setting through the
 * row's data key with GetIntervalVariableSetting and write straight into the entity. The new
 * button adds a blank row with VariableId 0, the DeleteItem command removes a row by key, and
 * OnPreRender rebinds the list to the entity's current settings. Variable choices come from the
 * variable groups attached to the interval, filtered by type and cached per instance. Save only
 * renumbers the display orders.
 */
using CymeVik.Common.Core;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.Intervals;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Variables;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.App_Code;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;

public class Intervals_Controls_IntervalVariableSettings : UpdateEntityUserControl<CymeVik.Business.IntervalsNS.Interval>
{
	/// <summary>
	/// Filled on the first GetVariableDefinitions call, and nothing here resets it afterwards.
	/// </summary>
	private IList<IVariableExt> _variableDefinitions;

	protected CymeVik.Web.UI.Controls.Buttons.NewButton NewVariableSettingButton;
	protected CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;
	protected IntervalVariableAttributesListView AttributesListView;
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox DisplayOrder;
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox Heading;
	protected DropDownList VariableId;
	protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox DisplayInListCheckBox;
	protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox DisplayOnTimelineCheckBox;
	protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox PrimaryKeyCheckBox;
	protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox OpenDateCheckBox;
	protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox CloseDateCheckBox;

	/// <summary>
	/// Builds the dropdown options for one row: variables not merged into any setting, plus the
	/// row's own variable so it stays selectable. With definitions 5, 7 and 9 and settings merged
	/// on 5 and 7, the row holding 7 gets 7 and 9. The placeholder with value 0 matches the
	/// VariableId 0 given to new rows.
	/// </summary>
	protected IList<NameValue> VariablesForNew(int thisRowVariableId)
	{
		var variableSettings = Entity.IntervalVariableSettings;

		var returnVal = GetVariableDefinitions()
			.Where(v => v.VariableId == thisRowVariableId || variableSettings.All(s => s.VariableIdMerged != v.VariableId))
			.Select(v => new NameValue(v.Name, v.VariableId)).ToList();

		returnVal.Insert(0, new NameValue("Select a variable", 0));

		return returnVal;
	}

	public override void Save()
	{
		// Row edits are already applied by the change handlers, so Save only needs to normalise
		// the display orders.
		Entity.ResetVariableSettingsDisplayOrders();
	}

	override protected void OnPreRender(EventArgs e)
	{
		base.OnPreRender(e);
		if (Entity != null)
		{
			AttributesListView.DataSource = Entity.IntervalVariableSettings;
			AttributesListView.DataBind();
		}
	}

	protected void NewVariableSettingButton_Click(object sender, EventArgs e)
	{
		// Renumbering runs before the maximum is taken below.
		Save();

		// Only one unassigned row may exist at a time, so a second click adds nothing while a row
		// with VariableId 0 remains.
		if (Entity.IntervalVariableSettings.Any(v => v.VariableId == 0))
		{
			return;
		}

		// An empty list starts at 1; otherwise the new row goes one past the highest order, so a
		// maximum of 3 gives 4.
		var maxDisplayOrder = (Entity.IntervalVariableSettings.Count == 0) ? 1 : (Entity.IntervalVariableSettings.Max(v => v.DisplayOrder) + 1);
		Entity.AddVariableSetting(new IntervalVariableSetting
		{
			IntervalVariableSettingId = 0,
			VariableId = 0,
			PrimaryKey = true,
			DisplayInList = true,
			DisplayOnTimeline = true,
			Heading = "",
			DisplayOrder = maxDisplayOrder
		});
		AttributesListView.DataSource = Entity.IntervalVariableSettings;
		ReDataBind();
	}

	protected void Page_Load(object sender, EventArgs e)
	{
		// WebForms does not keep event subscriptions across postbacks, so the handler is attached
		// on every load.
		AttributesListView.ItemCommand += AttributesListView_ItemCommand;
	}

	private void AttributesListView_ItemCommand(object sender, ListViewCommandEventArgs e)
	{
		if (e.CommandName == "DeleteItem")
		{
			// The key is read as Identity and cast to int for DeleteVariableSetting, and the list
			// is rebound at once so the removed row disappears in this response.
			var variableId = AttributesListView.GetDataKey<Identity>(e.Item, 0);

			Entity.DeleteVariableSetting((int)variableId);
			AttributesListView.DataSource = Entity.IntervalVariableSettings;
			AttributesListView.DataBind();
		}
	}

	protected void VariableId_OnSelectedIndexChanged(object sender, EventArgs e)
	{
		var dropDown = (DropDownList)sender;
		var selectedValue = TypeConvert.ChangeType<int>(dropDown.SelectedValue);
		var physicalSetting = GetIntervalVariableSetting(sender);
		// The selected value is written to VariableIdMerged, which VariablesForNew reads to hide
		// variables already in use; choosing the placeholder stores 0.
		physicalSetting.VariableIdMerged = selectedValue;
	}

	protected void DisplayOrder_TextChanged(object sender, EventArgs e)
	{
		var textBox = (TextBox)sender;
		int displayOrder;
		var physicalSetting = GetIntervalVariableSetting(sender);
		// Empty or unparsable text, such as "x", stores 0 instead of raising an error.
		physicalSetting.DisplayOrder = int.TryParse(textBox?.Text, out displayOrder) ? displayOrder : 0;
	}

	protected void Heading_TextChanged(object sender, EventArgs e)
	{
		var textBox = (TextBox)sender;
		GetIntervalVariableSetting(sender).Heading = textBox?.Text;
	}

	protected void DisplayInListCheckBox_OnCheckedChanged(object sender, EventArgs e)
	{
		var checkBox = (CheckBox)sender;
		GetIntervalVariableSetting(sender).DisplayInList = checkBox.Checked;
	}

	protected void DisplayOnTimelineCheckBox_OnCheckedChanged(object sender, EventArgs e)
	{
		var checkBox = (CheckBox)sender;
		GetIntervalVariableSetting(sender).DisplayOnTimeline = checkBox.Checked;
	}

	protected void PrimaryKeyCheckBox_OnCheckedChanged(object sender, EventArgs e)
	{
		var checkBox = (CheckBox)sender;
		GetIntervalVariableSetting(sender).PrimaryKey = checkBox.Checked;
	}

	protected void OpenDateCheckBox_OnCheckedChanged(object sender, EventArgs e)
	{
		var checkBox = (CheckBox)sender;
		GetIntervalVariableSetting(sender).CustomEntityOpenDate = checkBox.Checked;
	}

	protected void CloseDateCheckBox_OnCheckedChanged(object sender, EventArgs e)
	{
		var checkBox = (CheckBox)sender;
		GetIntervalVariableSetting(sender).CustomEntityCloseDate = checkBox.Checked;
	}

	private IntervalVariableSetting GetIntervalVariableSetting(object sender)
	{
		// The row key comes from the control that raised the event, and an unknown key throws
		// instead of dropping the edit.
		var intervalVariableId = AttributesListView.GetDataKey<int>(sender, 0);
		var returnVal = Entity.GetVariableSetting(intervalVariableId);
		if (returnVal == null)
		{
			throw new Exception("Could not find setting that was selected for IntervalDisplayVariableId: " + intervalVariableId);
		}
		return returnVal;
	}

	private IEnumerable<IVariableExt> GetVariableDefinitions()
	{
		if (_variableDefinitions == null)
		{
			// Groups are ordered by display order, so variables are listed group by group in that
			// order.
			var variableGroupIds = Entity.IntervalVariableGroupSet.DataTable
				.OrderBy(v => v.DisplayOrder)
				.Select(v => v.VariableGroupIdentity)
				.ToList();

			// With no groups the manager is not called, and the cache holds an empty list.
			if (variableGroupIds.Count == 0)
			{
				_variableDefinitions = new List<IVariableExt>();
			}
			else
			{
				var variables = VariableGroupManager.GetVariableGroups(variableGroupIds, null).SelectMany(vg => vg.Variables);
				_variableDefinitions = variables
					.Where(v => v.VariableType.IsCategorical() || v.VariableType == VariableType.Checkbox || v.VariableType == VariableType.Date || v.VariableType == VariableType.Numeric || v.VariableType == VariableType.Text)
					.ToList();
			}
		}
		return _variableDefinitions;
	}

	/// <summary>
	/// Only date variables qualify, and only when the interval allows it: the open date requires
	/// HistoryTrackingType None, and the close date requires Closable. A null id returns false, and
	/// SingleOrDefault throws if two definitions share an id.
	/// </summary>
	protected bool EnableOpenAndCloseDate(int? variableId, bool openDate)
	{
		if (variableId == null)
		{
			return false;
		}
		if (openDate)
		{
			if (Entity.HistoryTrackingType != HistoryTrackingType.None)
			{
				return false;
			}
		}
		else
		{
			if (!Entity.Closable)
			{
				return false;
			}
		}

		var variableInfo = GetVariableDefinitions().SingleOrDefault(v => v.VariableId == variableId);
		return variableInfo != null && variableInfo.VariableType == VariableType.Date;
	}
}
