/*
 * Builds one wrapper div per variable group during data binding: an anchor, the heading, the
 * explicit-layout panel and the header template, then the remaining variables, then the footer.
 * The explicit-layout panel is bound first and shares this panel's variable list. Variables it has
 * placed are removed from that list, and the rest continue its numbering. What remains is rendered
 * as one MatrixTable or as individual VariablePanels. IsValid may disable validators, and Render
 * turns them all back on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Variables;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore
{
	/// <summary>
	/// Displays variable panels for a variable group.
	/// </summary>
	public class VariableGroupPanel : CompositeDataBoundControl
	{
		public DataEntryPanelDisplayContext DisplayContext { get; private set; }

		/// <summary>
		/// A group marked not collected is always valid. If no answer control holds a value and
		/// there are no subject data-entry group ids, every validator is switched off and the group
		/// counts as valid. Otherwise it is valid only when every answer control reports valid.
		/// </summary>
		public bool IsValid { get {
			//Need to handle special case where Variable group is set to Not collected.
			//need to disable all required validators or they won't save.
			if (this.DisplayContext.ItemProvider.IsVariableGroupNotCollected(this.VariableGroup.VariableGroupId))
			{
				return true;
			}

			IList<AnswerControl> answerControls = ControlUtils.FindAllControls<AnswerControl>(this);
			bool hasValue = false;
			bool isValid = true;
			foreach (AnswerControl ac in answerControls)
			{
				if (!string.IsNullOrEmpty(ac.Value.Value))
				{
					hasValue = true;
				}
			}

			bool isNewForms = this.DisplayContext.SubjectDataEntryVariableGroupIds.Count > 0;

			if (!hasValue && !isNewForms)
			{
				//Turn off the validators or they will cause it not to save.
				foreach (BaseValidator validator in ControlUtils.FindAllChildren<BaseValidator>(this))
				{
					validator.Enabled = false;
				}
			}
			else
			{
				foreach (AnswerControl ac in answerControls)
				{
					if (!ac.IsValid)
					{
						isValid = false;
					}
				}
			}
			return isValid;
		}}
		public IVariableGroupExt VariableGroup { get; }
		protected bool ReadOnly { get; private set; }
		/// <summary>
		/// Loaded once and passed by reference to the explicit-layout panel, so removals made here
		/// affect the same list it indexed.
		/// </summary>
		private List<VariablePanelVariable> _variablePanelVariables;

		public VariableGroupPanel(bool isFirstVariableGroup,DataEntryPanelDisplayContext displayContext,IVariableGroupExt variableGroup,bool readOnly)
		{
			DisplayContext = displayContext;
			VariableGroup = variableGroup;
			ReadOnly = readOnly;

			// Groups other than the first on the page get a forced page break when the group asks
			// for one.
			if (variableGroup.HasPageBreakBefore && !isFirstVariableGroup)
			{
				this.Style["\tpage-break-before"] = "always";
			}
		}

		public VariablePanel CreateVariablePanel(VariablePanelVariable variable)
		{
			VariablePanel variablePanel = new VariablePanel(DisplayContext, variable, ReadOnly);
			variablePanel.DataBind();

			return variablePanel;
		}

		protected override int CreateChildControls(IEnumerable dataSource, bool dataBinding)
		{
			if (dataBinding)
			{
				// The counter is reset before this group creates any VariablePanel.
				VariablePanel.NextPanelNumber = 0;
				// A signed group is forced read-only outside preview; this must happen before
				// ReadOnly is handed to any child panel.
				if (this.DisplayContext.ItemProvider.IsVariableGroupSigned(VariableGroup.VariableGroupId) && !this.DisplayContext.Preview)
				{
					this.ReadOnly = true;
				}
				List<VariablePanelVariable> variablePanelVariables = VariablePanelVariables;

				Panel panel = CreateVariableGroupPanelDiv();
				Controls.Add(panel);

				panel.Controls.Add(CreateVariableGroupHeading(VariableGroup));
				// This opening div is closed by the final literal "</div>" after the footer.
				panel.Controls.Add(new LiteralControl("<div class='Variables'>"));
				VariableGroupExplicitLayoutPanel explicitLayoutPanel = CreateExplicitLayoutPanel();

				panel.Controls.Add(explicitLayoutPanel);

				panel.Controls.Add(new LiteralControl(VariableGroup.LayoutTemplateHeader));

				// Variables already placed by the explicit layout are removed so they are not
				// rendered twice.
				variablePanelVariables.RemoveAll(v => explicitLayoutPanel.RenderedVariables.Select(rv => rv.VariableId).Contains(v.Variable.VariableId));

				// Renumbering happens only when the explicit layout placed something, continuing
				// from its last number; otherwise existing sequence numbers stand.
				if (explicitLayoutPanel.RenderedVariables.Count > 0)
				{
					int seqNumber = explicitLayoutPanel.SequenceNumber;
					foreach (VariablePanelVariable variablePanelVariable in variablePanelVariables)
					{
						seqNumber = VariablePanelUtils.GetSequenceNumber(this.VariableGroup, variablePanelVariable.Variable, seqNumber);
						variablePanelVariable.SequenceNumber = seqNumber;
					}
				}

				// In matrix groups, MatrixTable receives the whole remaining list and decides per
				// variable between table rows and plain panels.
				if (VariableGroup.LayoutTemplateType == LayoutTemplateType.Matrix)
				{
					MatrixTable matrixTable = new MatrixTable(DisplayContext, this, ReadOnly)
						{
							Variables = variablePanelVariables
						};
					matrixTable.DataBind();
					panel.Controls.Add(matrixTable);
				}
				else
				{
					foreach (VariablePanelVariable variablePanelVariable in variablePanelVariables)
					{
						// True whenever the variable's layout type is anything other than
						// UseVariableGroup; only then is its panel wrapped in the group's override
						// header and footer.
						bool useGroupLayout = variablePanelVariable.Variable.LayoutTemplateType != LayoutTemplateType.UseVariableGroup;
                        
						if (useGroupLayout && !String.IsNullOrEmpty(VariableGroup.LayoutTemplateOverrideHeader))
						{
							panel.Controls.Add(new LiteralControl(VariableGroup.LayoutTemplateOverrideHeader));
						}

						panel.Controls.Add(CreateVariablePanel(variablePanelVariable));

						if (useGroupLayout && !String.IsNullOrEmpty(VariableGroup.LayoutTemplateOverrideFooter))
						{
							panel.Controls.Add(new LiteralControl(VariableGroup.LayoutTemplateOverrideFooter));
						}
					}
				}

				panel.Controls.Add(new LiteralControl("<div class='ClearLeft'></div>"));
				panel.Controls.Add(new LiteralControl("<div class='ClearRight'></div>"));
				panel.Controls.Add(new LiteralControl(VariableGroup.LayoutTemplateFooter));
				panel.Controls.Add(new LiteralControl("</div>"));

				// The count excludes variables placed by the explicit layout.
				return variablePanelVariables.Count;
			}

			return 0;
		}

		/// <summary>
		/// This undoes any disabling done in IsValid, so the page always renders with validators
		/// enabled.
		/// </summary>
		protected override void Render(HtmlTextWriter writer)
		{
			foreach (BaseValidator validator in ControlUtils.FindAllChildren<BaseValidator>(this))
			{
				validator.Enabled = true;
			}

			base.Render(writer);
		}

		private List<VariablePanelVariable> VariablePanelVariables
		{
			get
			{
				if (_variablePanelVariables == null) { _variablePanelVariables = DisplayContext.ItemProvider.GetVariableGroupVariables(VariableGroup); }
				return _variablePanelVariables;
			}
		}


		/// <summary>
		/// The heading is always added but hidden when the group name is not displayed.
		/// </summary>
		private static Panel CreateVariableGroupHeading(IVariableGroupExt variableGroup)
		{
			Panel result = new Panel
			{
				Visible = variableGroup.IsNameDisplayed,
				CssClass = "VariableGroupHeading",
				Controls = { new LiteralControl("<div class='VariableGroupName'>" + variableGroup.VariableGroupName + "</div>") },
			};

			return result;
		}

		private VariableGroupExplicitLayoutPanel CreateExplicitLayoutPanel()
		{
			// It is bound immediately so that RenderedVariables and SequenceNumber are ready when
			// CreateChildControls reads them.
			VariableGroupExplicitLayoutPanel explicitLayoutPanel = new VariableGroupExplicitLayoutPanel(DisplayContext, VariableGroup, VariablePanelVariables, ReadOnly);
			explicitLayoutPanel.DataBind();

			return explicitLayoutPanel;
		}

		private Panel CreateVariableGroupPanelDiv()
		{
			Panel panel = new Panel { CssClass = "VariableGroupPanel " + VariableGroup.CssClass };
			panel.Attributes["VariableGroupId"] = VariableGroup.VariableGroupId.ToString(CultureInfo.InvariantCulture);

			// anchor will be used to jump to this variable group when validation fails
			string anchorTag = $"<a name='vgid{VariableGroup.VariableGroupId.ToString(CultureInfo.InvariantCulture)}'></a>";
			panel.Controls.Add(new LiteralControl(anchorTag));

			return panel;
		}
	}
}
