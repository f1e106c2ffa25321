/*
 * Identifies an export variable by its entity id, entity type and category, and tracks the set of
 * intervals it belongs to. Equality and hashing ignore DisplayOrder and the intervals, so a value
 * can serve as a hash key while those change.
 */
using System.Collections;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.ExportEntity
{
	public class ExportEntitySetRedirectorVariable
	{		
		private readonly int _entityId;
		private readonly EntityType _entityType;
		private readonly VariableGroupCategory _category;
		private int _displayOrder;

		public int DisplayOrder
		{
			set 
			{ 
				_displayOrder = value; 
			}
			get 
			{ 
				return _displayOrder; 
			}
		}

		private IDictionary _intervals = new Hashtable();

		public ExportEntitySetRedirectorVariable(int entityId, EntityType entityType, VariableGroupCategory category)
		{
			_entityId = entityId;
			_entityType = entityType;
			_category = category;
		}

		public override bool Equals(object compareObject)
		{
			ExportEntitySetRedirectorVariable variable = (ExportEntitySetRedirectorVariable) compareObject;
			return _entityId == variable._entityId && _entityType == variable._entityType
				&& _category == variable._category;
		}

		public void AddInterval(int intervalId, string intervalName)
		{
			// Hashtable.Add throws if the same intervalId is added twice.
			_intervals.Add(intervalId, intervalName);
		}
	
		public bool DoesIntervalExist(int intervalId)
		{
			return _intervals.Contains(intervalId);
		}

		public int IntervalCount()
		{
			return _intervals.Count;
		}

		public void RemoveInterval(int intervalId)
		{
			_intervals.Remove(intervalId);
		}

		/// <summary>
		/// Uses the same three fields as Equals, so equal values hash alike. For example, entity 5
		/// with type and category casting to 1 and 2 hashes to 5 ^ 1 ^ 2 = 6.
		/// </summary>
		public override int GetHashCode()
		{
			return _entityId ^ (int)_entityType ^ (int)_category;
		}
	}
}
