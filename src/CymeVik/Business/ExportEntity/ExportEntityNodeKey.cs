/*
 * Holds the five values that identify an export entity node (entity id, entity type, category,
 * grouping flag and an optional interval id) and converts them to and from a semicolon-separated
 * string. ToString and FromString read each other's format, and Equals and GetHashCode use the
 * same five values, so keys with equal fields match when they are used for grouping.
 */
using System;
using System.Data.SqlTypes;

using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ExportEntity
{
	/// <summary>
	/// Keeps track of an ExportEntityNode's key information.  Used for grouping.
	/// </summary>
	public class ExportEntityNodeKey
	{
		private readonly VariableGroupCategory _category;
		private readonly int _entityId;
		private readonly EntityType _entityType;
		/// <summary>
		/// Constructors that take no interval id leave this at the SqlInt32 default, which is null,
		/// so ToString then writes only four fields.
		/// </summary>
		private readonly SqlInt32 _intervalId;
		private readonly bool _isGroupingNode;

		public VariableGroupCategory Category
		{
			get { return _category; }
		}

		public int EntityId
		{
			get { return _entityId; }
		}

		public EntityType EntityType
		{
			get { return _entityType; }
		}

		public SqlInt32 IntervalId
		{
			get { return _intervalId; }
		}

		public bool IsGroupingNode
		{
			get { return _isGroupingNode; }
		}

		/// <summary>
		/// Parses the ToString format and needs at least three fields. For example, "12;3;1;True;7"
		/// gives entity 12, type 3, category 1, a grouping node and interval 7, while
		/// "12;3;1;True", or a fifth field of "null", gives a null interval.
		/// </summary>
		public static ExportEntityNodeKey FromString(string stringId)
		{
			string[] parts = stringId.Split(";".ToCharArray());

			if (parts.Length < 3)
			{
				throw new CodeException("Invalid ExportEntityNodeId: " + stringId);
			}

			int entityId = int.Parse(parts[0]);
			EntityType entityType = (EntityType) int.Parse(parts[1]);
			VariableGroupCategory category = (VariableGroupCategory) int.Parse(parts[2]);
			SqlInt32 intervalId = SqlInt32.Null;

			if (parts.Length == 5 && !StringUtils.IsEqualIgnoreCase(parts[4], "null"))
			{
				intervalId = SqlInt32.Parse(parts[4]);
			}

			// IsGroupingNode is read back from the fourth field when present, and is false otherwise.
			bool isGroupingNode = parts.Length > 3 && bool.Parse(parts[3]);
			return new ExportEntityNodeKey(entityId, entityType, category, isGroupingNode, intervalId);
		}

		public ExportEntityNodeKey(int entityId, EntityType entityType, VariableGroupCategory category)
		{
			_entityId = entityId;
			_entityType = entityType;
			_category = category;
		}

		/// <summary>
		/// Chains to the grouping-flag constructor and then adds the interval; only FromString
		/// calls it.
		/// </summary>
		private ExportEntityNodeKey(int entityId, EntityType entityType, VariableGroupCategory category,
			bool isGroupingNode, SqlInt32 intervalId)
			: this(entityId, entityType, category, isGroupingNode)
		{
			_intervalId = intervalId;
		}

		public ExportEntityNodeKey(int entityId, EntityType entityType, VariableGroupCategory category, SqlInt32 intervalId)
		{
			_entityId = entityId;
			_entityType = entityType;
			_category = category;
			_intervalId = intervalId;
		}

		public ExportEntityNodeKey(int entityId, EntityType entityType, VariableGroupCategory category,
			bool isGroupingNode)
		{
			_category = category;
			_entityId = entityId;
			_entityType = entityType;
			_isGroupingNode = isGroupingNode;
		}

		/// <summary>
		/// IsGroupingNode is written as True or False, which bool.Parse in FromString reads back;
		/// the interval field is added only when the interval is not null.
		/// </summary>
		public override string ToString()
		{
			string str = EntityId + ";" + (int) EntityType + ";" + (int) Category + ";" +
				IsGroupingNode;

			if (!_intervalId.IsNull)
			{
				str += ";" + _intervalId;
			}
			return str;
		}

		#region Overrides of Object

		public override bool Equals(object obj)
		{
			ExportEntityNodeKey objNodeKey = (ExportEntityNodeKey) obj;

			if (EntityId == objNodeKey.EntityId &&
				EntityType == objNodeKey.EntityType &&
				Category == objNodeKey.Category &&
				IsGroupingNode == objNodeKey.IsGroupingNode &&
				CompareUtils.IsEqual(IntervalId, objNodeKey.IntervalId))
			{
				return true;
			}
			return false;
		}

		public override int GetHashCode()
		{
			return EntityId.GetHashCode() ^ EntityType.GetHashCode() ^ Category.GetHashCode() ^
				IntervalId.GetHashCode() ^ IsGroupingNode.GetHashCode();
		}

		#endregion
	}
}
