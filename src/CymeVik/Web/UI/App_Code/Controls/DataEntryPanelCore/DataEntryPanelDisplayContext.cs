/*
 * Holds the mutable settings DataEntryPanel reads when it builds its children and scripts: the
 * item provider, project, interval, preview and script flags, and which system variables and
 * variable groups to show.
 */
using System.Collections.Generic;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Core.Value;

namespace CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore
{
	public class DataEntryPanelDisplayContext 
	{
		private DataEntryPanelRenderMode _renderMode;
		private bool _addSystemVariablesAsHidden = true;

		public bool AddEncounterDateAsHidden { get; set; }

		public bool AddSystemVariablesAsHidden
		{
			get { return _addSystemVariablesAsHidden; }
			set { _addSystemVariablesAsHidden = value; }
		}

		public int CustomerId { get; set; }

		public bool InlineScript { get; set; }

		public int? IntervalId { get; set; }

		public IVariablePanelItemProvider ItemProvider { get; set; }

		public bool Preview { get; set; }

		public ProjectValue Project { get; set; }

		public DataEntryPanelRenderMode RenderMode
		{
			get { return _renderMode; }
			set
			{
				_renderMode = value;
			}
		}

		/// <summary>
		/// An empty set means no filter; a non-empty set limits the groups that
		/// CreateVariableGroupPanels displays.
		/// </summary>
		public HashSet<int> SubjectDataEntryVariableGroupIds = new HashSet<int>();

		public IVariablePanelValueProvider SystemVariableValueProvider { get; set; }

		/// <summary>
		/// Write-only: null clears the filter, and any value replaces it with that one id, so 7
		/// yields {7}.
		/// </summary>
		public int? VariableGroupId
		{
			set
			{
				if (value == null)
					SubjectDataEntryVariableGroupIds.Clear();
				else
				{
					SubjectDataEntryVariableGroupIds.Clear();
					SubjectDataEntryVariableGroupIds.Add(value.Value);
				}
			}
		}
	}
}
