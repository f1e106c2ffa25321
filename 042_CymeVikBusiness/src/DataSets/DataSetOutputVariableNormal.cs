using System;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.DataSets
{
    /// <summary>
    /// A 'Normal' output variable represents 1 and only 1 input variable
    /// that is a super/clinical variable or a variable in a variable group.
    /// </summary>
    public sealed class DataSetOutputVariableNormal : DataSetOutputVariableBase
    {
        /// <summary>
        /// Gets the name of the data export.
        /// </summary>
        public string DataExportName
        {
            get
            {
                // A normal output variable has exactly one input variable; these properties read
                // index 0 and throw if the list is empty.
                return OutputVariable.DataSetInputVariableList[0].DataExportName;
            }
        }

        /// <summary>
        /// Gets the name to display in the set builder and export.
        /// </summary>
        /// <value>The name of the display.</value>
        public string DisplayName
        {
            get
            {
                return OutputVariable.DataSetInputVariableList[0].DisplayName;
            }
        }

        /// <summary>
        /// Gets the id of the variable.
        /// </summary>
        public int VariableId
        {
            get
            {
                // .Value throws if the single input has no VariableId.
                return OutputVariable.DataSetInputVariableList[0].VariableId.Value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the DataSetOutputVariableNormal class.
        /// </summary>
        /// <param name="outputVariable">The output variable.</param>
        /// <param name="projectId">The project id.</param>
        /// <param name="usesOutputIntervals">if set to <c>true</c> indicates if the output variable is part of an output group.</param>
        public DataSetOutputVariableNormal(DataSetOutputVariable outputVariable, int projectId,
                                           bool usesOutputIntervals) : base(
                                               outputVariable, projectId, usesOutputIntervals)
        {
        }

        /// <summary>
        /// Initializes a new instance of the DataSetOutputVariableNormal class.
        /// </summary>
        /// <param name="projectId">The project id.</param>
        /// <param name="entityId">The entity id of the variable to export.</param>
        /// <param name="entityType">The entity type of the variable to export.</param>
        /// <param name="displayOrder">The display order</param>
        /// <param name="dataExportName">Name of the data export.</param>
        /// <param name="displayName">Name of the display.</param>
        /// <param name="variableType">Type of the variable.</param>
        /// <param name="category">What category does the variable belong to.</param>
        /// <param name="variableGroupId">The variable group id, if any.</param>
        /// <param name="usesOutputIntervals">if set to <c>true</c> indicates if the output variable represents an output variable group.</param>
        public DataSetOutputVariableNormal(int projectId, int entityId, DataSetExportableEntityType entityType, int displayOrder, string dataExportName, string displayName, VariableType variableType, VariableGroupCategory category, int? variableGroupId, bool usesOutputIntervals)
            : base(projectId, displayOrder, usesOutputIntervals, variableType == VariableType.NUMERIC_CALCULATION ? OutputVariableType.VAR_CALC : OutputVariableType.VAR)
        {
            // Interval-category variables always apply intervals; every other category leaves it
            // to the user.
            ApplyIntervalsMethod auto = category == VariableGroupCategory.INTERVAL ? ApplyIntervalsMethod.ALWAYS : ApplyIntervalsMethod.MANUAL;
            OutputVariable.ApplyIntervalsMethod = auto;

            // The output variable's own export name stays empty, since the name comes from the
            // input variable.
            OutputVariable.DataExportName = string.Empty;

            if (OutputVariable.OutputVariableType == OutputVariableType.VAR_CALC)
            {
                OutputVariable.ScriptLanguage = ScriptLanguage.R_VAR_CALC;
            }

            // This must run after the base constructor, because it relies on OutputVariable and
            // _projectId already being set there.
            AddInputVariableData(entityId, entityType, dataExportName, displayName, variableType, category, variableGroupId);
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        internal DataSetOutputVariableNormal Clone()
        {
            // This is a shallow copy: the clone shares the same OutputVariable and input list with
            // the original.
            return (DataSetOutputVariableNormal)MemberwiseClone();
        }

        private void AddInputVariableData(int entityId, DataSetExportableEntityType entityType, string dataExportName, string displayName, VariableType variableType, VariableGroupCategory category, int? variableGroupId)
        {
            DataSetInputVariable inputVariable = new DataSetInputVariable();
            // The input is added to the list before its fields are filled; it is the same object,
            // so the list sees every assignment that follows.
            OutputVariable.DataSetInputVariableList.Add(inputVariable);
            inputVariable.Category = category;
            inputVariable.DataExportName = dataExportName;
            inputVariable.DisplayName = displayName;
            inputVariable.VariableType = variableType;
            inputVariable.VariableGroupId = variableGroupId;

            // Only subject-level entities receive the project id; other entity types leave
            // ProjectId unset.
            if (entityType == DataSetExportableEntityType.SUBJECT)
                inputVariable.ProjectId = _projectId;

            inputVariable.IsInCalculation = variableType == VariableType.NUMERIC_CALCULATION;

            inputVariable.SetEntityId(entityId, entityType);
        }
    }    
}
