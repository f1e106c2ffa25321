/*
 * Identifies a variable group by its global id and carries its current-version global id, category
 * and optional identity along with it. Equality and hashing use only VariableGroupGlobalId. That
 * lets CreateKey build a lookup key from that one GUID which matches a fully populated instance in
 * a dictionary or set.
 */
using System;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.VariableGroups
{
    public class VariableGroupGlobalIds : IEquatable<VariableGroupGlobalIds>
    {
        private static readonly Guid NullGlobalId = Guid.Empty;

        public readonly VariableGroupCategory Category;
        public readonly Guid CurrentVariableGroupGlobalId;
        public readonly Guid VariableGroupGlobalId;
        public readonly Identity? VariableGroupIdentity;

        public VariableGroupGlobalIds(Identity? variableGroupIdentity, VariableGroupCategory category, Guid variableGroupGlobalId, Guid currentVariableGroupGlobalId)
        {
            VariableGroupIdentity = variableGroupIdentity;
            Category = category;
            VariableGroupGlobalId = variableGroupGlobalId;
            CurrentVariableGroupGlobalId = currentVariableGroupGlobalId;
        }

        public bool Equals(VariableGroupGlobalIds other)
        {
            // For example, two instances with the same VariableGroupGlobalId but different
            // Category or CurrentVariableGroupGlobalId are equal, and null is never equal.
            return other != null && VariableGroupGlobalId == other.VariableGroupGlobalId;
        }

        public static VariableGroupGlobalIds CreateKey(Guid variableGroupGlobalId)
        {
            // Fills only the compared field; the identity is null, the category is NotSet, and the
            // current id is Guid.Empty, so the result is useful only as a key.
            return new VariableGroupGlobalIds(null, VariableGroupCategory.NotSet, variableGroupGlobalId, NullGlobalId);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as VariableGroupGlobalIds);
        }

        public override int GetHashCode()
        {
            // Hashes the same single field that Equals compares, which keeps equal instances in
            // the same hash bucket.
            return VariableGroupGlobalId.GetHashCode();
        }

        public override string ToString()
        {
            // Leaves out Category and VariableGroupIdentity, so two instances that print alike may
            // still differ in those fields.
            return "Variable Group Global Id: " + VariableGroupGlobalId + ", Current Variable Group GlobalId: " + CurrentVariableGroupGlobalId;
        }
    }
}
