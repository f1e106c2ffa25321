/*
 * Edits an output interval group's name, copying the text box into the entity when saved.
 */
using System.Web.UI;
using CymeVik.Business.IntervalsNS;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core.UserControls;

public class OutputIntervalGroups_Controls_Attributes : UpdateEntityUserControl<OutputIntervalGroup>
{
	protected ValidationSummary ValidationSummary1;
	protected TextBox NameText;

	public override void Save()
	{
		Entity.IntervalGroupName = NameText.Text;
	}
}
