namespace CymeVik.Business.DataSets.Export
{
	using CymeVik.Common.Core.Enums;

	/// <summary>
	/// Represents a subject data value.
	/// </summary>
	public class SubjectDataValue
	{
		#region Fields
		private readonly int _subjectId;
		private readonly int _entityId;
		private readonly EntityType _entityType;
		private readonly int _intervalId;
		private readonly string _variableValue;
		#endregion

		#region Constructors
		public SubjectDataValue(int subjectId, int entityId, EntityType entityType, int intervalId, string variableValue)
		{
			_subjectId = subjectId;
			_entityId = entityId;
			_entityType = entityType;
			_intervalId = intervalId;
			_variableValue = variableValue;
		}
		/// <summary>
		/// Builds a key-only instance whose variable value stays null, for lookups by key.
		/// </summary>
		protected SubjectDataValue(int subjectId, int entityId, EntityType entityType, int intervalId)
		{
			_subjectId = subjectId;
			_entityId = entityId;
			_entityType = entityType;
			_intervalId = intervalId;
		}

		#endregion

		#region  Public Methods

		/// <summary>
		/// Equality and hashing ignore the variable value, so this key finds a stored value with
		/// the same four ids.
		/// </summary>
		public static SubjectDataValue CreateForKey(int subjectId, int entityId, EntityType entityType, int intervalId)
		{
			return new SubjectDataValue(subjectId, entityId, entityType, intervalId);
		}

		#endregion

		#region Properties
		/// <summary>
		/// Gets the subject id.
		/// </summary>
		/// <value>The subject id.</value>
		public int SubjectId
		{
			get { return _subjectId; }
		}
		/// <summary>
		/// Gets the entity id.
		/// </summary>
		/// <value>The entity id.</value>
		public int EntityId
		{
			get { return _entityId; }
		}
		/// <summary>
		/// Gets the type of the entity.
		/// </summary>
		/// <value>The type of the entity.</value>
		public EntityType EntityType
		{
			get { return _entityType; }
		}
		/// <summary>
		/// Gets the interval id.
		/// </summary>
		/// <value>The interval id.</value>
		public int IntervalId
		{
			get { return _intervalId; }
		}
		/// <summary>
		/// Gets the variable value.
		/// </summary>
		/// <value>The variable value.</value>
		public string VariableValue
		{
			get { return _variableValue; }
		}
		#endregion

		#region Comparison methods
		/// <summary>
		/// Determines whether the specified object has the same key as this instance.
		/// </summary>
		/// <param name="compareObject">The object to compare.</param>
		/// <returns>true if equal</returns>
		public override bool Equals(object compareObject)
		{
			// The cast throws for an object of another type, and reading its fields throws for
			// null.
			SubjectDataValue subjectValue = (SubjectDataValue)compareObject;
			// The variable value is left out so instances with the same subject, entity, type and
			// interval count as one key.
			if (_subjectId == subjectValue._subjectId && _entityId == subjectValue._entityId && _entityType == subjectValue._entityType && _intervalId == subjectValue._intervalId)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>A hash code for the current object.</returns>
		public override int GetHashCode()
		{
			const int paramA = 17;
			int hash = paramA;

			// Ints overflow silently here when unchecked, which is fine for a hash; e.g. subject
			// 1, entity 2, type 0, interval 3 gives ((17*37+1)*37+2)*37*37+3 = 31837852.
			hash = 37 * hash + SubjectId;
			hash = 37 * hash + EntityId;
			hash = 37 * hash + (int)EntityType;
			// Uses only the fields compared in Equals, keeping equal keys on equal hashes.
			hash = 37 * hash + _intervalId;
			return hash;
		}
		#endregion
	}
}
