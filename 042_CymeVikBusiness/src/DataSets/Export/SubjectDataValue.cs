/*
 * Value type for one subject data row, holding subject, entity, entity type, interval and the raw
 * value as text. Equality and hashing use only the four identifying fields, so instances work as
 * keys in hashed collections. The constructor without a value builds a probe key that matches any
 * stored row with the same identity.
 */
using System;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.DataSets.Export
{
	/// <summary>
	/// Immutable class that represents a row in the DataTable returned by the SubjectData stored procedure
	/// </summary>
	public struct SubjectDataValue : IEquatable<SubjectDataValue>
	{
		public int SubjectId;
		public int EntityId;
		public DataSetExportableEntityType EntityType;
		public int IntervalId;
		public string VariableValue;

		public SubjectDataValue(int subjectId, int entityId, DataSetExportableEntityType entityType, int intervalId, string variableValue)
		{
			SubjectId = subjectId;
			EntityId = entityId;
			EntityType = entityType;
			IntervalId = intervalId;
			VariableValue = variableValue;
		}

		public SubjectDataValue(int subjectId, int entityId, DataSetExportableEntityType entityType, int intervalId)
		{
			SubjectId = subjectId;
			EntityId = entityId;
			EntityType = entityType;
			IntervalId = intervalId;
			VariableValue = null;
		}

		#region IEquatable<SubjectDataValue> Members

		public bool Equals(SubjectDataValue other)
		{
			// VariableValue is left out, so two rows differing only in value compare equal.
			return other.SubjectId == SubjectId && other.EntityId == EntityId && other.EntityType == EntityType && other.IntervalId == IntervalId;
		}
		#endregion

		#region Override Object methods
 
		public override bool Equals(object obj)
		{
			return obj is SubjectDataValue && Equals((SubjectDataValue) obj);
		}

		public override int GetHashCode()
		{
			// Example: SubjectId 1, EntityId 2, an EntityType whose int cast is 0 and IntervalId 3
			// give 17, then 1152, 42626, 1577162 and finally 58354997. With large ids the products
			// can exceed int; in an unchecked context they wrap around.
			int hash = 17;
			hash = 37 * hash + SubjectId * 523;
			hash = 37 * hash + EntityId;
			hash = 37 * hash + (int) EntityType;
			hash = 37 * hash + IntervalId;
			return hash;
		}

		public override string ToString()
		{
			// Shows only entity and value, so rows for different subjects or intervals can print
			// alike.
			return EntityId + " : " + VariableValue;
		}

		#endregion
	}
}
