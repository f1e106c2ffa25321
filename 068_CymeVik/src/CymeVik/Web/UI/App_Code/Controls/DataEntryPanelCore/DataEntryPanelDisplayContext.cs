using System.Collections.Generic;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Core.Value;

namespace CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore
{
    public class DataEntryPanelDisplayContext
    {
        /// <summary>
        /// System variables are added as hidden by default, while the encounter date defaults to
        /// false.
        /// </summary>
        private bool _addSystemVariablesAsHidden = true;
        private DataEntryPanelRenderMode _renderMode = DataEntryPanelRenderMode.Normal;

        /// <summary>
        /// Determines whether the encounter date should be added as a hidden field to the data entry form.  If set to false,
        /// a custom function must be added to the data entry form to set the encounter date (needed for proper date calculations).
        /// </summary>
        public bool AddEncounterDateAsHidden { get; set; }

        /// <summary>
        /// Determines whether system variables are added as a hidden field to the data entry form.  If set to false, a custom function must be added to the data entry form to set the values (needed for branching, randomization, date calculations).
        /// </summary>
        public bool AddSystemVariablesAsHidden
        {
            get { return _addSystemVariablesAsHidden; }
            set { _addSystemVariablesAsHidden = value; }
        }

        public int CustomerId { get; set; }

        /// <summary>
        /// Specifies whether the script used to control the data entry panel should be inline or external.
        /// </summary>
        public bool InlineScript { get; set; }

        public int? IntervalId { get; set; }

        public IVariablePanelItemProvider ItemProvider { get; set; }

        public bool Preview { get; set; }

        public ProjectValue Project { get; set; }
        public DataEntryPanelRenderMode RenderMode
        {
            get { return _renderMode; }
            set { _renderMode = value; }
        }

        public IVariablePanelValueProvider SystemVariableValueProvider { get; set; }

        /// <summary>
        /// Write-only shortcut. Null clears the filter so every group shows; a value restricts
        /// display to that single group.
        /// </summary>
        public int? VariableGroupId
        {
            set
            {
                if (!value.HasValue)
                {
                    SubjectDataEntryVariableGroupIds.Clear();
                }
                else
                {
                    SubjectDataEntryVariableGroupIds.Clear();
                    SubjectDataEntryVariableGroupIds.Add(value.Value);
                }
            }
        }

        /// <summary>
        /// An empty set means no filter in CreateVariableGroupPanels. Any other content limits the
        /// displayed groups to these ids.
        /// </summary>
        public HashSet<int> SubjectDataEntryVariableGroupIds = new HashSet<int>();
    }
}
