/*
 * Builds, on data binding, a mix of matrix tables and ordinary variable panels from the Variables
 * list. Consecutive matrix-layout variables whose pick lists match element by element are
 * collected into one table, with one header column per pick-list element and one row of radio
 * buttons per variable. A variable that is not matrix-layout, or that has an empty pick list, ends
 * the current run and is rendered through the owning VariableGroupPanel. In each row the buttons
 * share the variable id as their group name and take the element value as their ID. A shared
 * CheckedChanged handler turns that pair back into a stored value through the item provider.
 * Variables must be set before DataBind.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Variables;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore
{
	public class MatrixTable : CompositeDataBoundControl
	{
		public DataEntryPanelDisplayContext DisplayContext { get; private set; }
		public bool ReadOnly { get; private set; }
		public IList<VariablePanelVariable> Variables { get; set; }
		/// <summary>
		/// Owning group panel, used to build non-matrix panels and to read the stored value of each
		/// matrix variable.
		/// </summary>
		private readonly VariableGroupPanel _variableGroupPanel;

		public MatrixTable(DataEntryPanelDisplayContext displayContext, VariableGroupPanel variableGroupPanel, bool readOnly)
		{
			DisplayContext = displayContext;
			_variableGroupPanel = variableGroupPanel;
			ReadOnly = readOnly;
		}

		protected override int CreateChildControls(IEnumerable dataSource, bool dataBinding)
		{
			// Outside data binding nothing is created, so the tables exist only after DataBind has
			// run.
			if (dataBinding == false)
			{
				return 0;
			}

			// Pick list of the run being collected; it stays null until the first matrix variable,
			// so the first comparison always fails.
			IList<IPickListElement> lastMatrixPickListElements = null;
			IList<VariablePanelVariable> tempMatrixVariables = new List<VariablePanelVariable>();

			foreach (VariablePanelVariable variable in Variables)
			{
				// Example: A and B are matrix variables with Yes/No, C is a text variable, and D
				// is a matrix variable with Yes/No. A starts a run and B joins it. C flushes the
				// table [A, B] and becomes a panel. D joins the freshly cleared list and becomes a
				// second table, flushed after the loop.
				if (variable.GetEffectiveLayoutTemplateType() == LayoutTemplateType.Matrix && HasSamePickListElements(lastMatrixPickListElements, variable.Variable.PickListElements))
				{
					tempMatrixVariables.Add(variable);
				}
				else
				{
					// finish off previous temp matrix set by creating a table
					if (tempMatrixVariables.Count > 0)
					{
						Table table = CreateTable(tempMatrixVariables);
						Controls.Add(table);
					}
					// The flushed rows are already built into controls, so the list is emptied and
					// reused for the next run.
					tempMatrixVariables.Clear();

					// Without pick-list elements there are no columns to draw, so such a matrix
					// variable falls back to a plain panel.
					if (variable.GetEffectiveLayoutTemplateType() != LayoutTemplateType.Matrix || variable.Variable.PickListElements.Count == 0)
					{
						Controls.Add(_variableGroupPanel.CreateVariablePanel(variable));
					}
					else
					{
						// This variable's pick list becomes the key that later variables must
						// match to join its table.
						lastMatrixPickListElements = variable.Variable.PickListElements;
						tempMatrixVariables.Add(variable);
					}
				}
			}

			// A run is otherwise closed only when a non-matching variable follows it, so the
			// trailing run must be flushed here.
			if (tempMatrixVariables.Count > 0)
			{
				Table table = CreateTable(tempMatrixVariables);
				Controls.Add(table);
			}

			return 0;
		}

		/// <summary>
		/// The three blank leading cells line up with the required, number and prompt cells that
		/// CreateRow emits. The value columns come from the first variable only, which is valid
		/// because every variable in a run has an equal pick list. Each label is DataEntryOverride
		/// when it is non-empty, otherwise DisplayName.
		/// </summary>
		private static void CreateHeader(Table table, IList<VariablePanelVariable> variables)
		{
			TableHeaderRow headerRow = new TableHeaderRow
				{
					TableSection = TableRowSection.TableHeader
				};

			table.Rows.Add(headerRow);

			//create a blank column for required
			TableHeaderCell emptyColumn = new TableHeaderCell
				{
					Attributes =
						{
							["class"] = "RequiredFieldHeader"
						}
				};
			headerRow.Cells.Add(emptyColumn);

			//create a blank column for number
			emptyColumn = new TableHeaderCell
				{
					Attributes =
						{
							["class"] = "NumberHeader"
						}
				};
			headerRow.Cells.Add(emptyColumn);

			//create a blank column for prompt
			emptyColumn = new TableHeaderCell
				{
					Attributes =
						{
							["class"] = "PromptHeader"
						}
				};
			headerRow.Cells.Add(emptyColumn);

			//create a column label for every pick list element
			foreach (IPickListElement pickListElement in variables[0].Variable.PickListElements)
			{
				TableHeaderCell newColumn = new TableHeaderCell
					{
						Attributes =
							{
								["class"] = "ValueHeader"
							},
						Text = String.IsNullOrEmpty(pickListElement.DataEntryOverride) == false ? pickListElement.DataEntryOverride : pickListElement.DisplayName
					};

				headerRow.Cells.Add(newColumn);
			}
		}

		/// <summary>
		/// Lists match only when both are non-null and non-empty, have the same length, and agree
		/// at each position on DisplayName and DataEntryOverride. Element values are not compared.
		/// </summary>
		private static bool HasSamePickListElements(IList<IPickListElement> list1, IList<IPickListElement> list2)
		{
			if (list1 == null || list2 == null)
			{
				return false;
			}

			if (list1.Count == 0 || list2.Count == 0)
			{
				return false;
			}


			if (list1.Count != list2.Count)
			{
				return false;
			}

			for (int i = 0; i < list1.Count; i++)
			{
				if (list1[i].DisplayName != list2[i].DisplayName || list1[i].DataEntryOverride != list2[i].DataEntryOverride)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Buttons in one row are mutually exclusive because they share the variable id as
		/// GroupName; each ID is the element value as text.
		/// </summary>
		private RadioButton CreateRadioButton(VariablePanelVariable variable, IPickListElement element, double? value)
		{
			double? defaultValue = TypeConvert.ChangeType<double?>(variable.Variable.DefaultValue);
			double pickListElementValue = element.PickListElementValue;

			var radioButton = new RadioButton
				{
					Enabled = !ReadOnly,
					ID = $"{pickListElementValue}",
					GroupName = $"{variable.Variable.VariableId}"
				};

			radioButton.CheckedChanged += RadioButton_CheckedChanged;

			// we have an existing value and match it 
			if (value.HasValue && pickListElementValue == value.Value ||
				// or we do not have an existing value and this is the default
				!value.HasValue && defaultValue.HasValue && pickListElementValue == defaultValue.GetValueOrDefault()
				)
			{
				radioButton.Checked = true;
			}

			// we don't have an existing value and this is the default
			if (!value.HasValue && defaultValue.HasValue && pickListElementValue == defaultValue.GetValueOrDefault())
			{
				DisplayContext.ItemProvider.SetVariableValue(variable.VariableId, $"{defaultValue}");
			}

			return radioButton;
		}

		/// <summary>
		/// The cells must follow the header's order: required marker, number, prompt, then one
		/// radio cell per pick-list element.
		/// </summary>
		private void CreateRow(Table table, VariablePanelVariable variablePanelVariable, bool isEven)
		{
			IVariableExt variable = variablePanelVariable.Variable;
			VariableTableRow row = new VariableTableRow
				{
					VariableId = variable.VariableId,
					CssClass = "AnswerPanel VariablePanel "
				};
			// The variable's own class is appended after the trailing space of the fixed classes.
			row.CssClass += variablePanelVariable.Variable.CssClass;
			// isEven comes from CreateTable's 1-based counter, so the first row is Odd.
			row.CssClass += " " + (isEven ? "Even" : "Odd");
			table.Rows.Add(row);

			//add required
			TableCell requiredIndicatorCell = new TableCell();
			row.Cells.Add(requiredIndicatorCell);
			requiredIndicatorCell.CssClass = "RequiredPanel";
			// The asterisk appears only when the panel asks for it and the variable's RequiredType
			// is not No.
			requiredIndicatorCell.Text = variablePanelVariable.DisplayRequiredFieldIndicator && variable.RequiredType != Common.Core.Enums.RequiredType.No ? "*" : "";

			//add sequence number
			TableCell seqNumCell = new TableCell();
			row.Cells.Add(seqNumCell);
			seqNumCell.CssClass = "NumberPanel";
			seqNumCell.Text = variablePanelVariable.DisplaySequenceNumber ? variablePanelVariable.SequenceNumber + "." : "";

			//create indent panel
			Panel indentPanel = new Panel();
			indentPanel.CssClass = "IndentPanel";
			if (variable.IndentLevel.HasValue)
			{
				indentPanel.CssClass += " IndentLevel" + variable.IndentLevel.Value;
			}

			//put indent panel in data entry prompt cell
			TableCell dataEntryPromptCell = new TableCell();
			dataEntryPromptCell.CssClass = "PromptPanel";
			row.Cells.Add(dataEntryPromptCell);
			dataEntryPromptCell.Controls.Add(indentPanel);
			dataEntryPromptCell.Controls.Add(new LiteralControl(variable.DataEntryPrompt));

			// This hidden button sits in the same group as the row. When it becomes checked, the
			// shared handler stores its ID, a single space, as the value.
			RadioButton noSelectionRadioButton = new RadioButton();
			dataEntryPromptCell.Controls.Add(noSelectionRadioButton);
			noSelectionRadioButton.Attributes["style"] = $"display: none;";
			noSelectionRadioButton.ID = " ";
			noSelectionRadioButton.GroupName = $"{variable.VariableId}";
			noSelectionRadioButton.CheckedChanged += RadioButton_CheckedChanged;

			// The stored value is converted to a nullable double so it can be compared with each
			// element's numeric value.
			double? variableValue = TypeConvert.ChangeType<double?>(_variableGroupPanel.DisplayContext.ItemProvider.GetVariableValue(variable.VariableId, variable.VariableType));

			foreach (var pickListElement in variable.PickListElements)
			{
				TableCell responseCell = new TableCell();
				row.Cells.Add(responseCell);

				RadioButton newRadioButton = CreateRadioButton(variablePanelVariable, pickListElement, variableValue);
				responseCell.Controls.Add(newRadioButton);
			}
		}

		private Table CreateTable(IList<VariablePanelVariable> variables)
		{
			Table table = new MatrixTableControl { CssClass = "MatrixTable" };

			CreateHeader(table, variables);

			// The counter is incremented before use, so the rows get 1, 2, 3… and alternate Odd,
			// Even, Odd.
			int rowIndex = 0;
			foreach (VariablePanelVariable variable in variables)
			{
				rowIndex++;
				CreateRow(table, variable, rowIndex % 2 == 0);
			}

			return table;
		}

		/// <summary>
		/// The group name is parsed back into a variable id, which must match exactly one entry in
		/// Variables. The stored value is the button's ID: the element value, or a space for the
		/// hidden button.
		/// </summary>
		private void RadioButton_CheckedChanged(object sender, EventArgs e)
		{
			RadioButton radioButton = (RadioButton)sender;

			//get variable id from groupname property
			int variableId = TypeConvert.ChangeType<int>(radioButton.GroupName);
			var variable = Variables.Where(v => v.VariableId == variableId).SingleOrDefault();

			DisplayContext.ItemProvider.SetVariableValue(variable.VariableId, radioButton.ID);
		}
	}
}
