/*
 * Holds a variable group's identity, category, global id and current global id, with equality and
 * hashing based on VariableGroupGlobalId alone. Two instances with the same global id are equal
 * even when category, identity or current id differ. This lets CreateKey build a lookup key from a
 * global id only, for use in hashed collections.
 */
using System;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.DataTypes;

namespace CymeVik.Business.VariableGroups
{
    public class VariableGroupGlobalIds : IEquatable<VariableGroupGlobalIds>
    {
        public readonly VariableGroupCategory Category;
        public readonly Guid CurrentVariableGroupGlobalId;
        public readonly Guid VariableGroupGlobalId;
        public readonly Identity? VariableGroupIdentity;

        private static readonly Guid NullGlobalId = new Guid();

        public VariableGroupGlobalIds(Identity? variableGroupIdentity, VariableGroupCategory category, Guid variableGroupGlobalId, Guid currentVariableGroupGlobalId)
        {
            VariableGroupIdentity = variableGroupIdentity;
            Category = category;
            VariableGroupGlobalId = variableGroupGlobalId;
            CurrentVariableGroupGlobalId = currentVariableGroupGlobalId;
        }

        #region IEquatable<VariableGroupGlobalIds> Members

        public Boolean Equals(VariableGroupGlobalIds other)
        {
            return (VariableGroupGlobalId == other.VariableGroupGlobalId);
        }

        #endregion

        /// <summary>
        /// Only the global id matters for matching. The other arguments are filled with fixed
        /// values that play no part in Equals or GetHashCode.
        /// </summary>
        public static VariableGroupGlobalIds CreateKey(Guid variableGroupGlobalId)
        {
            return new VariableGroupGlobalIds(null, VariableGroupCategory.Subject, variableGroupGlobalId, NullGlobalId);
        }

        public override Boolean Equals(Object obj)
        {
            return Equals((VariableGroupGlobalIds)obj);
        }

        /// <summary>
        /// Stays in step with Equals, which also compares only VariableGroupGlobalId.
        /// </summary>
        public override Int32 GetHashCode()
        {
            return VariableGroupGlobalId.GetHashCode();
        }

        /// <summary>
        /// Includes both global ids but not the category or identity.
        /// </summary>
        public override string ToString()
        {
            return "Variable Group Global Id: " + VariableGroupGlobalId + ", Current Variable Group GlobalId: " + CurrentVariableGroupGlobalId;
        }
    }
}
