/*
 * Holds a variable group's identifying and display values in read-only fields that are set once by
 * one of two constructors: the public one takes explicit values, the protected one reads a
 * data-entry row for derived classes such as the data-entry view. Equals and GetHashCode both rest
 * on VariableGroupId alone, so instances can serve as keys in hash-based collections. ToString
 * shows the id and the name.
 */
using System;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Core;
using CymeVik.Data.Facade;
using CymeVik.Data.Xsd;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Variables
{
    /// <summary>
    /// Base group value whose equality and hash use VariableGroupId alone, so two revisions with
    /// different ids are never equal.
    /// </summary>
    public class VariableGroupImpl : IVariableGroup
    {
        private readonly VariableGroupCategory _category;
        private readonly string _description;
        private readonly int _displayOrder;
        private readonly bool _allowOtherProjectsToCopy;
        private readonly bool _hasPageBreakBefore;
        private readonly bool _isActive;
        private readonly int _variableGroupId;
        private readonly string _variableGroupName;
        private readonly Identity _variableGroupIdentity;

        #region IVariableGroup Members

        public bool AllowOtherProjectsToCopy => _allowOtherProjectsToCopy;

        /// <summary>
        /// Category is the only virtual member here, so a subclass may report a different category
        /// while the field itself stays fixed.
        /// </summary>
        public virtual VariableGroupCategory Category => _category;

        public string Description => _description;

        public int DisplayOrder => _displayOrder;

        public bool HasPageBreakBefore => _hasPageBreakBefore;

        public bool IsActive => _isActive;

        public int VariableGroupId => _variableGroupId;

        public Identity VariableGroupIdentity => _variableGroupIdentity;

        public string VariableGroupName => _variableGroupName;

        #endregion

        #region Constructors

        /// <summary>
        /// There is no page-break parameter, so HasPageBreakBefore is always false for groups built
        /// with this constructor.
        /// </summary>
        public VariableGroupImpl(int variableGroupId, Identity variableGroupIdentity, string variableGroupName, string description, VariableGroupCategory category, int displayOrder,
                                 bool isActive, bool allowOtherProjectsToCopy)
        {
            _variableGroupId = variableGroupId;
            _variableGroupIdentity = variableGroupIdentity;
            _variableGroupName = variableGroupName;
            _description = description;
            _category = category;
            _displayOrder = displayOrder;
            _allowOtherProjectsToCopy = allowOtherProjectsToCopy;
            _isActive = isActive;
        }

        #endregion

        #region Object Override

        public override string ToString()
        {
            return $"{VariableGroupId} - {VariableGroupName}";
        }

        public override bool Equals(object obj)
        {
            // Null or an object that is not an IVariableGroup is never equal.
            var varGrp = obj as IVariableGroup;
            // For example, two groups with id 7 compare equal even when their names, identities or
            // categories differ.
            return varGrp != null && VariableGroupId == varGrp.VariableGroupId;
        }

        public override int GetHashCode()
        {
            // Hashing the same id that Equals compares keeps the two consistent: groups that are
            // equal always give equal hashes.
            return VariableGroupId.GetHashCode();
        }

        #endregion

        #region Protected Constructors

        /// <summary>
        /// Sets only id, identity, category, name and page break; description, display order,
        /// IsActive and AllowOtherProjectsToCopy stay at their defaults (null, 0, false, false).
        /// </summary>
        protected VariableGroupImpl(VariableDataEntryDataSet.VariableGroupRow variableGroupRow)
        {
            _variableGroupId = variableGroupRow.VariableGroupId;
            _variableGroupIdentity = (Identity)variableGroupRow.VariableGroupIdentity;
            // Casting CategoryId straight to the enum does not check it, so a number with no
            // matching member is kept as is without error.
            _category = (VariableGroupCategory)variableGroupRow.CategoryId;
            _variableGroupName = variableGroupRow.VariableGroupName;
            _hasPageBreakBefore = variableGroupRow.HasPageBreakBefore;
        }

        #endregion
    }
}
