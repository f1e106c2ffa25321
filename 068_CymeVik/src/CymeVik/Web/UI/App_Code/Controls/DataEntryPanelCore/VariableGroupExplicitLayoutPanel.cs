/*
 * Renders a variable group from its explicit layout string. DataBind finds variable codes with the
 * group's layout regex, emits the text between them as literal controls, and replaces each code
 * with a VariablePanel for the variable whose DataExportName matches. Lookup goes through a lazily
 * built dictionary over the variables given to the constructor. Each placed variable is numbered
 * and added to RenderedVariables, which DataBind resets.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Variables;
using CymeVik.Business.Variables.ValueProcessor;

namespace CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore
{
    public class VariableGroupExplicitLayoutPanel : WebControl
    {
        private IDictionary<string, VariablePanelVariable> _variableDictionary;
        private readonly List<VariablePanelVariable> _variablePanelVariables;

        public int SequenceNumber { get; private set; }
        public DataEntryPanelDisplayContext DisplayContext { get; private set; }
        public bool ReadOnly { get; private set; }
        public IList<IVariableExt> RenderedVariables { get; set; }
        public IVariableGroupExt VariableGroup { get; private set; }

        /// <summary>
        /// Built on first use and then kept. Keys ignore case, so the code "AGE" finds a variable
        /// exported as "age". Two export names that differ only in case make Dictionary.Add throw.
        /// </summary>
        private IDictionary<string, VariablePanelVariable> VariableDictionary
        {
            get
            {
                if (_variableDictionary == null)
                {
                    _variableDictionary = new Dictionary<string, VariablePanelVariable>(StringComparer.OrdinalIgnoreCase);
                    foreach (var panelVariable in _variablePanelVariables)
                    {
                        _variableDictionary.Add(panelVariable.Variable.DataExportName, panelVariable);
                    }
                }
                return _variableDictionary;
            }
        }

        public VariableGroupExplicitLayoutPanel(DataEntryPanelDisplayContext displayContext, IVariableGroupExt variableGroup,
            List<VariablePanelVariable> variablePanelVariables, bool readOnly)
        {
            DisplayContext = displayContext;
            VariableGroup = variableGroup;
            ReadOnly = readOnly;
            _variablePanelVariables = variablePanelVariables;
        }

        public override void DataBind()
        {
            base.DataBind();

            // Reset on every bind, so it lists only the variables placed by this pass; an empty
            // layout leaves it empty and adds no controls.
            RenderedVariables = new List<IVariableExt>();
            var layout = VariableGroup.Layout;
            if (!string.IsNullOrEmpty(layout))
            {
                var template = layout;

                var regex = CymeVik.Business.Variables.VariableGroup.VariableGroupLayoutVariableRegex;

                MatchCollection matches = regex.Matches(template);
                if (matches.Count == 0)
                {
                    // No variable codes found, just append & move on
                    Controls.Add(new LiteralControl(template));
                }
                else
                {
                    var previousMatch = 0;

                    foreach (Match m in matches)
                    {
                        // Takes the text from the end of the previous match up to this one. For a
                        // match at index 10 of length 6 with previousMatch 0, the section is 10
                        // characters and previousMatch becomes 16.
                        var section = template.Substring(previousMatch, m.Index - previousMatch);
                        Controls.Add(new LiteralControl(section));

                        var sectionCode = m.Groups[1].Value;
                        // A code with no matching variable yields null, so its text is dropped and
                        // nothing is shown in its place.
                        var control = GetVariableControl(sectionCode);
                        if (control != null)
                        {
                            Controls.Add(control);
                        }

                        previousMatch = m.Index + m.Value.Length;
                    }

                    // Text after the last code would otherwise be lost, since the loop only emits
                    // text that comes before a match.
                    if (previousMatch < template.Length)
                        Controls.Add(new LiteralControl(template.Substring(previousMatch)));
                }
            }
        }

        private VariablePanelVariable GetVariable(string dataExportName)
        {
            VariablePanelVariable result;
            VariableDictionary.TryGetValue(dataExportName, out result);
            return result;
        }

        private Control GetVariableControl(string code)
        {
            var variable = GetVariable(code);
            if (variable != null)
            {
                // NotNumbered variables take the current number without advancing it: numbered,
                // not-numbered, numbered gives 1, 1, 2.
                if (!variable.Variable.NotNumbered)
                    SequenceNumber++;
                variable.SequenceNumber = SequenceNumber;
                RenderedVariables.Add(variable.Variable);

                var variablePanel = new VariablePanel(DisplayContext, variable, ReadOnly);
                variablePanel.DataBind();
                return variablePanel;
            }
            return null;
        }
    }
}
