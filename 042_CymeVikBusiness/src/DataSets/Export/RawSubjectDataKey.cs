/*
 * Value-type key naming one raw exported item by subject, entity, entity type and encounter.
 * Equality compares all four fields, and the hash uses the same four. Implementing IEquatable lets
 * generic comparers call Equals without boxing.
 */
using System;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.DataSets.Export
{
    public struct RawSubjectDataKey : IEquatable<RawSubjectDataKey>
    {
        public RawSubjectDataKey(int subjectId, int entityId, DataSetExportableEntityType entityType, int encounterId)
        {
            SubjectId = subjectId;
            EntityId = entityId;
            EntityType = entityType;
            EncounterId = encounterId;
        } 
        
        public int SubjectId;
        public int EntityId;
        public DataSetExportableEntityType EntityType;
        public int EncounterId;

        public bool Equals(RawSubjectDataKey other)
        {
            return
                other.SubjectId == SubjectId &&
                other.EntityId == EntityId &&
                other.EntityType == EntityType &&
                other.EncounterId == EncounterId;
        }

        public override bool Equals(object obj)
        {
            return obj is RawSubjectDataKey && Equals((RawSubjectDataKey)obj);
        }

        public override int GetHashCode()
        {
            // Each field is folded in as result times 37 plus the field, with SubjectId weighted
            // by 523. For SubjectId 1, EntityId 2, EntityType 0 and EncounterId 3 the steps give
            // 1152, 42626, 1577162 and 58354997, and larger inputs wrap in the default unchecked
            // context.
            int result = 17;
            result = 37 * result + SubjectId * 523;
            result = 37 * result + EntityId;
            result = 37 * result + (int)EntityType;
            result = 37 * result + EncounterId;
            return result;
        }

        public override string ToString()
        {
            return "SubjectId: " + SubjectId + "; EntityId: " + EntityId + "; EncounterId: " + EncounterId;
        }
    }
}
