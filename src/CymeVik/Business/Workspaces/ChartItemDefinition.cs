/*
 * Maps one row of dbo.ChartItemDefinition, a chart series identified by the ChartDefinitionId and
 * DataViewItemDefinitionId pair, and owns its ChartItemGroupDefinition children through an
 * EntitySet. The set's add callback copies this row's key pair onto each added child, and its
 * remove callback records removed children that already have a database row so they can be
 * deleted. Changing either key property pushes the new value to every child. GetColor and
 * GetDisplayName use a matching child's colour or label for an aggregation, falling back to this
 * series' colour or a name built from the grouping values. MarkAsNew, Reset and Clone cascade to
 * the children.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Text;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;
using System.Drawing;
using CymeVik.Business.Workspaces.Aggregations;

namespace CymeVik.Business.Workspaces
{
	[Table(Name="dbo.ChartItemDefinition")]
	public class ChartItemDefinition : PersistenceBase
	{
		/// <summary>
		/// First half of the composite primary key; after a real change OnChartDefinitionIdChanged
		/// copies it to every child group so their foreign key keeps pointing at this row.
		/// </summary>
		[Column(Name="ChartDefinitionId", Storage="_chartDefinitionId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public int ChartDefinitionId
		{
			get
			{
				return _chartDefinitionId;
			}
			set
			{
				if (_chartDefinitionId != value)
				{
					OnPropertyChanging("ChartDefinitionId");
					_chartDefinitionId = value;
					OnPropertyChanged("ChartDefinitionId");
					OnChartDefinitionIdChanged();
				}
			}
		}

		/// <summary>
		/// Second half of the key, propagated to the children the same way through
		/// OnDataViewItemDefinitionIdChanged.
		/// </summary>
		[Column(Name="DataViewItemDefinitionId", Storage="_dataViewItemDefinitionId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public int DataViewItemDefinitionId
		{
			get
			{
				return _dataViewItemDefinitionId;
			}
			set
			{
				if (_dataViewItemDefinitionId != value)
				{
					OnPropertyChanging("DataViewItemDefinitionId");
					_dataViewItemDefinitionId = value;
					OnPropertyChanged("DataViewItemDefinitionId");
					OnDataViewItemDefinitionIdChanged();
				}
			}
		}

		[Column(Name="ColorArgb", Storage="_colorArgb", DbType="int NOT NULL", CanBeNull=false)]
		public int ColorArgb
		{
			get
			{
				return _colorArgb;
			}
			set
			{
				if (_colorArgb != value)
				{
					OnPropertyChanging("ColorArgb");
					_colorArgb = value;
					OnPropertyChanged("ColorArgb");
				}
			}
		}

		[Column(Name="ChartPointTypeId", Storage="_chartPointTypeId", DbType="int NOT NULL", CanBeNull=false)]
		public int ChartPointTypeId
		{
			get
			{
				return _chartPointTypeId;
			}
			set
			{
				if (_chartPointTypeId != value)
				{
					OnPropertyChanging("ChartPointTypeId");
					_chartPointTypeId = value;
					OnPropertyChanged("ChartPointTypeId");
				}
			}
		}

		[Column(Name="ChartSeriesTypeId", Storage="_chartSeriesTypeId", DbType="int NOT NULL", CanBeNull=false)]
		public int ChartSeriesTypeId
		{
			get
			{
				return _chartSeriesTypeId;
			}
			set
			{
				if (_chartSeriesTypeId != value)
				{
					OnPropertyChanging("ChartSeriesTypeId");
					_chartSeriesTypeId = value;
					OnPropertyChanged("ChartSeriesTypeId");
				}
			}
		}

		/// <summary>
		/// Database-generated version stamp used by LINQ to SQL for concurrency checks; IsInsert
		/// treats the default value as not yet saved.
		/// </summary>
		[Column(Name="RowVersion", Storage="_rowVersion", DbType="timestamp NOT NULL", IsDbGenerated=true, IsVersion=true, CanBeNull=false)]
		public System.Data.Linq.Binary RowVersion
		{
			get
			{
				return _rowVersion;
			}
			set
			{
				if (_rowVersion != value)
				{
					OnPropertyChanging("RowVersion");
					_rowVersion = value;
					OnPropertyChanged("RowVersion");
				}
			}
		}
    
		#region Child and Parent Persistence Members

		/// <summary>
		/// Children are joined on both key columns. The setter replaces the set's contents through
		/// Assign and keeps the EntitySet object itself, together with the add and remove callbacks
		/// bound to it.
		/// </summary>
		[Association(Name="FK_ChartItemGroupDefinition_ChartItemDefinition", Storage="_chartItemGroupDefinitionList", ThisKey="ChartDefinitionId,DataViewItemDefinitionId", OtherKey="ChartDefinitionId,DataViewItemDefinitionId")]
		public EntitySet<ChartItemGroupDefinition> ChartItemGroupDefinitionList
		{
			get { return _chartItemGroupDefinitionList; }
			set { _chartItemGroupDefinitionList.Assign(value); }
		}
    
		/// <summary>
		/// Gives an object its own EntitySet bound to its own callbacks; Clone needs this because
		/// MemberwiseClone would otherwise leave the clone sharing the original's set.
		/// </summary>
		private void CreateNewChartItemGroupDefinitionList()
		{
			_chartItemGroupDefinitionList = new EntitySet<ChartItemGroupDefinition>(new Action<ChartItemGroupDefinition>(ChartItemGroupDefinitionList_OnAdd), new Action<ChartItemGroupDefinition>(ChartItemGroupDefinitionList_OnRemove));
		}

		/// <summary>
		/// Children removed after being saved; they are no longer in ChartItemGroupDefinitionList,
		/// so this list is the only record that their rows must be deleted.
		/// </summary>
		internal List<ChartItemGroupDefinition> DeletedChartItemGroupDefinitionList { get { return _deletedChartItemGroupDefinitionList; } }
    
		#endregion
    
		#region Persistence Members

		public ChartItemDefinition.ClassMetadata Metadata { get { return ChartItemDefinition.ClassMetadata.Instance; } }

		public override Type GetEntityType()
		{
			return _type;
		}
    
		/// <summary>
		/// The default series type is Bar; the other fields keep their zero defaults.
		/// </summary>
		private void OnCreated()
		{
			_chartSeriesTypeId = (int)ChartSeriesType.Bar;
		}

		public class ClassMetadata
		{
			public static ClassMetadata Instance { get { return _instance; } }

			public PropertyMetadata ChartDefinitionId = new PropertyMetadata("ChartDefinitionId", true, null, typeof(int), false);
			public PropertyMetadata DataViewItemDefinitionId = new PropertyMetadata("DataViewItemDefinitionId", true, null, typeof(int), false);
			public PropertyMetadata ColorArgb = new PropertyMetadata("ColorArgb", true, null, typeof(int), false);
			public PropertyMetadata ChartPointTypeId = new PropertyMetadata("ChartPointTypeId", true, null, typeof(int), false);
			public PropertyMetadata ChartSeriesTypeId = new PropertyMetadata("ChartSeriesTypeId", true, null, typeof(int), false);
			public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(System.Data.Linq.Binary), false);
      
			private static readonly ClassMetadata _instance = new ClassMetadata();

			private ClassMetadata()
			{
			}
		}       
		#endregion
    
		#region Event Handlers

		/// <summary>
		/// Runs only after the setter saw a different value; each child is updated through its own
		/// setter.
		/// </summary>
		private void OnChartDefinitionIdChanged()
		{
			foreach(ChartItemGroupDefinition chartItemGroupDefinition in this.ChartItemGroupDefinitionList)
			{
				chartItemGroupDefinition.ChartDefinitionId = _chartDefinitionId;
			}
		}

		private void OnDataViewItemDefinitionIdChanged()
		{
			foreach(ChartItemGroupDefinition chartItemGroupDefinition in this.ChartItemGroupDefinitionList)
			{
				chartItemGroupDefinition.DataViewItemDefinitionId = _dataViewItemDefinitionId;
			}
		}

		/// <summary>
		/// EntitySet calls this for each added entity: the child takes both current key values of
		/// this row, which are 0 if not yet set, and the key-change handlers correct them later.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		private void ChartItemGroupDefinitionList_OnAdd(ChartItemGroupDefinition entity)
		{
			entity.ChartDefinitionId = _chartDefinitionId;
			entity.DataViewItemDefinitionId = _dataViewItemDefinitionId;
			OnChartItemGroupDefinitionAdded(entity);
		}

		private void OnChartItemGroupDefinitionAdded(ChartItemGroupDefinition entity)
		{
			entity.DataViewItemDefinitionId = this.DataViewItemDefinitionId;
		}

		/// <summary>
		/// Only children that already have a database row (IsInsert false) are kept for deletion; a
		/// child that was never saved is simply dropped.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		private void ChartItemGroupDefinitionList_OnRemove(ChartItemGroupDefinition entity)
		{
			if (!entity.IsInsert())
			{
				_deletedChartItemGroupDefinitionList.Add(entity);
			}
		}

		#endregion

		#region Extended Properties    

		public Color Color
		{
			get { return Color.FromArgb(this.ColorArgb); }
			set { this.ColorArgb = value.ToArgb(); }
		}

		/// <summary>
		/// Unchecked casts: ids without a matching enum member pass through unchanged.
		/// </summary>
		public ChartSeriesType ChartSeriesType
		{
			get { return (ChartSeriesType)ChartSeriesTypeId; }
			set { this.ChartSeriesTypeId = (int)value; }
		}

		public ChartPointType ChartPointType
		{
			get { return (ChartPointType)ChartPointTypeId; }
			set { this.ChartPointTypeId = (int)value; }
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Chains to the parameterless constructor so the child set exists and OnCreated runs, then
		/// overwrites the Bar default. Fields are written directly, so no change notifications fire
		/// and ChartDefinitionId stays 0 until assigned.
		/// </summary>
		public ChartItemDefinition(int dataViewItemDefinitionId, ChartSeriesType chartSeriesType, ChartPointType chartPointType, Color color)
			: this()
		{
			this._dataViewItemDefinitionId = dataViewItemDefinitionId;
			this._chartSeriesTypeId = (int)chartSeriesType;
			this._chartPointTypeId = (int)chartPointType;
			this._colorArgb = color.ToArgb();
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// The label is the data view item's DisplayName, " - ", then the grouping's string form,
		/// and the colour starts as Blue. Adding to the list fires the add callback, which stamps
		/// this row's keys onto the new child before it is returned.
		/// </summary>
		public ChartItemGroupDefinition CreateGroupDefinition(DataViewItemDefinition dataViewItemDefinition, GroupByGrouping value)
		{
			ChartItemGroupDefinition chartItemGroupDefinition = new ChartItemGroupDefinition(dataViewItemDefinition.DisplayName + " - " + value, Color.Blue, value);
			ChartItemGroupDefinitionList.Add(chartItemGroupDefinition);
			return chartItemGroupDefinition;
		}

		/// <summary>
		/// Linear search by the child's own id; returns null when no child matches, including when
		/// the list is empty.
		/// </summary>
		public ChartItemGroupDefinition GetGroupDefinition(int chartItemGroupDefinitionId)
		{
			foreach(ChartItemGroupDefinition chartItemGroupDefinition in this.ChartItemGroupDefinitionList)
			{
				if (chartItemGroupDefinition.ChartItemGroupDefinitionId == chartItemGroupDefinitionId)
				{
					return chartItemGroupDefinition;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the colour of the first child whose Equals accepts the aggregation's
		/// RowGrouping, otherwise this series' Color; an empty list goes straight to the fallback.
		/// </summary>
		public Color GetColor(Aggregation aggregation)
		{
			if(this.ChartItemGroupDefinitionList.Count > 0) 
			{
				foreach(ChartItemGroupDefinition chartItemGroupDefinition in this.ChartItemGroupDefinitionList)
				{
					if (chartItemGroupDefinition.Equals(aggregation.RowGrouping)) 
					{
						return chartItemGroupDefinition.Color;
					}
				}
			}
			return this.Color;
		}

		/// <summary>
		/// Uses the same matching as GetColor; the first matching child's DisplayName wins.
		/// </summary>
		public string GetDisplayName(Aggregation aggregation)
		{
			if(this.ChartItemGroupDefinitionList.Count > 0) 
			{
				foreach(ChartItemGroupDefinition chartItemGroupDefinition in this.ChartItemGroupDefinitionList)
				{
					if (chartItemGroupDefinition.Equals(aggregation.RowGrouping)) 
					{
						return chartItemGroupDefinition.DisplayName;
					}
				}
			}

			// Fallback label: the aggregation item's DisplayName, plus " - " and the joined
			// grouping values when there are any. For DisplayName "Sales" with values "East" and
			// "Retail" the result is "Sales - East/Retail"; with no values it is just "Sales".
			string groupingDescription = GetGroupingDescription(aggregation.RowGrouping);
			string displayName = aggregation.DataViewItemDefinition.DisplayName;

			if(!string.IsNullOrEmpty(groupingDescription)) 
			{
				displayName += " - " + groupingDescription;
			}

			return displayName;
		}

		/// <summary>
		/// Joins each value's DisplayValue with "/" placed only between values; no values yield an
		/// empty string.
		/// </summary>
		private static string GetGroupingDescription(GroupByGrouping grouping)
		{
			StringBuilder displayValuesBuilder = new StringBuilder();

			foreach(GroupByOutputVariableValue outputVariableValue in grouping.Values)
			{
				if(displayValuesBuilder.Length > 0) displayValuesBuilder.AppendFormat("/");
				displayValuesBuilder.Append(outputVariableValue.DisplayValue);
			}

			return displayValuesBuilder.ToString();
		}

		#endregion
  
		#region Private Fields
    
		private int _chartDefinitionId;
		private int _dataViewItemDefinitionId;
		private int _colorArgb;
		private int _chartPointTypeId;
		private int _chartSeriesTypeId;
		private System.Data.Linq.Binary _rowVersion = DefaultRowVersion;
		private EntitySet<ChartItemGroupDefinition> _chartItemGroupDefinitionList;
		/// <summary>
		/// Starts empty; Reset clears it, and Clone copies it into a new list so the clone's
		/// pending deletions are tracked separately.
		/// </summary>
		private List<ChartItemGroupDefinition> _deletedChartItemGroupDefinitionList = new List<ChartItemGroupDefinition>();

		#endregion
  

		private static readonly Type _type = typeof(ChartItemDefinition);
		public ChartItemDefinition()
		{
			_chartItemGroupDefinitionList = new System.Data.Linq.EntitySet<ChartItemGroupDefinition>(new System.Action<ChartItemGroupDefinition>(this.ChartItemGroupDefinitionList_OnAdd), new System.Action<ChartItemGroupDefinition>(this.ChartItemGroupDefinitionList_OnRemove));
			OnCreated();
		}

		/// <summary>
		/// Same test as the frame entity: a null or default row version means the row has not been
		/// saved.
		/// </summary>
		public bool IsInsert()
		{
			return (_rowVersion == null) || (_rowVersion == PersistenceBase.DefaultRowVersion);
		}

		/// <summary>
		/// Cascades to every child still in the set; children in the deleted list are left as they
		/// are.
		/// </summary>
		public void MarkAsNew()
		{
			_rowVersion = PersistenceBase.DefaultRowVersion;
			foreach (ChartItemGroupDefinition item in this._chartItemGroupDefinitionList)
			{
				item.MarkAsNew();
			}
		}

		/// <summary>
		/// Clears the modified flag and forgets pending child deletions, then resets each current
		/// child.
		/// </summary>
		public void Reset()
		{
			IsModified = false;
			this._deletedChartItemGroupDefinitionList.Clear();
			foreach (ChartItemGroupDefinition item in this._chartItemGroupDefinitionList)
			{
				item.Reset();
			}
		}

		/// <summary>
		/// MemberwiseClone would leave the deleted list and the child set shared with the original,
		/// so both are replaced. The deleted list becomes a new list holding the same entities, and
		/// each child is cloned into the fresh set, where the clone's add callback gives the copy
		/// the clone's keys.
		/// </summary>
		public ChartItemDefinition Clone()
		{
			ChartItemDefinition clone = (ChartItemDefinition)this.MemberwiseClone();

			clone._deletedChartItemGroupDefinitionList = new List<ChartItemGroupDefinition>(this._deletedChartItemGroupDefinitionList);

			clone.CreateNewChartItemGroupDefinitionList();
			foreach (ChartItemGroupDefinition item in _chartItemGroupDefinitionList)
			{
				clone.ChartItemGroupDefinitionList.Add(item.Clone());
			}

			return clone;
		}
	}
}
