using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Variables
{
    /// <summary>
    /// Summarizes a variable.
    /// </summary>
    public interface IVariable : ICodedEntity
    {
        /// <summary>
        /// Category of the group that holds the variable.
        /// </summary>
        VariableGroupCategory Category { get; }

        /// <summary>
        /// Prompt shown during data entry.
        /// </summary>
        string DataEntryPrompt { get; }

        /// <summary>
        /// Gets the display order.
        /// </summary>
        int DisplayOrder { get; }
        
        /// <summary>
        /// Null when no field size is set.
        /// </summary>
        System.Nullable<int> FieldSize { get; }

        /// <summary>
        /// Gets whether or not the Variable is active.
        /// </summary>
        bool IsActive { get; }

        /// <summary>
        /// True when the variable may be included in exports.
        /// </summary>
        bool IsExportable { get; }

        /// <summary>
        /// True for variables defined by the system, not by the project.
        /// </summary>
        bool IsSystemVariable { get; }

        /// <summary>
        /// Bounds are kept as strings because their form depends on the variable type.
        /// </summary>
        string MaxValue { get; }

        string MinValue { get; }

        /// <summary>
        /// How the variable's answer is required.
        /// </summary>
        RequiredType RequiredType { get; }

        /// <summary>
        /// Gets the VariableGroupId.
        /// </summary>
        int VariableGroupId { get; }
        
        /// <summary>
        /// Gets the VariableId.
        /// </summary>
        int VariableId { get; }
        
        /// <summary>
        /// Gets the VariableIdentity.
        /// </summary>
        Identity VariableIdentity { get; }

        /// <summary>
        /// Gets the VariableName.
        /// </summary>
        string VariableName { get; }
        
        /// <summary>
        /// Gets the VariableType.
        /// </summary>
        VariableType VariableType { get; }
    }
}
