/*
 * Maps one item of a data view to a LINQ to SQL row with two child lists: filters and group-bys.
 * The add and remove handlers on those lists keep the children's keys equal to this item's, record
 * removed saved rows for deletion, and mirror group-bys into the GroupBys ordered collection.
 * Equality and hashing use DataViewItemDefinitionId only. A change to DataSetId is pushed down to
 * every child. Clone replaces the shared GroupBys collection before it re-adds the cloned
 * children.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using CymeVik.Business.Core;
using CymeVik.Business.Workspaces.Aggregations.AggregationMethods;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Workspaces
{
	[Table(Name = "dbo.DataViewItemDefinition")]
	public partial class DataViewItemDefinition : PersistenceBase, IOrderable, IOrderedEntity, IComparable<IOrderable>, IComparable, IReferenceableEntity, IDescriptiveEntity, IEntity
	{
		#region Properties

		#region AggregationMethodType
		/// <summary>
		/// AggregationMethodType
		/// </summary>
		public AggregationMethodType AggregationMethodType
		{
			// The setter writes the backing field directly, so no property-change notifications
			// are raised.
			get { return AggregationMethodType.GetById(AggregationMethodTypeId); }
			set { _aggregationMethodTypeId = value.Id; }
		}
		#endregion

		#region DisplayOrderNew
		/// <summary>
		/// Used only by PropertyDataGridControl
		/// </summary>
		public decimal? DisplayOrderNew { get; set; }
		#endregion

		#region GroupBys
		/// <summary>
		/// The group-by handlers fill and empty this collection in step with
		/// GroupByOutputVariableList.
		/// </summary>
		OrderedGroupByOutputVariableCollection _groupBys = new OrderedGroupByOutputVariableCollection();

		/// <summary>
		/// All of the GroupBys
		/// </summary>
		public OrderedGroupByOutputVariableCollection GroupBys
		{
			get { return _groupBys; }
		}
		#endregion

		#endregion

		#region Create
		/// <summary>
		/// Creates a new DataViewItemDefinition.
		/// Primary keys are extracted from the current session.
		/// </summary>
		public static DataViewItemDefinition Create()
		{
			// The id comes from EntityIdManager rather than from the database identity.
			DataViewItemDefinition dataViewItemDefinition = new DataViewItemDefinition
				{
					DataViewItemDefinitionId = EntityIdManager.GetNextIdIfNecessary(0),
				};
			return dataViewItemDefinition;
		}
		#endregion

		#region CompareTo
		public int CompareTo(IOrderable other)
		{
			// The other value is cast to IOrderedEntity, so an orderable of any other kind throws
			// InvalidCastException.
			return EntityUtils.CompareOrderedEntities(this, (IOrderedEntity)other);
		}

		public int CompareTo(object obj)
		{
			return CompareTo((IOrderable)obj);
		}
		#endregion

		#region GetGroupBy
		public GroupByOutputVariable GetGroupBy(int groupByOutputVariableId)
		{
			// This searches only the collection returned for GroupByType.NotSet and returns the
			// first item whose id matches.
			return GroupBys.GetCollection(GroupByType.NotSet).Find(
				delegate(GroupByOutputVariable g) { return g.GroupByOutputVariableId == groupByOutputVariableId; });
		}
		#endregion

		#region Equality

		#region Equals
		public override bool Equals(object obj)
		{
			var other = obj as DataViewItemDefinition;
			if (other == null)
			{
				return false;
			}
			// Only ids are compared: two items with id 7 are equal even if their names differ, and
			// GetHashCode agrees with that.
			return this.DataViewItemDefinitionId == other.DataViewItemDefinitionId;
		}
		#endregion

		#region GetHashCode
		public override int GetHashCode()
		{
			return DataViewItemDefinitionId.GetHashCode();
		}
		#endregion

		#endregion

		#region OnXXX Methods
		#region OnDataViewItemDefinitionFilterOutputVariableAdded
		/// <summary>
		/// Propagates the parent's primary keys down to  children.
		/// </summary>
		private void OnDataViewItemDefinitionFilterOutputVariableAdded(DataViewItemDefinitionFilterOutputVariable entity)
		{
			// This runs after the list's OnAdd has set the key. DataSetId is copied as well, so a
			// new filter joins the same data set.
			entity.DataViewItemDefinitionId = DataViewItemDefinitionId;
			entity.DataSetId = DataSetId;
		}
		#endregion

		#region OnDataSetIdChanged
		/// <summary>
		/// Propagates new DataSetId to child objects
		/// </summary>
		private void OnDataSetIdChanged()
		{

			// The DataSetId setter calls this only when the value really changes.
			foreach (DataViewItemDefinitionFilterOutputVariable filter in
				DataViewItemDefinitionFilterOutputVariableList)
			{
				filter.DataSetId = DataSetId;
			}

			foreach (GroupByOutputVariable groupBy in GroupByOutputVariableList)
			{
				groupBy.DataSetId = DataSetId;
			}
		}
		#endregion
		#region OnGroupByOutputVariableAdded

		private void OnGroupByOutputVariableAdded(GroupByOutputVariable entity)
		{
			entity.DataViewItemDefinitionId = DataViewItemDefinitionId;
			entity.DataSetId = DataSetId;
			// This keeps the ordered GroupBys in step with the mapped list.
			GroupBys.Add(entity);
		}
		#endregion
		#region OnGroupByOutputVariableRemoved

		private void OnGroupByOutputVariableRemoved(GroupByOutputVariable entity)
		{
			// This runs after a saved row has been queued in the deleted list.
			GroupBys.Remove(entity);
		}
		#endregion
		#region PreChildCloneProcessing
		/// <summary>
		///   Allows any needed pre-processing to be performaed on the Clone just
		///   prior to the the clone process processing the child collections.
		///   Needed by DataViewItemDefinition.
		/// </summary>
		private void PreChildCloneProcessing(DataViewItemDefinition clonedObject)
		{
			// MemberwiseClone shares _groupBys with the original. Without this new collection, the
			// cloned children added through OnAdd would land in the original's GroupBys.
			clonedObject._groupBys = new OrderedGroupByOutputVariableCollection();
		}
		#endregion
		#endregion

		#region IEntity
		public int EntityId
		{
			get { return DataViewItemDefinitionId; }
		}

		public string Name
		{
			get { return DisplayName; }
		}

		/// <summary>
		/// HasData has no Column attribute, so it is not mapped to the table.
		/// </summary>
		public bool HasData { get; set; }
		#endregion

		#region ToString
		public override string ToString()
		{
			return DisplayName;
		}
		#endregion

		#region Metadata
		public ClassMetadata Metadata
		{
			get { return ClassMetadata.Instance; }
		}
		#endregion

		#region GetEntityType
		private static readonly Type _type = typeof (DataViewItemDefinition);

		public override Type GetEntityType()
		{
			return _type;
		}
		#endregion
	}
}
