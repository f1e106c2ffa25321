/*
 * Holds one raw exported value for a subject, entity and encounter, passing a fixed -1 to the base
 * for its fourth argument. Equality and hashing use the subject, entity, entity type and
 * encounter, so instances can serve as keys. CreateForKey builds an instance without a value, used
 * only for lookups.
 */
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.DataSets.Export
{
	public sealed class RawSubjectDataValue : SubjectDataValue
	{
		private int _encounterId;

		public RawSubjectDataValue(int subjectId, int entityId, EntityType entityType, 
			int encounterId, string variableValue) : 
			base(subjectId, entityId, entityType, -1, variableValue)
		{
			_encounterId = encounterId;
		}

		private RawSubjectDataValue(int subjectId, int entityId, EntityType entityType, int encounterId) : 
			base(subjectId, entityId, entityType, -1)
		{
			_encounterId = encounterId;
		}

		public static RawSubjectDataValue CreateForKey(int subjectId, int entityId, EntityType entityType, int encounterId)
		{
			return new RawSubjectDataValue(subjectId, entityId, entityType, encounterId);
		}

		/// <summary>
		/// This class has a hash code function thus, the need to override the Equals() function (which is default to a
		/// reference compare)
		/// </summary>
		public override bool Equals(object compareObject)
		{
			RawSubjectDataValue compare = (RawSubjectDataValue)compareObject;
			// The variable value takes no part in equality, so an instance made by CreateForKey
			// matches a full value that has the same four ids.
			if ((SubjectId == compare.SubjectId) && (EntityId == compare.EntityId) && (EntityType == compare.EntityType) && (_encounterId == compare._encounterId))
			{
				return true;
			}
			return false;
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Folds the same four fields that Equals compares, using 17 and 37. Unchecked lets
				// large ids wrap around instead of throwing. For example, subject 1 gives 17*37+1
				// = 630 before the entity is added.
				int hash = 17;
				hash = hash * 37 + SubjectId;
				hash = hash * 37 + EntityId;
				hash = hash * 37 + (int)EntityType;
				hash = hash * 37 + _encounterId;
				return hash;
			}
		}
	}
}
