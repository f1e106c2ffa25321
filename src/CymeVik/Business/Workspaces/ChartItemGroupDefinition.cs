/*
 * Represents one stored chart item group, mapped to dbo.ChartItemGroupDefinition through LINQ to
 * SQL attributes. It holds a display name, an ARGB colour and a set of ChartItemGroupValue child
 * rows, each pairing a data set output variable id with a value string. The grouping constructor
 * copies a GroupByGrouping into child rows, and Equals later tests whether a grouping has exactly
 * the same variable and value pairs. The child EntitySet's add and remove callbacks keep each
 * child's foreign key in step with this definition's id and record removed, already stored
 * children in a deleted list. MarkAsNew and Reset cascade to the children, and Clone copies the
 * child list.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Diagnostics;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Drawing;

using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;

namespace CymeVik.Business.Workspaces
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.ChartItemGroupDefinition")]
	public class ChartItemGroupDefinition : PersistenceBase
	{
		/// <summary>
		/// Wraps ColorArgb so the column stays an int, and setting goes through the ColorArgb
		/// setter and its change events; for example Color.Red is stored as -65536 and read back
		/// with FromArgb.
		/// </summary>
		public Color Color
		{
			get
			{
				return Color.FromArgb(ColorArgb);
			}

			set
			{
				ColorArgb = value.ToArgb();
			}
		}
		/// <summary>
		/// Calls the parameterless constructor first, so the child list exists and OnCreated has
		/// set the id before the children are built with it. Fields are assigned directly here, so
		/// DisplayName skips its setter's normalisation and no change events fire. Adding each
		/// child also runs ChartItemGroupValueList_OnAdd, which writes the same id again.
		/// </summary>
		public ChartItemGroupDefinition(string displayName, Color color, GroupByGrouping grouping)
			: this()
		{
			_displayName = displayName;
			_colorArgb = color.ToArgb();
			foreach (GroupByOutputVariableValue value in grouping.Values)
				ChartItemGroupValueList.Add(new ChartItemGroupValue(ChartItemGroupDefinitionId, value));
		}

		/// <summary>
		/// True only when the counts match and every stored child has an entry under the same
		/// DataSetOutputVariableId whose Value.ToString() equals the stored string, compared
		/// case-sensitively and ordinally. For example, stored {7:"North"} matches a one-value
		/// grouping with "North" for variable 7, but not "north" or a grouping that also holds
		/// variable 8.
		/// </summary>
		public bool Equals(GroupByGrouping grouping)
		{
			if (ChartItemGroupValueList.Count != grouping.Values.Count)
				return false;

			foreach (ChartItemGroupValue groupValue in ChartItemGroupValueList)
			{
				// A stored variable id that is absent from the grouping means no match, even when
				// the counts match.
				if (!grouping.ValueDictionary.ContainsKey(groupValue.DataSetOutputVariableId))
					return false;
				var value = grouping.ValueDictionary[groupValue.DataSetOutputVariableId];
				// Compared as strings because the child row kept the ToString form of the value
				// when it was created.
				if (groupValue.Value != value.Value.ToString())
					return false;
			}
			return true;
		}

		#region Entity Metadata
		
		/// <summary>
		/// Returns the shared ClassMetadata singleton, so every instance sees the same
		/// PropertyMetadata objects.
		/// </summary>
		public ClassMetadata Metadata
		{
			get { return ClassMetadata.Instance; }
		}

		//Holds the entity type for this instance
		static readonly Type _type = typeof(ChartItemGroupDefinition);

		public override System.Type GetEntityType()
		{
			return _type;
		}
		
		/// <summary>
		/// Describes each mapped column once; every column here passes true as the second argument,
		/// matching their NOT NULL declarations, and DisplayName carries 120, the varchar(120)
		/// length.
		/// </summary>
		public class ClassMetadata
		{
			public static ClassMetadata Instance
			{
				get
				{
					return _instance;
				}
			}

			public PropertyMetadata ChartItemGroupDefinitionId = new PropertyMetadata("ChartItemGroupDefinitionId", true, null, typeof(int), false);
			public PropertyMetadata ChartDefinitionId = new PropertyMetadata("ChartDefinitionId", true, null, typeof(int), false);
			public PropertyMetadata DataViewItemDefinitionId = new PropertyMetadata("DataViewItemDefinitionId", true, null, typeof(int), false);
			public PropertyMetadata ColorArgb = new PropertyMetadata("ColorArgb", true, null, typeof(int), false);
			public PropertyMetadata DisplayName = new PropertyMetadata("DisplayName", true, 120, typeof(string), false);
			public PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(Guid), false);
			public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(Binary), false);

			private ClassMetadata()
			{
			}
			
			private static readonly ClassMetadata _instance = new ClassMetadata();
		}
		
		#endregion
		
		
		
		#region Private
		
		private int _chartItemGroupDefinitionId;

		private int _chartDefinitionId;

		private int _dataViewItemDefinitionId;

		private int _colorArgb;

		private string _displayName;

		/// <summary>
		/// Built in the constructor and again in Clone, each time with callbacks bound to the
		/// owning instance.
		/// </summary>
		private EntitySet<ChartItemGroupValue> _chartItemGroupValueList;

		/// <summary>
		/// Every new instance gets a fresh Guid; Clone copies it, so a clone shares the original's
		/// GlobalId.
		/// </summary>
		private Guid _globalId = Guid.NewGuid();

		/// <summary>
		/// Starts at DefaultRowVersion so a new instance reports IsInsert until a stored version is
		/// set.
		/// </summary>
		private Binary _rowVersion = DefaultRowVersion;
		
		/// <summary>
		/// Already stored children removed from ChartItemGroupValueList; filled by
		/// ChartItemGroupValueList_OnRemove and emptied by Reset.
		/// </summary>
		private List<ChartItemGroupValue> _deletedChartItemGroupValueList = new List<ChartItemGroupValue>();

		#endregion
		
		[DebuggerStepThrough]
		public ChartItemGroupDefinition()
		{
			// The callbacks capture this instance, which is why Clone builds its own set instead
			// of sharing this one.
			_chartItemGroupValueList = new EntitySet<ChartItemGroupValue>(new Action<ChartItemGroupValue>(this.ChartItemGroupValueList_OnAdd), new Action<ChartItemGroupValue>(this.ChartItemGroupValueList_OnRemove));
			OnCreated();
		}
		
		public bool IsInsert()
		{
			return _rowVersion == null || _rowVersion == DefaultRowVersion;
		}
		
		/// <summary>
		/// Also marks every child as new, so IsInsert returns true on each of them as well.
		/// </summary>
		public void MarkAsNew()
		{
			_rowVersion = DefaultRowVersion; //Set the default version so IsInsert returns true

			foreach (ChartItemGroupValue chiv in _chartItemGroupValueList)
				chiv.MarkAsNew();
		}

		/// <summary>
		/// Clears the modified flag and the deleted-children list, then resets every child; the
		/// children stay in the list.
		/// </summary>
		public void Reset()
		{
			IsModified = false;

			_deletedChartItemGroupValueList.Clear();

			foreach (ChartItemGroupValue chiv in _chartItemGroupValueList)
				chiv.Reset();
		}

		/// <summary>
		/// MemberwiseClone copies references, so the deleted list and the child set would otherwise
		/// be shared with the original. Child clones are added through the new set, whose OnAdd
		/// gives them the clone's id, equal to the original's because the int field was copied.
		/// </summary>
		public ChartItemGroupDefinition Clone()
		{
			var clone = (ChartItemGroupDefinition) this.MemberwiseClone();
			clone._deletedChartItemGroupValueList = new List<ChartItemGroupValue>(this._deletedChartItemGroupValueList);

			// Must run before the loop: without it the adds would land in the original's EntitySet
			// and run callbacks bound to the original.
			clone.CreateNewChartItemGroupValueList();
			foreach (ChartItemGroupValue item in this.ChartItemGroupValueList)
				clone.ChartItemGroupValueList.Add(item.Clone());

			return clone;
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="ChartItemGroupDefinitionId", Storage="_chartItemGroupDefinitionId", DbType="int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public int ChartItemGroupDefinitionId
		{
			get
			{
				return this._chartItemGroupDefinitionId;
			}
			set
			{
				if ((this._chartItemGroupDefinitionId != value))
				{
					this.OnPropertyChanging("ChartItemGroupDefinitionId");
					this._chartItemGroupDefinitionId = value;
					// Pushes the new key into every child's foreign key during the change
					// notification; writing the backing field directly, as OnCreated does, skips
					// this.
					this.UpdateChildrensPrimaryKey();
					this.OnPropertyChanged("ChartItemGroupDefinitionId");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="ChartDefinitionId", Storage="_chartDefinitionId", DbType="int NOT NULL", CanBeNull=false)]
		public int ChartDefinitionId
		{
			get
			{
				return this._chartDefinitionId;
			}
			set
			{
				if ((this._chartDefinitionId != value))
				{
					this.OnPropertyChanging("ChartDefinitionId");
					this._chartDefinitionId = value;
					this.OnPropertyChanged("ChartDefinitionId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="DataViewItemDefinitionId", Storage="_dataViewItemDefinitionId", DbType="int NOT NULL", CanBeNull=false)]
		public int DataViewItemDefinitionId
		{
			get
			{
				return this._dataViewItemDefinitionId;
			}
			set
			{
				if ((this._dataViewItemDefinitionId != value))
				{
					this.OnPropertyChanging("DataViewItemDefinitionId");
					this._dataViewItemDefinitionId = value;
					this.OnPropertyChanged("DataViewItemDefinitionId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="ColorArgb", Storage="_colorArgb", DbType="int NOT NULL", CanBeNull=false)]
		public int ColorArgb
		{
			get
			{
				return this._colorArgb;
			}
			set
			{
				if ((this._colorArgb != value))
				{
					this.OnPropertyChanging("ColorArgb");
					this._colorArgb = value;
					this.OnPropertyChanged("ColorArgb");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="DisplayName", Storage="_displayName", DbType="varchar(120) NOT NULL", CanBeNull=false)]
		public string DisplayName
		{
			get
			{
				return this._displayName;
			}
			set
			{
				// The value passes through StringUtils.TrimAndNullOutEmptyString first, so change
				// events depend on the normalised value, not the raw input.
				value = StringUtils.TrimAndNullOutEmptyString(value);

				if ((this._displayName != value))
				{
					this.OnPropertyChanging("DisplayName");
					this._displayName = value;
					this.OnPropertyChanged("DisplayName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="GlobalId", Storage="_globalId", DbType="uniqueidentifier NOT NULL", CanBeNull=false)]
		public Guid GlobalId
	    {
			get
			{
				return this._globalId;
			}

			set
			{
				if (_globalId != value)
				{
					OnPropertyChanging("GlobalId");
					_globalId = value;
					OnPropertyChanged("GlobalId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="RowVersion", Storage="_rowVersion", DbType="timestamp NOT NULL", IsDbGenerated=true, IsVersion=true, CanBeNull=false)]
		public Binary RowVersion
		{
			get
			{
				return this._rowVersion;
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
		
		void UpdateChildrensPrimaryKey()
		{
			foreach (ChartItemGroupValue value in ChartItemGroupValueList)
				value.ChartItemGroupDefinitionId = ChartItemGroupDefinitionId;
		}
		
		private void CreateNewChartItemGroupValueList()
		{
			_chartItemGroupValueList = new EntitySet<ChartItemGroupValue>(new Action<ChartItemGroupValue>(this.ChartItemGroupValueList_OnAdd), new Action<ChartItemGroupValue>(this.ChartItemGroupValueList_OnRemove));
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK_ChartItemGroupValue_ChartItemGroupDefinition", Storage="_chartItemGroupValueList", ThisKey="ChartItemGroupDefinitionId", OtherKey="ChartItemGroupDefinitionId")]
		public EntitySet<ChartItemGroupValue> ChartItemGroupValueList
		{
			get
			{
				return this._chartItemGroupValueList;
			}

			set
			{
				// Assign refills the existing EntitySet rather than replacing the field, so the
				// callbacks wired in the constructor stay attached.
				this._chartItemGroupValueList.Assign(value);
			}
		}

		internal List<ChartItemGroupValue> DeletedChartItemGroupValueList
		{
			get
			{
				return _deletedChartItemGroupValueList;
			}
		}

		[DebuggerStepThrough]
		private void ChartItemGroupValueList_OnAdd(ChartItemGroupValue entity)
		{
			// Links a newly added child to this definition's current id; later id changes reach it
			// through UpdateChildrensPrimaryKey.
			entity.ChartItemGroupDefinitionId = this._chartItemGroupDefinitionId;
		}

		[DebuggerStepThrough]
		private void ChartItemGroupValueList_OnRemove(ChartItemGroupValue entity)
		{
			// A removed child that was never saved is simply dropped; only stored ones are
			// remembered for deletion.
			if (!entity.IsInsert())
				this._deletedChartItemGroupValueList.Add(entity);
		}

		private void OnCreated()
		{
			// In a new instance the id is still 0 here; the result goes straight into the field,
			// so no change events fire and no children exist yet to update.
			_chartItemGroupDefinitionId = EntityIdManager.GetNextIdIfNecessary(ChartItemGroupDefinitionId);
		}
	}
}
#pragma warning restore 1591
