/*
 * Maps a chart definition row to LINQ to SQL and owns its child rows: a list of axes, a list of
 * chart items, and one display-properties object and one value-labels object that every instance
 * creates on construction. When the parent key changes, the new key is copied into all four kinds
 * of child, and the add handlers on both lists stamp each added child with the current key. A
 * removed child that already has a row version is queued in a deleted list, which persistence code
 * reads through the internal properties and Reset clears. MarkAsNew, Reset and Clone each walk the
 * same children, so the whole tree changes state together.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Exceptions = CymeVik.Business.Core.Exceptions;
using CymeVik.Business.Core;
using CymeVik.Business.Sql;
using CymeVik.Business.Permissions;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using CymeVik.Common.Core.Workspaces;

namespace CymeVik.Business.Workspaces
{
	/// <summary>
	/// A ChartDefinition describes how to construct a map or chart.
	/// </summary>
	[Table(Name="dbo.ChartDefinition")]
	public class ChartDefinition : PersistenceBase, IWorkspaceCodedEntity
	{
		private static readonly Type _type = typeof(ChartDefinition);

		#region Columns

		private int _chartDefinitionId;
		private int _workspaceId;
		private int _dataViewDefinitionId;
		private string _code;
		private string _chartDefinitionName;
		private string _description;
		private string _chartTitle;
		/// <summary>
		/// The database generates this timestamp. It stays null until a stored row supplies one,
		/// which is exactly what IsInsert tests and what MarkAsNew restores.
		/// </summary>
		[Column(Name = "RowVersion", Storage = "_rowVersion", IsVersion = true, DbType = "timestamp NOT NULL", CanBeNull = false, IsDbGenerated = true)]
		private Binary _rowVersion;
		private EntityRef<ChartDisplayProperties> _chartDisplayProperties;
		private EntityRef<ChartValueLabelsDefinition> _chartValueLabelsDefinition;
		private EntitySet<AxisDefinition> _axisDefinitionList;
		private EntitySet<ChartItemDefinition> _chartItemDefinitionList;
        /// <summary>
        /// The remove handlers record saved children taken out of the lists here. Children that
        /// were never saved are not recorded.
        /// </summary>
        private List<AxisDefinition> _deletedAxisDefinitionList = new List<AxisDefinition>();
        private List<ChartItemDefinition> _deletedChartItemDefinitionList = new List<ChartItemDefinition>();
		#endregion
		#region Metadata

        public ClassMetadata Metadata
        {
            get { return ClassMetadata.Instance; }
        }

        public override Type GetEntityType()
        {
            return _type;
        }
		#endregion
		#region Constructor

		[DebuggerStepThrough]
		public ChartDefinition()
		{
			// OnCreated, at the end of the constructor, overwrites both defaults with fresh child
			// objects.
			_chartDisplayProperties = default(EntityRef<ChartDisplayProperties>);
			_chartValueLabelsDefinition = default(EntityRef<ChartValueLabelsDefinition>);
			// The handlers are bound to this instance, so adds stamp this chart's key and removals
			// land in this chart's deleted lists.
			_axisDefinitionList = new EntitySet<AxisDefinition>(AxisDefinitionList_OnAdd, AxisDefinitionList_OnRemove);
			_chartItemDefinitionList = new EntitySet<ChartItemDefinition>(ChartItemDefinitionList_OnAdd, ChartItemDefinitionList_OnRemove);
			OnCreated();
		}

		#endregion
		#region State Methods

		public bool IsInsert()
		{
			// A null row version means no stored row has been seen, so the entity is treated as
			// needing an insert.
			return (_rowVersion == null);
		}

		public void MarkAsNew()
		{
			// Clearing the row version makes IsInsert true for the parent. MarkAsNew is then
			// cascaded to every axis, every item and both single children.
			_rowVersion = (Binary) null;
            foreach (AxisDefinition child in _axisDefinitionList)
            {
                child.MarkAsNew();
            }
			// Expects both single children to be present, as OnCreated sets them on construction.
			_chartDisplayProperties.Entity.MarkAsNew();
            foreach (ChartItemDefinition child in _chartItemDefinitionList)
            {
                child.MarkAsNew();
            }
			_chartValueLabelsDefinition.Entity.MarkAsNew();
		}

		public void Reset()
		{
			// Makes the current state the baseline: clears the modified flag, forgets queued
			// deletions and resets every child. OnReset then records the current Code as
			// OriginalCode.
			IsModified = false;
			_deletedAxisDefinitionList.Clear();
            foreach (AxisDefinition child in _axisDefinitionList)
            {
                child.Reset();
            }
            _chartDisplayProperties.Entity.Reset();
			_deletedChartItemDefinitionList.Clear();
            foreach (ChartItemDefinition child in _chartItemDefinitionList)
            {
                child.Reset();
            }
	        _chartValueLabelsDefinition.Entity.Reset();
	        OnReset();
		}

		public ChartDefinition Clone()
		{
			// MemberwiseClone copies references, so the clone would share the original's
			// EntitySets and deleted lists. Each one is replaced below with the clone's own.
			ChartDefinition instance = (ChartDefinition) MemberwiseClone();
			instance._deletedAxisDefinitionList = new List<AxisDefinition>(_deletedAxisDefinitionList);
			// A new EntitySet is needed because the copied one is the same object and its handlers
			// are bound to the original. Adding to it would stamp keys from, and queue deletions
			// into, the original.
			instance.CreateNewAxisDefinitionList();
			foreach (AxisDefinition axisDefinition in AxisDefinitionList)
			{
				// Adding a cloned child runs the clone's add handler, which sets the child's
				// ChartDefinitionId to the clone's key. That key was copied unchanged from the
				// original.
				instance.AxisDefinitionList.Add(axisDefinition.Clone());
			}
			// The reference differs, so the setter swaps the shared display-properties object for
			// its copy.
			instance.ChartDisplayProperties = ChartDisplayProperties.Clone();
			instance._deletedChartItemDefinitionList = new List<ChartItemDefinition>(_deletedChartItemDefinitionList);
			instance.CreateNewChartItemDefinitionList();
			foreach (ChartItemDefinition chartItemDefinition in ChartItemDefinitionList)
			{
				instance.ChartItemDefinitionList.Add(chartItemDefinition.Clone());
			}
			instance.ChartValueLabelsDefinition = ChartValueLabelsDefinition.Clone();

			return instance;
		}

		#endregion
		#region Persistent Properties
		[Column(Storage="_chartDefinitionId", DbType="int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public int ChartDefinitionId
		{
			get
			{
                return this._chartDefinitionId;
            }
			set
			{
				// Only a real change propagates. For example, when identity 42 is assigned to a
				// new chart, every axis, every item and both single children get ChartDefinitionId
				// 42 before PropertyChanged fires.
				if ((this._chartDefinitionId != value))
				{
                    this.OnPropertyChanging("ChartDefinitionId");
                    this._chartDefinitionId = value;
                    this.UpdateChildrensPrimaryKey();
                    this.OnPropertyChanged("ChartDefinitionId");
                }
			}
		}

	    [Column(Storage="_workspaceId", DbType="int NOT NULL", CanBeNull=false)]
		public int WorkspaceId
		{
			get
			{
			    return this._workspaceId;
			}
			set
			{
				if ((this._workspaceId != value))
				{
                    this.OnPropertyChanging("WorkspaceId");
                    this._workspaceId = value;
                    this.OnPropertyChanged("WorkspaceId");
                }
			}
		}

	    [Column(Storage="_dataViewDefinitionId", DbType="int NOT NULL", CanBeNull=false)]
		public int DataViewDefinitionId
		{
			get
			{
			    return this._dataViewDefinitionId;
			}
			set
			{
				if ((this._dataViewDefinitionId != value))
				{
                    this.OnPropertyChanging("DataViewDefinitionId");
                    this._dataViewDefinitionId = value;
                    this.OnPropertyChanged("DataViewDefinitionId");
                }
			}
		}

	    [Column(Storage="_code", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string Code
		{
			get
			{
			    return this._code;
			}
			set
			{
                // StringUtils.TrimAndNullOutEmptyString normalizes the value before the
                // comparison, so an input that normalizes to the stored value raises no change
                // events.
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._code != value))
				{
                    this.OnPropertyChanging("Code");
                    this._code = value;
                    this.OnPropertyChanged("Code");
                }
			}
		}

	    [Column(Storage="_chartDefinitionName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string ChartDefinitionName
		{
			get
			{
			    return this._chartDefinitionName;
			}
			set
			{
                // Normalized the same way as Code before the change check.
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._chartDefinitionName != value))
				{
                    this.OnPropertyChanging("ChartDefinitionName");
                    this._chartDefinitionName = value;
                    this.OnPropertyChanged("ChartDefinitionName");
                }
			}
		}

	    [Column(Storage="_description", DbType="varchar(500)")]
		public string Description
		{
			get
			{
			    return this._description;
			}
			set
			{
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._description != value))
				{
                    this.OnPropertyChanging("Description");
                    this._description = value;
                    this.OnPropertyChanged("Description");
                }
			}
		}

	    [Column(Storage="_chartTitle", DbType="varchar(80)")]
		public string ChartTitle
		{
			get
			{
			    return this._chartTitle;
			}
			set
			{
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._chartTitle != value))
				{
                    this.OnPropertyChanging("ChartTitle");
                    this._chartTitle = value;
                    this.OnPropertyChanged("ChartTitle");
                }
			}
		}
		[Association(Name="FK_ChartDisplayProperties_ChartDefinition", Storage="_chartDisplayProperties", ThisKey="ChartDefinitionId", OtherKey="ChartDefinitionId", IsUnique=true, IsForeignKey=false)]
		public ChartDisplayProperties ChartDisplayProperties
		{
			get
			{
			    return this._chartDisplayProperties.Entity;
			}
			set
			{
				// Compares by reference: assigning the same object does nothing, while an equal
				// but distinct copy replaces the child. This association raises only
				// PropertyChanged.
				if (!ReferenceEquals(this._chartDisplayProperties.Entity, value))
				{
                    this._chartDisplayProperties.Entity = value;
                    this.OnPropertyChanged("ChartDisplayProperties");
                }
			}
		}

		[Association(Name = "FK_ChartValueLabelsDefinition_ChartDefinition", Storage = "_chartValueLabelsDefinition", ThisKey = "ChartDefinitionId", OtherKey = "ChartDefinitionId", IsUnique = true, IsForeignKey = false)]
		public ChartValueLabelsDefinition ChartValueLabelsDefinition
		{
			get
			{
				return this._chartValueLabelsDefinition.Entity;
			}
			set
			{
				if (!ReferenceEquals(this._chartValueLabelsDefinition.Entity, value))
				{
					this._chartValueLabelsDefinition.Entity = value;
					this.OnPropertyChanged("ChartValueLabelsDefinition");
				}
			}
		}
		#endregion
		#region Non-persistent properties

		/// <summary>
		/// Called from the ChartDefinitionId setter. It copies the new key into every axis and item
		/// and into both single children, which must be non-null.
		/// </summary>
		private void UpdateChildrensPrimaryKey()
		{
            foreach (AxisDefinition child in AxisDefinitionList)
            {
                child.ChartDefinitionId = this.ChartDefinitionId;
            }
            this.ChartDisplayProperties.ChartDefinitionId = this.ChartDefinitionId;
            foreach (ChartItemDefinition child in ChartItemDefinitionList)
            {
                child.ChartDefinitionId = this.ChartDefinitionId;
            }
		    this.ChartValueLabelsDefinition.ChartDefinitionId = ChartDefinitionId;
        }

		private void CreateNewAxisDefinitionList()
		{
			_axisDefinitionList = new EntitySet<AxisDefinition>(AxisDefinitionList_OnAdd, AxisDefinitionList_OnRemove);
		}
        [Association(Name = "FK_AxisDefinition_ChartDefinition", Storage = "_axisDefinitionList", ThisKey="ChartDefinitionId", OtherKey="ChartDefinitionId")]
		public EntitySet<AxisDefinition> AxisDefinitionList
		{
            get { return _axisDefinitionList; }
            // Assign replaces the contents of the existing EntitySet rather than the field, so the
            // handlers attached in the constructor stay in place.
            set { _axisDefinitionList.Assign(value); }
		}
        internal List<AxisDefinition> DeletedAxisDefinitionList
        {
            get { return _deletedAxisDefinitionList; }
        }
		[DebuggerStepThrough]
		private void AxisDefinitionList_OnAdd(AxisDefinition entity)
		{
			// Reads the field directly. On a new, unsaved chart the child gets 0, and
			// UpdateChildrensPrimaryKey corrects it once the chart's key changes.
			entity.ChartDefinitionId = _chartDefinitionId;
		}
		[DebuggerStepThrough]
		private void AxisDefinitionList_OnRemove(AxisDefinition entity)
		{
            // Only children that already have a row version are queued for deletion. A child added
            // and removed before any save is simply dropped.
            if (!entity.IsInsert()) _deletedAxisDefinitionList.Add(entity);
		}
		private void CreateNewChartItemDefinitionList()
		{
			_chartItemDefinitionList = new EntitySet<ChartItemDefinition>(ChartItemDefinitionList_OnAdd, ChartItemDefinitionList_OnRemove);
		}
        [Association(Name = "FK_ChartItemDefinition_ChartDefinition", Storage = "_chartItemDefinitionList", ThisKey = "ChartDefinitionId", OtherKey = "ChartDefinitionId")]
		public EntitySet<ChartItemDefinition> ChartItemDefinitionList
		{
            get { return _chartItemDefinitionList; }
            set { _chartItemDefinitionList.Assign(value); }
        }
        internal List<ChartItemDefinition> DeletedChartItemDefinitionList
        {
            get { return _deletedChartItemDefinitionList; }
        }
		[DebuggerStepThrough]
		private void ChartItemDefinitionList_OnAdd(ChartItemDefinition entity)
		{
			entity.ChartDefinitionId = _chartDefinitionId;
		}
		[DebuggerStepThrough]
		private void ChartItemDefinitionList_OnRemove(ChartItemDefinition entity)
		{
            // Same rule as for axes: only previously stored items are queued.
            if (!entity.IsInsert()) _deletedChartItemDefinitionList.Add(entity);
		}

        public int EntityId
        {
            get { return ChartDefinitionId; }
        }

        public string Name
        {
            get { return ChartDefinitionName; }
        }

        /// <summary>
        /// Set to Code on load and on Reset, so comparing it with Code shows whether the code was
        /// edited since then.
        /// </summary>
        public string OriginalCode { get; private set; }

        /// <summary>
        /// Not mapped to a column.
        /// </summary>
        public bool HasData { get; set; }

        public AxisDefinition XAxis
        {
            // Reading this property can add an axis. On a chart with no HorizontalX axis, a new
            // one is appended to AxisDefinitionList, and later reads return that same axis.
            get { return GetOrCreateAxis(AxisDefinitionType.HorizontalX); }
        }

        public AxisDefinition YAxis
        {
            get { return GetOrCreateAxis(AxisDefinitionType.VerticalY); }
        }
		#endregion
		#region Constructors

		public ChartDefinition(int workspaceId) : this()
		{
			// Sets the field directly, so no change notifications are raised during construction.
			_workspaceId = workspaceId;
		}

	    #endregion

		public ChartItemDefinition GetItem(int dataViewItemDefinitionId)
		{
			// SingleOrDefault returns null when no item matches and throws
			// InvalidOperationException when two or more items share the id.
			ChartItemDefinition chartItemDefinition = ChartItemDefinitionList
				.SingleOrDefault(ci => ci.DataViewItemDefinitionId == dataViewItemDefinitionId);
			return chartItemDefinition;
		}

        private AxisDefinition GetOrCreateAxis(AxisDefinitionType type)
        {
            foreach (AxisDefinition axis in AxisDefinitionList)
            {
                // Compares the stored integer type id with the enum value. If several axes share a
                // type, the first in list order wins.
                if (axis.AxisDefinitionTypeId == (int)type) return axis;
            }
            // The new axis gets the current key, and the add handler sets the same value again
            // from the field.
            AxisDefinition newAxis = new AxisDefinition(this.ChartDefinitionId, type);

            AxisDefinitionList.Add(newAxis);
            return newAxis;
        }

        public bool IncludesItem(int dataViewItemDefinitionId)
		{
			ChartItemDefinition chartItemDefinition = GetItem(dataViewItemDefinitionId);
			return chartItemDefinition != null;
		}

		#region Metadata inner class

		public class ClassMetadata
		{
			public static ClassMetadata Instance
			{
				get { return _instance; }
			}
			/// <summary>
			/// Each entry pairs the property name with a flag that matches the column's NOT NULL
			/// setting, the varchar length where there is one, and the CLR type.
			/// </summary>
			public PropertyMetadata ChartDefinitionId = new PropertyMetadata("ChartDefinitionId", true, null, typeof(int));
            
			public PropertyMetadata WorkspaceId = new PropertyMetadata("WorkspaceId", true, null, typeof(int));
            
			public PropertyMetadata DataViewDefinitionId = new PropertyMetadata("DataViewDefinitionId", true, null, typeof(int));
            
			public PropertyMetadata Code = new PropertyMetadata("Code", true, 80, typeof(string));
            
			public PropertyMetadata ChartDefinitionName = new PropertyMetadata("ChartDefinitionName", true, 80, typeof(string));
            
			public PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(string));
            
			public PropertyMetadata ChartTitle = new PropertyMetadata("ChartTitle", false, 80, typeof(string));
            
			public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(byte[]));
            
			private ClassMetadata()
			{
			}

			/// <summary>
			/// Created once. Its public fields are mutable, which the static constructor relies on
			/// to replace the Code entry.
			/// </summary>
			private static readonly ClassMetadata _instance = new ClassMetadata();
		}

		#endregion
		#region Lifecycle

	    private void OnLoaded()
	    {
	        // Captures the code as loaded so later edits can be detected against it.
	        OriginalCode = Code;
	    }
        static ChartDefinition()
        {
            // Replaces the per-class Code metadata with the shared EntityConstants.Code entry
            // before any ChartDefinition is created.
            ClassMetadata.Instance.Code = EntityConstants.Code;
        }

        private void OnReset()
        {
            OriginalCode = Code;
        }

        private void OnCreated()
        {
            // Each new chart gets its own display-properties and value-labels objects from their
            // Create factories. MarkAsNew, Reset, Clone and UpdateChildrensPrimaryKey all
            // dereference these objects.
            _chartDisplayProperties = new EntityRef<ChartDisplayProperties>(ChartDisplayProperties.Create());
            _chartValueLabelsDefinition = new EntityRef<ChartValueLabelsDefinition>(ChartValueLabelsDefinition.Create());
        }
		#endregion
    }
}
