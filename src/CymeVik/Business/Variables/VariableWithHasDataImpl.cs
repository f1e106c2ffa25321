/*
 * Read-only IVariable built entirely from constructor arguments, with HasData as the only settable
 * property so a caller can mark whether the variable holds data.
 */
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Variables
{
    public class VariableWithHasDataImpl : IVariable
    {
        public VariableGroupCategory Category { get; }
        public string Code { get; }
        public string DataEntryPrompt { get; }
        /// <summary>
        /// The constructor stores its dataExportName argument in Code, so Code and DataExportName
        /// always return the same string.
        /// </summary>
        public string DataExportName => Code;
        public string Description { get; }
        public int DisplayOrder { get; }
        public int? FieldSize { get; }
        /// <summary>
        /// EntityId mirrors VariableId, as Name below mirrors VariableName.
        /// </summary>
        public int EntityId => VariableId;
        public bool HasData { get; set; }
        public bool IsActive { get; }
        public bool IsExportable { get; }
        public bool IsSystemVariable { get; }
        public string MaxValue { get; }
        public string MinValue { get; }
        public RequiredType RequiredType { get; }
        public string Name => VariableName;
        public int VariableGroupId { get; }
        public int VariableId { get; }

        /// <summary>
        /// Every read throws NotSupportedException, so code that needs an Identity cannot use this
        /// type.
        /// </summary>
        public Identity VariableIdentity => throw new System.NotSupportedException();

        public string VariableName { get; }
        public VariableType VariableType { get; }

        public VariableWithHasDataImpl(int variableGroupId, int variableId, VariableGroupCategory category, string description, string dataEntryPrompt,
            string dataExportName, int displayOrder, int? fieldSize, bool isActive, bool isExportable, bool isSystemVariable, string maxValue,
            string minValue, RequiredType requiredType, string variableName, VariableType variableType)
        {
            VariableGroupId = variableGroupId;
            VariableId = variableId;
            Category = category;
            Description = description;
            DataEntryPrompt = dataEntryPrompt;
            Code = dataExportName;
            DisplayOrder = displayOrder;
            FieldSize = fieldSize;
            IsActive = isActive;
            IsExportable = isExportable;
            IsSystemVariable = isSystemVariable;
            MaxValue = maxValue;
            MinValue = minValue;
            RequiredType = requiredType;
            VariableName = variableName;
            VariableType = variableType;
        }

        /// <summary>
        /// For VariableId 42, VariableName Age and export name AGE this returns "(42) - Age (AGE)".
        /// </summary>
        public override string ToString()
        {
            return string.Format("({0}) - {1} ({2})", VariableId, VariableName, DataExportName);
        }
    }
}
