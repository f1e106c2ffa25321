/*
 * Holds one exported value for a subject, entity, entity type and encounter. Equality and hashing
 * use only those four identifiers, so two values that differ only in VariableValue compare equal
 * and land in the same hash bucket.
 */
using System;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.DataSets.Export {
    public struct RawSubjectDataValue : IEquatable<RawSubjectDataValue> {
        public int EncounterId;
        public int SubjectId;
        public int EntityId;
        public DataSetExportableEntityType EntityType;
        public string VariableValue;

        public RawSubjectDataValue(int subjectId, int entityId, DataSetExportableEntityType entityType, int encounterId, string variableValue)
        {
            SubjectId = subjectId;
            EntityId = entityId;
            EntityType = entityType;
            EncounterId = encounterId;
            VariableValue = variableValue;
        }

        /// <summary>
        /// VariableValue is left null, which suits lookups because Equals and GetHashCode never
        /// read it.
        /// </summary>
        public RawSubjectDataValue(int subjectId, int entityId, DataSetExportableEntityType entityType, int encounterId)
        {
            SubjectId = subjectId;
            EntityId = entityId;
            EntityType = entityType;
            EncounterId = encounterId;
            VariableValue = null;
        }

        public bool Equals(RawSubjectDataValue other) {
            return (other.SubjectId == SubjectId && other.EntityId == EntityId && other.EntityType == EntityType && other.EncounterId == EncounterId);
        }

        public override bool Equals(object obj) {
            return Equals((RawSubjectDataValue)obj);
        }

        public override int GetHashCode() {
            // unchecked lets the multiply-and-add chain wrap on overflow instead of throwing.
            // SubjectId is scaled by 523 before it is mixed in, while the other three identifiers
            // are added as they are.
            unchecked {
                int result = 17;
                result = 37 * result + SubjectId * 523;
                result = 37 * result + EntityId;
                result = 37 * result + (int) EntityType;
                result = 37 * result + EncounterId;

                return result;
            }
        }

        public override string ToString() {
            // A null VariableValue concatenates as empty, so an entity id of 5 with no value gives
            // "5 : ".
            return EntityId + " : " + VariableValue;
        }
    }
}
