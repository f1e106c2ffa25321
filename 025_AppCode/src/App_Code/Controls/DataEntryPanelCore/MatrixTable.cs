/*
 * Renders a group of variables as data-entry controls. Consecutive radio-button variables that
 * share an identical pick list are gathered into one matrix table whose columns are the pick-list
 * choices. CreateChildControls walks Variables in order and collects each run into a list. It
 * flushes each run through CreateTable, which adds a header from the first variable's choices and
 * then one row per variable via CreateRow and CreateRadioButton. Any other variable gets its own
 * panel from the VariableGroupPanel. Each radio group is named by its variable id, and every
 * button's CheckedChanged handler writes that button's ID back through the display context's value
 * provider.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using App_Code.Controls.DataEntryPanelCore;
using CymeVik.Business.DataSets;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Variables;
using TypeConvert=CymeVik.Common.Core.TypeConvert;
using WebControl=System.Web.UI.WebControls.WebControl;

namespace App_Code.Controls.DataEntryPanelCore
{
    public class MatrixTable : System.Web.UI.WebControls.CompositeDataBoundControl
    {
        /// <summary>
        /// Builds panels for variables left out of a matrix, and its display context's item
        /// provider supplies the current value of each matrix row.
        /// </summary>
        private readonly VariableGroupPanel _variableGroupPanel;

        public DataEntryPanelDisplayContext DisplayContext { get; private set; }

        public bool ReadOnly { get; private set; }

        /// <summary>
        /// Must be set before data binding. It sets the order of the rendered rows, and it is the
        /// list the change handler searches by variable id.
        /// </summary>
        public IList<VariablePanelVariable> Variables { get; set; }

        public MatrixTable(DataEntryPanelDisplayContext displayContext, VariableGroupPanel variableGroupPanel, bool readOnly)
        {
            DisplayContext = displayContext;
            _variableGroupPanel = variableGroupPanel;
            ReadOnly = readOnly;
        }

        #region Overrides

        protected override int CreateChildControls(IEnumerable dataSource, bool dataBinding)
        {
            if (dataBinding)
            {
                // Pick list of the variable that began the current run; a later radio variable
                // joins the run only while its list matches this one element by element.
                IList<IPickListElement> previousRowPickListElements = null;
                IList<VariablePanelVariable> identicalRowsList = new List<VariablePanelVariable>();
                // For example, take radio variables A and B with equal choices, followed by text
                // variable C: A starts a run, B joins it, and C flushes a two-row table before
                // getting its own panel.
                foreach (VariablePanelVariable variablePanelVariable in Variables)
                {
                    if (variablePanelVariable.GetEffectiveLayoutTemplateType() == LayoutTemplateType.RadioButton && HasSamePickListElements(previousRowPickListElements, variablePanelVariable.Variable.PickListElements))
                    {
                        identicalRowsList.Add(variablePanelVariable);
                    }
                    else
                    {
                        if (identicalRowsList.Count > 0)
                        {
                            Table identicalTable = CreateTable(identicalRowsList);
                            Controls.Add(identicalTable);
                        }
                        // Cleared in place rather than replaced, which works because the finished
                        // table no longer reads this list.
                        identicalRowsList.Clear();

                        // A radio variable with no choices cannot head a matrix, so it gets its
                        // own panel just like a non-radio variable; HasSamePickListElements also
                        // rejects empty lists.
                        if (variablePanelVariable.GetEffectiveLayoutTemplateType() != LayoutTemplateType.RadioButton || variablePanelVariable.Variable.PickListElements.Count == 0)
                        {
                            Controls.Add(_variableGroupPanel.CreateVariablePanel(variablePanelVariable));
                        }
                        else
                        {
                            // Starts a new run with this variable as its first row, and its pick
                            // list becomes the one later rows must match.
                            previousRowPickListElements = variablePanelVariable.Variable.PickListElements;
                            identicalRowsList.Add(variablePanelVariable);
                        }
                    }
                }
                // Flushes a run that is still open when the list ends.
                if (identicalRowsList.Count > 0)
                {
                    Table identicalTable = CreateTable(identicalRowsList);
                    Controls.Add(identicalTable);
                }
            }
            // Controls are added only while data binding, and a call without binding rebuilds
            // nothing; the returned item count is zero either way.
            return 0;
        }

        #endregion Overrides

        #region Private Methods

        /// <summary>
        /// Adds a header row: three blank cells over the required, number and prompt columns that
        /// CreateRow writes, then one cell per choice. Each choice cell shows the data-entry
        /// override when set, and the display name otherwise. Expects a non-empty list; only the
        /// first variable's choices are read, because every row in a run has matching choices.
        /// </summary>
        private static void CreateHeader(Table table, IList<VariablePanelVariable> variables)
        {
            TableHeaderRow headerRow = new TableHeaderRow();
            headerRow.TableSection = TableRowSection.TableHeader;
            table.Rows.Add(headerRow);

            headerRow.Cells.Add(new TableHeaderCell());
            headerRow.Cells.Add(new TableHeaderCell());
            headerRow.Cells.Add(new TableHeaderCell());


            IList<IPickListElement> pickListElements = variables[0].Variable.PickListElements;

            foreach (var pickListElement in pickListElements)
            {
                var cell = new TableHeaderCell();
                cell.Text = string.IsNullOrEmpty(pickListElement.DataEntryOverride) ? pickListElement.DisplayName : pickListElement.DataEntryOverride;
                headerRow.Cells.Add(cell);
            }
        }

        /// <summary>
        /// Builds one choice button whose ID is the choice value and whose group name is the
        /// variable id; the change handler turns these two strings back into a variable and a
        /// stored value. For example, with no current value and a default of 3, the button for
        /// value 3 starts checked.
        /// </summary>
        private RadioButton CreateRadioButton(VariablePanelVariable variable, IPickListElement element, decimal? value)
        {
            var defaultValue = TypeConvert.ChangeType<decimal?>(variable.Variable.DefaultValue);
            decimal id = element.PickListElementValue.Value;
            RadioButton radioButton = new RadioButton();
            radioButton.ID = id.ToString();
            radioButton.GroupName = variable.Variable.VariableId.ToString();
            radioButton.CheckedChanged += RadioButton_CheckedChanged;

            // The default applies only when there is no current value, so at most one button
            // in a group renders as checked.
            if (value.HasValue ? id == value.Value : defaultValue.HasValue && id == defaultValue.Value)
            {
                radioButton.Checked = true;
            }
            return radioButton;
        }

        /// <summary>
        /// Adds one table row: a required marker, an optional sequence number such as "4.", the
        /// prompt with its indent class, then one radio cell per choice, in the same column order
        /// as the header.
        /// </summary>
        private void CreateRow(Table table, VariablePanelVariable variablePanelVariable, bool isEven)
        {
            IVariableExt variable = variablePanelVariable.Variable;

            // The row is a naming container whose ID is the variable id, so buttons in different
            // rows can share the same choice-value IDs without clashing.
            var row = new VariableTableRow();
            row.VariableId = variable.VariableId;
            row.CssClass = "AnswerPanel VariablePanel";
            row.CssClass += " " + (isEven ? "Even" : "Odd");
            table.Rows.Add(row);

            TableCell requiredCell = new TableCell();
            row.Cells.Add(requiredCell);
            requiredCell.CssClass = "RequiredPanel";
            requiredCell.Text = variable.RequiredType == RequiredType.Optional ? "" : "*";

            TableCell sequenceCell = new TableCell();
            row.Cells.Add(sequenceCell);
            sequenceCell.CssClass = "NumberPanel";
            sequenceCell.Text = variablePanelVariable.DisplaySequenceNumber ? variablePanelVariable.SequenceNumber + "." : "";

            Panel indentPanel = new Panel();
            indentPanel.CssClass = "IndentPanel";
            if (variable.IndentLevel != null)
            {
                indentPanel.CssClass += " " + "IndentLevel" + variable.IndentLevel.Value;
            }

            TableCell promptCell = new TableCell();
            promptCell.CssClass = "PromptPanel";
            row.Cells.Add(promptCell);
            promptCell.Controls.Add(indentPanel);
            promptCell.Controls.Add(new LiteralControl(variable.DataEntryPrompt));

            // Hidden button in the same group, with ID " " and the same handler; if it is the
            // checked one, the handler stores " " as the variable's value.
            RadioButton dummy = new RadioButton();
            promptCell.Controls.Add(dummy);
            dummy.Attributes["style"] = "display: none;";
            dummy.ID = " ";
            dummy.GroupName = variable.VariableId.ToString();
            dummy.CheckedChanged += RadioButton_CheckedChanged;

            // The current value comes from the item provider as a string and is converted to
            // decimal so it can be compared with the choice values.
            decimal? value = TypeConvert.ChangeType<decimal?>(((IVariablePanelValueProvider)_variableGroupPanel.DisplayContext.ItemProvider).GetVariableValue(variable.VariableId, variable.VariableType));
            foreach (IPickListElement pickListElement in variable.PickListElements)
            {
                TableCell cell = new TableCell();
                row.Cells.Add(cell);
                RadioButton radioButton = CreateRadioButton(variablePanelVariable, pickListElement, value);
                cell.Controls.Add(radioButton);
            }
        }

        private Table CreateTable(IList<VariablePanelVariable> variables)
        {
            var table = new Table();
            table.CssClass = "MatrixTable";

            CreateHeader(table, variables);

            // Counting from one makes the first data row Odd, the second Even, and so on.
            int count = 0;
            foreach (VariablePanelVariable variable in variables)
            {
                count++;
                CreateRow(table, variable, count % 2 == 0);
            }
            return table;
        }

        /// <summary>
        /// True only when both lists are non-null, non-empty and equally long, and they match at
        /// every position on value, display name and override. The same choices in a different
        /// order do not match.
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
                if (list1[i].PickListElementValue != list2[i].PickListElementValue ||
                    list1[i].DisplayName != list2[i].DisplayName || 
                    list1[i].DataEntryOverride != list2[i].DataEntryOverride)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Maps a changed button back to its variable through the group name, then saves the
        /// button's ID, which is the choice value, as the new value.
        /// </summary>
        private void RadioButton_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton c = (RadioButton)sender;
            var variableId = TypeConvert.ChangeType<int>(c.GroupName);
            var variable = Variables.Where(v => v.VariableId == variableId).SingleOrDefault();
            ((IVariablePanelValueProvider)DisplayContext.ItemProvider).SetVariableValue(variable.VariableId, c.ID);
        }
        #endregion
    }
}
