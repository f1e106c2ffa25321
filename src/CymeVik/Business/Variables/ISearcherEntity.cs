using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Variables
{
    /// <summary>
    /// Describes an entity that can be referenced via GUIDs.
    /// </summary>
    public interface ISearcherEntity : IReferenceableEntity, ICodedEntity
    {
        /// <summary>
        /// The order in which the item is to appear in a list.
        /// </summary>
        int DisplayOrder { get; }

        /// <summary>
        /// Category of the variable group the entry belongs to.
        /// </summary>
        VariableGroupCategory Category { get; }

        VariableType VariableType { get; }

        /// <summary>
        /// Null when the entry is not tied to an interval.
        /// </summary>
        int? IntervalId { get; }

        string IntervalName { get; }

        bool IsSystemVariable { get; }

        /// <summary>
        /// Id of the parent entity; ParentDisplayOrder and ParentName describe the same parent.
        /// </summary>
        int ParentEntityId { get; }

        int ParentDisplayOrder { get; }

        string ParentName { get; }
    }
}
