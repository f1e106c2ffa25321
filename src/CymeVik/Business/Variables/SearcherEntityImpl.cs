/*
 * Holds a fixed copy of a coded entity's identity, text and display order, plus its variable type,
 * category, parent and optional interval, as the ISearcherEntity implementation. The constructor
 * reads the entity's values once into readonly fields. Only HasData and LocalWhereUsed can change
 * afterwards.
 */
using System.Collections.Generic;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Variables
{
    /// <summary>
    /// Searchable snapshot of a coded entity with its parent and interval context.
    /// </summary>
    public class SearcherEntityImpl : ISearcherEntity
    {
        /// <summary>
        /// A null variable throws NullReferenceException at the first read. The interval arguments
        /// default to null, an empty name and int.MinValue. The interval getters return these
        /// defaults unchanged when no interval is given.
        /// </summary>
        public SearcherEntityImpl(ICodedEntity variable, int displayOrder, VariableType variableType, bool isSystemVariable,
                                  VariableGroupCategory category, int parentEntityId, int parentDisplayOrder, string parentName = "",
                                  int? intervalId = null, string intervalName = "", int intervalTargetDays = int.MinValue)
        {
            // Each value is read once here, so later changes to the entity's Code, EntityId, Name
            // or Description do not show in this object.
            _code = variable.Code;
            _entityId = variable.EntityId;
            _name = variable.Name;
            _description = variable.Description;
            _displayOrder = displayOrder;
            _variableType = variableType;
            _category = category;
            _isSystemVariable = isSystemVariable;
            _parentEntityId = parentEntityId;
            _parentDisplayOrder = parentDisplayOrder;
            _parentName = parentName;
            _intervalId = intervalId;
            _intervalName = intervalName;
            _intervalTargetDays = intervalTargetDays;

            // Only referenceable entities report HasData; otherwise it stays false until set.
            var referenceableEntity = variable as IReferenceableEntity;
            if (referenceableEntity != null)
            {
                HasData = referenceableEntity.HasData;
            }
        }

        public int EntityId
        {
            get { return _entityId; }
        }

        public string Code
        {
            get { return _code; }
        }

        public string Name
        {
            get { return _name; }
        }

        public string Description
        {
            get { return _description; }
        }

        public int DisplayOrder
        {
            get { return _displayOrder; }
        }

        public VariableGroupCategory Category
        {
            get { return _category; }
        }

        public VariableType VariableType
        {
            get { return _variableType; }
        }

        /// <summary>
        /// Settable, so callers can overwrite the value the constructor took from a referenceable
        /// entity, or set one for an entity that is not referenceable.
        /// </summary>
        public bool HasData { get; set; }

        public int? IntervalId
        {
            get { return _intervalId; }
        }

        public string IntervalName
        {
            get { return _intervalName; }
        }

        /// <summary>
        /// Returns int.MinValue when the caller passed no target days, which keeps it apart from a
        /// real value of 0.
        /// </summary>
        public int IntervalTargetDays
        {
            get { return _intervalTargetDays; }
        }

        public bool IsSystemVariable
        {
            get { return _isSystemVariable; }
        }

        /// <summary>
        /// Not filled by the constructor; stays null until assigned.
        /// </summary>
        public IList<UsingEntity> LocalWhereUsed { get; set; }

        public int ParentEntityId
        {
            get { return _parentEntityId; }
        }

        public int ParentDisplayOrder
        {
            get { return _parentDisplayOrder; }
        }

        public string ParentName
        {
            get { return _parentName; }
        }

        public override string ToString()
        {
            // For an entity with EntityId 42 and Name "Age" this gives "42 - Age". Code and
            // Description are left out.
            return string.Format("{0} - {1}", EntityId, Name);
        }

        private readonly string _code;
        private readonly int _entityId;
        private readonly string _name;
        private readonly string _description;
        private readonly int _displayOrder;
        private readonly VariableGroupCategory _category;
        private readonly VariableType _variableType;

        /// <summary>
        /// Null when the entity was given without interval context. IntervalName is then empty
        /// unless the caller passed one.
        /// </summary>
        private readonly int? _intervalId;
        private readonly string _intervalName;
        private readonly int _intervalTargetDays;

        private readonly bool _isSystemVariable;

        private readonly int _parentEntityId;
        private readonly int _parentDisplayOrder;
        private readonly string _parentName;
    }
}
