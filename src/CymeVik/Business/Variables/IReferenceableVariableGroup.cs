using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Variables
{
    /// <summary>
    /// Summarizes a variable group that can be referenced within software.
    /// </summary>
    public interface IReferenceableVariableGroup : IVariableGroup, IReferenceableEntity
    {
        /// <summary>
        /// Gets the variable group revision.
        /// </summary>
        int Revision { get; }

        /// <summary>
        /// Gets whether the variable group is published.
        /// </summary>
        bool IsPublished { get; }
    }
}
