/*
 * Builds the markup for one variable group on a data entry page and decides whether the group's
 * answers are valid. When data-bound, CreateChildControls wraps the group in a div and adds its
 * heading. An explicit layout panel then renders the variables its template places, and the rest
 * are rendered as a matrix or as one VariablePanel each, renumbered if the explicit panel took
 * some. The explicit panel and the loop over the remaining variables share one cached list, so the
 * order of those steps matters. Reading IsValid can disable every validator in the group, and
 * Render turns them all back on before writing output.
 */
namespace CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using Business.Variables;
	using Business.Variables.ValueProcessor;
	using Web.UI.Utils;

	public class VariableGroupPanel : CompositeDataBoundControl
	{
		/// <summary>
		/// Loaded once by VariablePanelVariables and then trimmed in place by CreateChildControls,
		/// so after binding it holds only the variables the explicit layout panel did not render.
		/// </summary>
		private List<VariablePanelVariable> _variablePanelVariables;

		public DataEntryPanelDisplayContext DisplayContext { get; private set; }

		public bool IsValid
		{
			// When the group has data, the result is false as soon as one answer control reports
			// invalid. When it has none, every validator is disabled and the result is true;
			// Render undoes that disabling.
			get
			{
				// Indicates that this variable group was declared 'Not Done' in the Visit Worksheet.
				if (DisplayContext.ItemProvider.IsVariableGroupNotCollected(VariableGroup.VariableGroupId))
					return true;

				// If there are no answer controls with data, all validation controls are disabled.
				IList<AnswerControl> answerControls = ControlUtils.FindAllControls<AnswerControl>(this);
				bool hasData = false;
				foreach (AnswerControl answerControl in answerControls)
				{
					if (!string.IsNullOrEmpty(answerControl.Value.Value))
						hasData = true;
				}

				bool isValid = true;
				// True whenever the display context lists any subject data entry group id, not
				// only ids of this group's children, and that alone keeps validation on.
				bool hasDataForChildVariableGroups = DisplayContext.SubjectDataEntryVariableGroupIds.Count > 0;

				// disable validation controls if there is no data.
				// if there is data for a child var group then dont disable all validation.
				if (!hasData && !hasDataForChildVariableGroups)
				{
					IList<BaseValidator> validationControls = ControlUtils.FindAllChildren<BaseValidator>(this);
					foreach (BaseValidator validationControl in validationControls)
					{
						validationControl.Enabled = false;
					}
				}
				else
				{
					foreach (AnswerControl answerControl in answerControls)
					{
						if (!answerControl.IsValid)
							isValid = false;
					}
				}

				return isValid;
			}
		}

		public IVariableGroupExt VariableGroup { get; private set; }
		protected bool ReadOnly { get; private set; }

		/// <summary>
		/// Class constructor
		/// </summary>
		public VariableGroupPanel(bool isFirstVariableGroup, DataEntryPanelDisplayContext displayContext, IVariableGroupExt variableGroup, bool readOnly)
		{
			DisplayContext = displayContext;
			VariableGroup = variableGroup;
			ReadOnly = readOnly;
			// The page break is added only for groups after the first, so the first group never
			// gets a break before it.
			if (variableGroup.HasPageBreakBefore && !isFirstVariableGroup)
				Style["\tpage-break-before"] = "always";
		}

		/// <summary>
		/// Builds and immediately data-binds one VariablePanel; its constructor takes the next
		/// number from the static counter shared by every VariablePanel.
		/// </summary>
		public VariablePanel CreateVariablePanel(VariablePanelVariable variable)
		{
			VariablePanel v = new VariablePanel(DisplayContext, variable, ReadOnly);
			v.DataBind();
			return v;
		}

		protected override int CreateChildControls(IEnumerable dataSource, bool dataBinding)
		{
			// Controls are built only during data binding; when called otherwise it adds nothing
			// and reports 0 items.
			if (dataBinding)
			{
				// Restarts the static counter shared by all VariablePanel instances, so the
				// Even/Odd classes start again at Even in each group.
				VariablePanel.NextPanelNumber = 0;

				// If the visit has been signed, don't allow edits... render the visit read-only.
				if (DisplayContext.ItemProvider.IsVariableGroupSigned(VariableGroup.VariableGroupId) && !DisplayContext.Preview)
					ReadOnly = true;

				// This is the cached list itself, not a copy, so the RemoveAll below also changes
				// what VariablePanelVariables returns later.
				List<VariablePanelVariable> variables = VariablePanelVariables;

				Panel variableGroupElement = CreateVariableGroupPanelDiv();
				Controls.Add(variableGroupElement);
				variableGroupElement.Controls.Add(CreateVariableGroupHeading(VariableGroup));
                
				variableGroupElement.Controls.Add(new LiteralControl("<div class='Variables'>"));

				// Built and bound before the removal below, while the list still holds every
				// variable, so it can pick the ones its template places.
				VariableGroupExplicitLayoutPanel explicitLayoutPanel = CreateExplicitLayoutPanel();
				variableGroupElement.Controls.Add(explicitLayoutPanel);

				variableGroupElement.Controls.Add(new LiteralControl(VariableGroup.LayoutTemplateHeader));

				// Explicit Layout panel renders variables driven off layout template, we need to remove those variables since they are already rendered
				// We need to do this prior to rendering contents so that the counts will work
				variables.RemoveAll(v => explicitLayoutPanel.RenderedVariables.Select(rv => rv.VariableId).Contains(v.Variable.VariableId));

				// If some variables were rendered by Explicit Layout panel, then we need to re-calculate sequence numbers.
				if (explicitLayoutPanel.RenderedVariables.Count > 0)
				{
					// Numbering continues from where the explicit panel stopped; GetSequenceNumber
					// works out each next value from the group, the variable and the previous
					// number.
					int sequenceNumber = explicitLayoutPanel.SequenceNumber;
					foreach (VariablePanelVariable v in variables)
					{
						sequenceNumber = VariablePanelUtils.GetSequenceNumber(VariableGroup, v.Variable, sequenceNumber);
						v.SequenceNumber = sequenceNumber;
					}
				}

				LayoutTemplateType layoutTemplateType = VariableGroup.LayoutTemplateType;
				// Matrix groups hand all remaining variables to one MatrixTable; every other
				// template gets one VariablePanel per variable.
				if (layoutTemplateType == LayoutTemplateType.Matrix)
				{
					MatrixTable matrix = new MatrixTable(DisplayContext, this, ReadOnly);
					matrix.Variables = variables;
					matrix.DataBind();
					variableGroupElement.Controls.Add(matrix);
				}
				else
				{
					foreach (VariablePanelVariable variable in variables)
					{
						// A variable whose own template is not Default is wrapped in the group's
						// override header and footer, and each of those is added only when
						// non-empty.
						bool IsOverride = (LayoutTemplateType.Default != variable.Variable.LayoutTemplateType);
						if (IsOverride && !String.IsNullOrEmpty(VariableGroup.LayoutTemplateOverrideHeader))
							variableGroupElement.Controls.Add(new LiteralControl(VariableGroup.LayoutTemplateOverrideHeader));

						variableGroupElement.Controls.Add(CreateVariablePanel(variable));

						if (IsOverride && !String.IsNullOrEmpty(VariableGroup.LayoutTemplateOverrideFooter))
							variableGroupElement.Controls.Add(new LiteralControl(VariableGroup.LayoutTemplateOverrideFooter));
					}
				}

				variableGroupElement.Controls.Add(new LiteralControl("<div class='ClearLeft'></div>"));
				variableGroupElement.Controls.Add(new LiteralControl("<div class='ClearRight'></div>"));

				variableGroupElement.Controls.Add(new LiteralControl(VariableGroup.LayoutTemplateFooter));
				// Closes the 'Variables' div opened by an earlier literal; the opening and closing
				// tags are separate LiteralControls and must stay paired.
				variableGroupElement.Controls.Add(new LiteralControl("</div>"));

				// Counts only the variables left after removing those the explicit layout panel
				// rendered.
				return variables.Count;
			}

			return 0;
		}

		/// <summary>
		/// Validators disabled by an earlier IsValid read would otherwise be written out disabled.
		/// </summary>
		protected override void Render(HtmlTextWriter writer)
		{
			// after all the panels are rendered, we want to enable all validator controls.
			IList<BaseValidator> validationControls = ControlUtils.FindAllChildren<BaseValidator>(this);
			foreach (BaseValidator validationControl in validationControls)
			{
				validationControl.Enabled = true;
			}
			base.Render(writer);
		}

		private List<VariablePanelVariable> VariablePanelVariables
		{
			get
			{
				// Fetched from the item provider on first use and cached for the life of this
				// control.
				if (_variablePanelVariables == null)
					_variablePanelVariables = DisplayContext.ItemProvider.GetVariableGroupVariables(VariableGroup);
				return _variablePanelVariables;
			}
		}

		private static Panel CreateVariableGroupHeading(IVariableGroupExt variableGroup)
		{
			Panel div = new Panel();
			// The heading is always created and is only hidden when the group name is not
			// displayed; the name goes into the markup unchanged.
			div.Visible = variableGroup.IsNameDisplayed;
			div.CssClass = "VariableGroupHeading";
			div.Controls.Add(new LiteralControl("<div class='VariableGroupName'>" + variableGroup.VariableGroupName + "</div>"));
			return div;
		}

		private VariableGroupExplicitLayoutPanel CreateExplicitLayoutPanel()
		{
			VariableGroupExplicitLayoutPanel vgel = new VariableGroupExplicitLayoutPanel(DisplayContext, VariableGroup, VariablePanelVariables, ReadOnly);
			vgel.DataBind();
			return vgel;
		}

		private Panel CreateVariableGroupPanelDiv()
		{
			Panel div = new Panel();
			div.CssClass = "VariableGroupPanel " + VariableGroup.CssClass;
			div.Attributes["VariableGroupId"] = VariableGroup.VariableGroupId.ToString(CultureInfo.InvariantCulture);
			// The anchor name is 'vgid' plus the invariant-culture id, so id 42 gives 'vgid42',
			// letting the page link to the group.
			string innerHTML = string.Format("<a name='vgid{0}'></a>", VariableGroup.VariableGroupId.ToString(CultureInfo.InvariantCulture));
			div.Controls.Add(new LiteralControl(innerHTML));
			return div;
		}
	}
}
