/*
 * Lays out radio answers as grids: CreateChildControls walks Variables in order and gathers
 * consecutive MatrixRadio variables whose pick lists show the same labels into one table. Every
 * other variable gets its own panel from the shared VariableGroupPanel. CreateTable builds a
 * header from the first variable of a run, then one row per variable through CreateRow and
 * CreateRadioButton. Each radio button's group name is the variable id and its ID is the pick-list
 * value, so RadioButton_CheckedChanged can turn a posted choice back into a value written through
 * DisplayContext.ItemProvider. Variables must be set before data binding.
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
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore
{
    public class MatrixTable : CompositeDataBoundControl
    {
        /// <summary>
        /// Makes the stand-alone panels for variables that don't fit a matrix, and its display
        /// context's item provider is where CreateRow reads current values.
        /// </summary>
        private readonly VariableGroupPanel _variableGroupPanel;

        public DataEntryPanelDisplayContext DisplayContext { get; private set; }
        public bool ReadOnly { get; private set; }
        public IList<VariablePanelVariable> Variables { get; set; }

        public MatrixTable(DataEntryPanelDisplayContext displayContext, VariableGroupPanel variableGroupPanel, bool readOnly)
        {
            DisplayContext = displayContext;
            _variableGroupPanel = variableGroupPanel;
            ReadOnly = readOnly;
        }

        protected override int CreateChildControls(IEnumerable dataSource, bool dataBinding)
        {
            // Child controls are only built while data binding; on any other call nothing is
            // added, and 0 is returned either way.
            if (dataBinding)
            {
                // Holds the pick list of the variable that opened the current run. It is only
                // replaced when a new run starts, so every later variable is compared with that
                // first list, not with its neighbour.
                var pickListElements = (IList<IPickListElement>)null;
                var matrixVariableRun = new List<VariablePanelVariable>();
                // Example: MatrixRadio A and B with equal labels, then a text variable C, then
                // MatrixRadio D. A starts a run and B joins it. C flushes the table [A, B] and
                // gets its own panel. D starts a new run, which the code after the loop flushes.
                foreach (var v in Variables)
                {
                    // three cases to consider:
                    // 1. The current Variable cannot be added to a Matrix, but there are variables we have been building up, so we build a table at this point.
                    // 2. The current variable can't be added as a Matrix, and we know that the pickListElements that are available to us are bunk anyway. Create a single
                    //    VariablePanel, and continue.
                    // 3. We're currently building up a good matrix, so just add the current variable to the list and move on.
                    if (v.GetEffectiveLayoutTemplateType() == LayoutTemplateType.MatrixRadio && HasSamePickListElements(pickListElements, v.Variable.PickListElements))
                    {
                        // spot 3
                        matrixVariableRun.Add(v);
                    }
                    else
                    {
                        // we're done working on a matrix. Finish it up, and add the run of variables and the pick list items to the current control tree.
                        if (matrixVariableRun.Count > 0)
                        {
                            // spot 1
                            var table = CreateTable(matrixVariableRun);
                            Controls.Add(table);
                        }
                        matrixVariableRun.Clear();

                        // A MatrixRadio variable gets here either because it is the first of a run
                        // (pickListElements is still null, so the comparison failed) or because
                        // its labels differ from the current run. With a non-empty list it opens a
                        // new run; with an empty one it is shown alone.
                        if (v.GetEffectiveLayoutTemplateType() != LayoutTemplateType.MatrixRadio || v.Variable.PickListElements.Count == 0)
                        {
                            // spot 2
                            Controls.Add(_variableGroupPanel.CreateVariablePanel(v));
                        }
                        else
                        {
                            pickListElements = v.Variable.PickListElements;
                            matrixVariableRun.Add(v);
                        }
                    }
                }

                // The loop only flushes a run when a non-matching variable follows it, so a run
                // that reaches the end of Variables is flushed here.
                if (matrixVariableRun.Count > 0)
                {
                    var table = CreateTable(matrixVariableRun);
                    Controls.Add(table);
                }
            }
            return 0;
        }

        private static void CreateHeader(Table table, IList<VariablePanelVariable> variables)
        {
            // The header has three leading cells and then one per pick-list element, matching the
            // three leading cells that CreateRow puts before its answer cells.
            var tableHeaderRow = new TableHeaderRow { TableSection = TableRowSection.TableHeader };
            table.Rows.Add(tableHeaderRow);

            var tableHeaderCell = new TableHeaderCell();
            tableHeaderCell.Attributes["class"] = "RequiredFieldHeader";
            tableHeaderRow.Cells.Add(tableHeaderCell);

            var numberTableCell = new TableHeaderCell();
            numberTableCell.Attributes["class"] = "NumberHeader";
            tableHeaderRow.Cells.Add(numberTableCell);


            var variableCell = new TableHeaderCell();
            variableCell.Attributes["class"] = "PromptHeader";
            tableHeaderRow.Cells.Add(variableCell);

            // Column labels come only from the first variable. The other variables of the run
            // passed HasSamePickListElements against its list, so their columns line up.
            var pickListElements = variables[0].Variable.PickListElements;
            foreach (var element in pickListElements)
            {
                var answerCell = new TableHeaderCell();
                answerCell.Attributes["class"] = "ValueHeader";
                // The data-entry override is shown when it is set; otherwise the display name is
                // shown.
                answerCell.Text = string.IsNullOrEmpty(element.DataEntryOverride) ? element.DisplayName : element.DataEntryOverride;
                tableHeaderRow.Cells.Add(answerCell);
            }
        }

        /// <summary>
        /// Lists are compared position by position on DisplayName and DataEntryOverride only;
        /// PickListElementValue is not compared. A null or empty list on either side gives false,
        /// which is why the first variable of a run always starts a new one.
        /// </summary>
        private static bool HasSamePickListElements(IList<IPickListElement> list1, IList<IPickListElement> list2)
        {
            if (list1 == null || list2 == null)
                return false;

            if (list1.Count == 0 || list2.Count == 0)
                return false;

            if (list1.Count != list2.Count)
                return false;

            for (var i = 0; i < list1.Count; i++)
            {
                if (list1[i].DisplayName != list2[i].DisplayName || list1[i].DataEntryOverride != list2[i].DataEntryOverride)
                    return false;
            }
            return true;
        }

        private RadioButton CreateRadioButton(VariablePanelVariable variable, IPickListElement element, double? value)
        {
            // The variable's default is converted to a nullable double so it can be compared with
            // element values the same way as the stored value.
            var defaultValue = TypeConvert.ChangeType<double?>(variable.Variable.DefaultValue);

            // ID carries the element's value and GroupName carries the variable id;
            // RadioButton_CheckedChanged depends on both to store the chosen value.
            var result = new RadioButton
                                 {
                                     Enabled = !ReadOnly,
                                     ID = element.PickListElementValue.ToString(),
                                     GroupName = variable.Variable.VariableId.ToString()
                                 };
            result.CheckedChanged += RadioButton_CheckedChanged;

            // A stored value wins, and the default only checks a button when nothing is stored.
            // With value null and default 2, the element with value 2 is checked; with value 1 and
            // default 2, element 1 is checked.
            if ((value.HasValue && element.PickListElementValue == value.Value) ||
                (!value.HasValue && defaultValue.HasValue && element.PickListElementValue == defaultValue.GetValueOrDefault()))
            {
                result.Checked = true;
            }

            // When the default is what gets shown, it is also written into the item provider, so
            // the item holds the shown value even if the user never clicks.
            if (!value.HasValue && defaultValue.HasValue && element.PickListElementValue == defaultValue.GetValueOrDefault())
            {
                DisplayContext.ItemProvider.SetVariableValue(variable.VariableId, defaultValue.Value.ToString());
            }

            return result;
        }


        private void CreateRow(Table table, VariablePanelVariable variablePanelVariable, bool isEven)
        {
            var variable = variablePanelVariable.Variable;
            // Rows carry the variable's own CSS class plus Even or Odd, as chosen by CreateTable.
            var row = new VariableTableRow
            {
                VariableId = variable.VariableId,
                CssClass = "AnswerPanel VariablePanel " + variablePanelVariable.Variable.CssClass + " " + (isEven ? "Even" : "Odd")
            };
            table.Rows.Add(row);

            var requiredPanel = new TableCell();
            row.Cells.Add(requiredPanel);
            requiredPanel.CssClass = "RequiredPanel";
            // A star appears only when the panel variable asks for the indicator and the variable
            // is not NonRequired.
            requiredPanel.Text = (variablePanelVariable.DisplayRequiredFieldIndicator && variable.RequiredType != RequiredType.NonRequired) ? "*" : "";

            var numberPanel = new TableCell();
            row.Cells.Add(numberPanel);
            numberPanel.CssClass = "NumberPanel";
            // With a sequence number of 3 and numbering shown, the cell reads "3.".
            numberPanel.Text = variablePanelVariable.DisplaySequenceNumber ? variablePanelVariable.SequenceNumber + "." : "";

            var indentPanel = new Panel { CssClass = "IndentPanel" };
            if (variable.IndentLevel.HasValue)
                indentPanel.CssClass += " IndentLevel" + variable.IndentLevel.Value;

            var variableCell = new TableCell { CssClass = "PromptPanel" };
            row.Cells.Add(variableCell);
            variableCell.Controls.Add(indentPanel);
            variableCell.Controls.Add(new LiteralControl(variable.DataEntryPrompt));

            // This hidden button shares the variable's radio group and has a single space as its
            // ID, so if it is the checked one, the handler stores " " as the variable's value.
            var rbUsedForClear = new RadioButton();
            variableCell.Controls.Add(rbUsedForClear);
            rbUsedForClear.Attributes["style"] = "display: none;";
            rbUsedForClear.ID = " ";
            rbUsedForClear.GroupName = variable.VariableId.ToString();
            rbUsedForClear.CheckedChanged += RadioButton_CheckedChanged;

            // The current value is read once per row, converted to a nullable double, and then
            // compared with every element's value.
            var value = TypeConvert.ChangeType<double?>(_variableGroupPanel.DisplayContext.ItemProvider.GetVariableValue(variable.VariableId, variable.VariableType));

            // One answer cell per element, in pick-list order, which is the same order as the
            // header columns.
            foreach (var element in variable.PickListElements)
            {
                var answerCell = new TableCell();
                row.Cells.Add(answerCell);

                var radioButton = CreateRadioButton(variablePanelVariable, element, value);
                answerCell.Controls.Add(radioButton);
            }
        }

        private Table CreateTable(IList<VariablePanelVariable> variables)
        {
            Table result = new MatrixTableControl();
            result.CssClass = "MatrixTable";
            CreateHeader(result, variables);
            var rowCount = 0;
            // rowCount is increased before the test, so the first row gets 1 and is Odd, and the
            // second gets 2 and is Even.
            foreach (var v in variables)
                CreateRow(result, v, ++rowCount % 2 == 0);
            return result;
        }

        private void RadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // The group name is parsed back to the variable id, and the button's ID is stored as
            // the value: the element value, or " " for the hidden button.
            RadioButton radioButton = (RadioButton)sender;
            var variableId = TypeConvert.ChangeType<int>(radioButton.GroupName);
            var variable = Variables.Where(v => v.VariableId == variableId).SingleOrDefault();
            DisplayContext.ItemProvider.SetVariableValue(variable.VariableId, radioButton.ID);
        }
    }
}
