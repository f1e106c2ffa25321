/*
 * Value-type key naming one exported item by subject, entity, entity type and interval. Equality
 * and the 17/37 hash, with SubjectId weighted by 523, both use all four fields, so equal keys
 * always hash alike in dictionaries and sets.
 */
using System;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.DataSets.Export
{
    public struct SubjectDataKey : IEquatable<SubjectDataKey>
    {
        public SubjectDataKey(int subjectId, int entityId, DataSetExportableEntityType entityType, int intervalId)
        {
            SubjectId = subjectId;
            EntityId = entityId;
            EntityType = entityType;
            IntervalId = intervalId;
        }

        public int SubjectId;
        public int EntityId;
        public DataSetExportableEntityType EntityType;
        public int IntervalId;

        public bool Equals(SubjectDataKey other)
        {
            return
                other.SubjectId == SubjectId &&
                other.EntityId == EntityId &&
                other.EntityType == EntityType &&
                other.IntervalId == IntervalId;
        }

        public override bool Equals(object obj)
        {
            // Returns false for null or for any other type, including other key structs, before
            // unboxing.
            return obj is SubjectDataKey && Equals((SubjectDataKey)obj);
        }

        public override int GetHashCode()
        {
            int result = 17;
            result = 37 * result + SubjectId * 523;
            result = 37 * result + EntityId;
            result = 37 * result + (int)EntityType;
            result = 37 * result + IntervalId;
            return result;
        }

        public override string ToString()
        {
            // Unlike equality, the text omits EntityType, so keys that differ only in type print
            // the same.
            return "SubjectId: " + SubjectId + "; EntityId: " + EntityId + "; IntervalId: " + IntervalId;
        }
    }
}
