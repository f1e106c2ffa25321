/*
 * Renders a variable group's explicit Layout string by splitting it at matches of the group
 * layout-variable regex. The text between matches becomes literal controls. Each match's first
 * capture is looked up, ignoring case, as a variable Code and replaced by a bound VariablePanel.
 * Placed variables receive running sequence numbers and are collected in RenderedVariables, which
 * the caller reads to skip them afterwards.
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
		public int SequenceNumber { get; private set; }
		public DataEntryPanelDisplayContext DisplayContext { get; private set; }
		public bool ReadOnly { get; private set; }
		public IList<IVariableExt> RenderedVariables { get; set; }
		public IVariableGroupExt VariableGroup { get; private set; }

		private IDictionary<string, VariablePanelVariable> _variableDictionary;
		/// <summary>
		/// Built on first use from the list given to the constructor. Codes must be unique ignoring
		/// case, because Add throws on a duplicate key.
		/// </summary>
		private IDictionary<string, VariablePanelVariable> VariableDictionary
		{
			get
			{
				if (_variableDictionary == null)
				{
					_variableDictionary = new Dictionary<string, VariablePanelVariable>(StringComparer.OrdinalIgnoreCase);
					foreach (VariablePanelVariable variablePanelVariable in _variablePanelVariables)
					{
						_variableDictionary.Add(variablePanelVariable.Variable.Code, variablePanelVariable);
					}
				}
				return _variableDictionary;
			}
		}

		private readonly List<VariablePanelVariable> _variablePanelVariables;

		public VariableGroupExplicitLayoutPanel(DataEntryPanelDisplayContext displayContext, IVariableGroupExt variableGroup, List<VariablePanelVariable> variablePanelVariables,bool readOnly)
		{
			DisplayContext = displayContext;
			VariableGroup = variableGroup;
			ReadOnly = readOnly;
			_variablePanelVariables = variablePanelVariables;
		}

		public override void DataBind()
		{
			base.DataBind();

			// Reset on every bind, so it is an empty list rather than null when the layout is
			// empty or has no matches.
			RenderedVariables = new List<IVariableExt>();

			string layout = VariableGroup.Layout;
			if (!String.IsNullOrEmpty(layout))
			{
				MatchCollection matches = Business.Variables.VariableGroup.VariableGroupLayoutVariableRegex.Matches(layout);

				if (matches.Count == 0)
				{
					Controls.Add(new LiteralControl(layout));
				}
				else
				{
					int currentIndex = 0;
					foreach (Match match in matches)
					{
						// Example: with currentIndex 0 and a match at index 10 of length 6,
						// characters 0–9 are emitted as text and currentIndex moves to 16.
						string nextLiteralText = layout.Substring(currentIndex, match.Index - currentIndex);
						Controls.Add(new LiteralControl(nextLiteralText));

						string nextVariable = match.Groups[1].Value;
						var variableControl = GetVariableControl(nextVariable);
						// A code with no matching variable simply drops its placeholder from the
						// output.
						if (variableControl != null)
						{
							Controls.Add(variableControl);
						}

						currentIndex = match.Index + match.Value.Length;
					}

					// Text after the last match would otherwise be lost.
					if (currentIndex < layout.Length)
					{
						string remainingText = layout.Substring(currentIndex);
						Controls.Add(new LiteralControl(remainingText));
					}
				}
			}
		}

		private VariablePanelVariable GetVariable(string dataExportName)
		{
			VariablePanelVariable variablePanelVariable;
			VariableDictionary.TryGetValue(dataExportName, out variablePanelVariable);

			return variablePanelVariable;
		}

		private Control GetVariableControl(string code)
		{
			VariablePanelVariable variablePanelVariable = GetVariable(code);
			
			if (variablePanelVariable != null)
			{
				// SequenceNumber starts at 0 and advances only for numbered variables. Numbered,
				// not-numbered, numbered gives 1, 1, 2.
				if (variablePanelVariable.Variable.NotNumbered == false)
				{
					SequenceNumber++;
				}

				variablePanelVariable.SequenceNumber = SequenceNumber;
				RenderedVariables.Add(variablePanelVariable.Variable);

				VariablePanel variablePanel = new VariablePanel(DisplayContext, variablePanelVariable, ReadOnly);
				variablePanel.DataBind();
				return variablePanel;
			}

			return null;
		}
	}
}
