/*
 * A LINQ to SQL mapped chart record in a workspace that owns two one-to-one children (display
 * properties and value labels) and two child sets (chart items and axes). When the
 * database-generated ChartDefinitionId changes, the new key is pushed into every child, and the
 * set callbacks stamp the current key on each added child. Removing a child that was already
 * stored records it in a deleted list. MarkAsNew, Reset and Clone each walk the same four kinds of
 * children, so a new child kind must be added to all of them. A static singleton holds per-column
 * metadata that mirrors the Column attributes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;

using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Workspaces;

namespace CymeVik.Business.Workspaces
{
	/// <summary>
	/// Binds the class to the dbo.ChartDefinition table for LINQ to SQL mapping.
	/// </summary>
	[Table(Name="dbo.ChartDefinition")]
	public class ChartDefinition :PersistenceBase, IWorkspaceCodedEntity
	{
        #region IEntity Members

        /// <summary>
        /// Returns the identity key, which stays at the int default of 0 until a database insert
        /// assigns a value.
        /// </summary>
        public int EntityId
        {
            get { return ChartDefinitionId; }
        }

        public string Name
        {
            get { return this.ChartDefinitionName; }
        }
        #endregion
       
        #region IWorkspaceCodedEntity Members

        /// <summary>
        /// Holds Code as it was when OnReset or OnLoaded last ran, so comparing it with Code shows
        /// whether the code has changed since then.
        /// </summary>
        public string OriginalCode { get; private set; }

        public bool HasData { get; set; }

        #endregion

        #region Convenience Methods
        /// <summary>
        /// Chaining to the parameterless constructor first creates the child sets and one-to-one
        /// children; the workspace is then written to the field directly, so no property-change
        /// events are raised.
        /// </summary>
        public ChartDefinition(int workspaceId): this()
		{
			_workspaceId = workspaceId;
		}

		public ChartItemDefinition GetItem(int dataViewItemDefinitionId)
		{
			// SingleOrDefault returns null when no item matches and throws
			// InvalidOperationException when two items share the id; IncludesItem inherits both
			// behaviours.
			return this.ChartItemDefinitionList.Where(ci => ci.DataViewItemDefinitionId == dataViewItemDefinitionId).SingleOrDefault();
		}

        /// <summary>
        /// Does a linear search for an axis whose type id matches; if none is found, it creates one
        /// with the current key and adds it to the set. Reading XAxis or YAxis can therefore add a
        /// row, though at most one per type per call.
        /// </summary>
        private AxisDefinition GetOrCreateAxis(AxisDefinitionType type)
        {
            foreach (AxisDefinition axis in this.AxisDefinitionList)
            {
                if (axis.AxisDefinitionTypeId == (int)type)
                {
                    return axis;
                }
            }

            AxisDefinition ret = new AxisDefinition(this.ChartDefinitionId, type);
            this.AxisDefinitionList.Add(ret);
            return ret;
        }
		#endregion

		#region MetaData Helpers
		/// <summary>
		/// Does this chart contain the given item or not?
		/// </summary>
		/// <param name="dataViewItemDefinitionId"></param>
		/// <returns>true if item included, false otherwise</returns>
		public bool IncludesItem(int dataViewItemDefinitionId)
		{
			return this.GetItem(dataViewItemDefinitionId) != null;
		}

		/// <summary>
		/// Replaces the Code entry in the singleton with EntityConstants.Code before any instance
		/// can read Metadata, so the 80-character Code entry declared below is overridden.
		/// </summary>
		static ChartDefinition()
		{
			ChartDefinition.ClassMetadata.Instance.Code = EntityConstants.Code;
		}

		public ChartDefinition.ClassMetadata Metadata
		{
			get { return ChartDefinition.ClassMetadata.Instance; }
		}

		/// <summary>
		/// In each entry, the second argument matches the NOT NULL flag of the Column attribute and
		/// the third matches its varchar length, for example 500 for Description and null for
		/// non-string columns.
		/// </summary>
		public class ClassMetadata
		{
			private ClassMetadata()
			{
			}

			private static readonly ChartDefinition.ClassMetadata _instance = new ChartDefinition.ClassMetadata();
			public static ChartDefinition.ClassMetadata Instance
			{
				get { return _instance; }
			}
			
			public PropertyMetadata ChartDefinitionId = new PropertyMetadata("ChartDefinitionId", true, null, typeof(Int32), false);
			public PropertyMetadata WorkspaceId = new PropertyMetadata("WorkspaceId", true, null, typeof(Int32), false);
			public PropertyMetadata DataViewDefinitionId = new PropertyMetadata("DataViewDefinitionId", true, null, typeof(Int32), false);
			public PropertyMetadata Code = new PropertyMetadata("Code", true , 80, typeof(String), false);
			public PropertyMetadata ChartDefinitionName = new PropertyMetadata("ChartDefinitionName", true , 80, typeof(String), false);
			public PropertyMetadata Description = new PropertyMetadata("Description", false , 500, typeof(String),false);
			public PropertyMetadata ChartTitle = new PropertyMetadata("ChartTitle", false , 80, typeof(String),false);
			public PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(Guid), false);
			public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(Binary), false);
		}
		#endregion

		#region Factory Construction
		/// <summary>
		/// Cached once so GetEntityType returns the same Type object for every instance.
		/// </summary>
		private static readonly Type _type  = typeof(ChartDefinition);

		public override Type GetEntityType()
		{
			return _type;
		}

		/// <summary>
		/// The child sets must be created before OnCreated runs, and every one-to-one child must
		/// exist before MarkAsNew or Reset is called, because both of those methods dereference
		/// .Entity without checking it.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough()]
		public ChartDefinition()
		{
			this.CreateNewChartItemDefinitionList();
			this.CreateNewAxisDefinitionList();
			this.OnCreated();
		}

		/// <summary>
		/// Every new instance gets a fresh GlobalId, but Clone keeps the original's value because
		/// MemberwiseClone copies the field.
		/// </summary>
		private Guid _globalId = Guid.NewGuid();
		private Binary _rowVersion = PersistenceBase.DefaultRowVersion;
		#endregion

		#region IPersistent Members
		/// <summary>
		/// Is this object new, i.e. not yet stored?
		/// </summary>
		/// <returns></returns>
		public bool IsInsert()
		{
			// Binary's == operator compares contents. A null version or the default marker counts
			// as not yet stored; once the database has written a timestamp, the row is treated as
			// existing.
			return this._rowVersion == null || this._rowVersion == PersistenceBase.DefaultRowVersion;
		}

		/// <summary>
		/// Resets the version marker on this chart and on every child so that the whole tree
		/// reports IsInsert. ChartDefinitionId, GlobalId and the deleted lists are left as they
		/// are.
		/// </summary>
		public void MarkAsNew()
		{
			this._rowVersion = PersistenceBase.DefaultRowVersion;
			this._chartDisplayProperties.Entity.MarkAsNew();
			this._chartValueLabelsDefinition.Entity.MarkAsNew();
			foreach (ChartItemDefinition chartItem in this._chartItemDefinitionList)
			{
				chartItem.MarkAsNew();
			}
			foreach (AxisDefinition axis in this._axisDefinitionList)
			{
				axis.MarkAsNew();
			}
		}

		/// <summary>
		/// Clears the modified flag and both deleted lists, resets every child, and then calls
		/// OnReset to copy Code into OriginalCode.
		/// </summary>
		public void Reset()
		{
			this.IsModified = false;
			this._chartDisplayProperties.Entity.Reset();
			this._chartValueLabelsDefinition.Entity.Reset();
			this._deletedChartItemDefinitionList.Clear();
			foreach (ChartItemDefinition chartItem in this._chartItemDefinitionList)
			{
				chartItem.Reset();
			}
			this._deletedAxisDefinitionList.Clear();
			foreach (AxisDefinition chartItem in this._axisDefinitionList)
			{
				chartItem.Reset();
			}
			this.OnReset();
		}

		/// <summary>
		/// MemberwiseClone shares the EntitySet objects and the deleted lists with the original.
		/// Each one is therefore replaced before anything is added; otherwise the cloned children
		/// would go into the original's sets. Deleted lists get new list instances that still hold
		/// the same entity objects.
		/// </summary>
		public ChartDefinition Clone()
		{
			// clone members that deep copy needs would get confused by clones of themselves in the tree.
			ChartDefinition clone = (ChartDefinition) this.MemberwiseClone();
			clone.ChartDisplayProperties = this.ChartDisplayProperties.Clone();
			clone.ChartValueLabelsDefinition = this.ChartValueLabelsDefinition.Clone();
			clone._deletedChartItemDefinitionList = new List<ChartItemDefinition>(this._deletedChartItemDefinitionList);
			clone.CreateNewChartItemDefinitionList();
			foreach (ChartItemDefinition chartItemDef in this.ChartItemDefinitionList)
			{
				// Adding to the new set fires ChartItemDefinitionList_OnAdd on the clone, which
				// stamps the clone's key. That key is the same as the original's because it was
				// copied.
				clone.ChartItemDefinitionList.Add(chartItemDef.Clone());
			}
			clone._deletedAxisDefinitionList = new List<AxisDefinition>(this._deletedAxisDefinitionList);
			clone.CreateNewAxisDefinitionList();
			foreach (AxisDefinition axisDef in this.AxisDefinitionList)
			{
				clone.AxisDefinitionList.Add(axisDef.Clone());
			}
			return clone;
		}
		#endregion

		#region ORM Properties
		private int _chartDefinitionId;
		/// <summary>
		/// The setter calls UpdateChildrensPrimaryKey between the changing and changed events. For
		/// example, when an insert assigns 42, both one-to-one children and every item and axis
		/// also receive 42.
		/// </summary>
		[Column(Name="ChartDefinitionId", Storage="_chartDefinitionId", DbType="int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public int ChartDefinitionId
		{
			get { return this._chartDefinitionId; }
			set 
			{
				if (this._chartDefinitionId != value)
				{
					this.OnPropertyChanging("ChartDefinitionId");
					this._chartDefinitionId = value;
					this.UpdateChildrensPrimaryKey();
					this.OnPropertyChanged("ChartDefinitionId");
				}
			}
		}

		private int _workspaceId;
		[Column(Name="WorkspaceId", Storage="_workspaceId", DbType="int NOT NULL", CanBeNull=false)]
		public int WorkspaceId
		{
			get { return this._workspaceId; }
			set 
			{
				if (this._workspaceId != value)
				{
					this.OnPropertyChanging("WorkspaceId");
					this._workspaceId = value;
					this.OnPropertyChanged("WorkspaceId");
				}
			}
		}

		private int _dataViewDefinitionId;
		[Column(Name="DataViewDefinitionId", Storage="_dataViewDefinitionId", DbType="int NOT NULL", CanBeNull=false)]
		public int DataViewDefinitionId
		{
			get
			{
				return this._dataViewDefinitionId;
			}
			set
			{
				if (this._dataViewDefinitionId != value)
                {
					this.OnPropertyChanging("DataViewDefinitionId");
					this._dataViewDefinitionId = value;
					this.OnPropertyChanged("DataViewDefinitionId");
				}
			}
		}

		private string _code;
		[Column(Name="Code", Storage="_code" , DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string Code
		{
			get { return this._code; }
			set 
			{
				// The value is normalized with StringUtils.TrimAndNullOutEmptyString before the
				// comparison, so an input that normalizes to the stored value raises no change
				// events; the other string setters follow the same pattern.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if(this._code != value)
				{
					this.OnPropertyChanging("Code");
					this._code = value;
					this.OnPropertyChanged("Code");
				}
			}
		}

		private string _chartDefinitionName;
		[Column(Name="ChartDefinitionName", Storage="_chartDefinitionName" , DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string ChartDefinitionName
		{
			get { return this._chartDefinitionName; }
			set 
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if(this._chartDefinitionName != value)
				{
					this.OnPropertyChanging("ChartDefinitionName");
					this._chartDefinitionName = value;
					this.OnPropertyChanged("ChartDefinitionName");
				}
			}
		}

		private string _description;
		[Column(Name="Description", Storage="_description" , DbType="varchar(500)", CanBeNull=true)]
		public string Description
		{
			get { return this._description; }
			set 
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if(this._description != value)
				{
					this.OnPropertyChanging("Description");
					this._description = value;
					this.OnPropertyChanged("Description");
				}
			}
		}

		private string _chartTitle;
		[Column(Name="ChartTitle", Storage="_chartTitle" , DbType="varchar(80)", CanBeNull=true)]
		public string ChartTitle
		{
			get { return this._chartTitle; }
			set 
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if(this._chartTitle != value)
				{
					this.OnPropertyChanging("ChartTitle");
					this._chartTitle = value;
					this.OnPropertyChanged("ChartTitle");
				}
			}
		}

		[Column(Name="GlobalId", Storage="_globalId", DbType="uniqueidentifier NOT NULL", CanBeNull=false)]
		public Guid GlobalId
		{
			get { return this._globalId; }
			set 
			{
				if (this._globalId != value)
				{
					this.OnPropertyChanging("GlobalId");
					this._globalId = value;
					this.OnPropertyChanged("GlobalId");
				}
			}
		}

        /// <summary>
        /// With IsVersion set, LINQ to SQL uses this timestamp as the optimistic-concurrency check
        /// on update and refreshes it after each write.
        /// </summary>
        [Column(Storage = "_rowVersion", Name = "RowVersion", DbType = "timestamp NOT NULL", IsDbGenerated = true, IsVersion = true, CanBeNull = false)]
		public Binary RowVersion
		{
			get { return this._rowVersion; }
			set 
			{
				if (this._rowVersion != value)
				{
					this.OnPropertyChanging("RowVersion");
					this._rowVersion = value;
					this.OnPropertyChanged("RowVersion");
				}
			}
		}
		#endregion

		#region ORM Associated Children
		/// <summary>
		/// Called only from the ChartDefinitionId setter; it copies the key into both one-to-one
		/// children and into every item and axis currently in the sets.
		/// </summary>
		private void UpdateChildrensPrimaryKey()
		{
			this.ChartDisplayProperties.ChartDefinitionId = this.ChartDefinitionId;
			this.ChartValueLabelsDefinition.ChartDefinitionId = this.ChartDefinitionId;
			foreach (ChartItemDefinition chartItemDef in this.ChartItemDefinitionList)
			{
				chartItemDef.ChartDefinitionId = this.ChartDefinitionId;
			}
			foreach (AxisDefinition axis in this.AxisDefinitionList)
			{
				axis.ChartDefinitionId = this.ChartDefinitionId;
			}
		}

		private EntityRef<ChartDisplayProperties> _chartDisplayProperties;
		/// <summary>
		/// A unique association, so at most one display-properties row joins to this chart through
		/// ChartDefinitionId.
		/// </summary>
		[Association(Name="FK_ChartDisplayProperties_ChartDefinition", Storage="_chartDisplayProperties", ThisKey="ChartDefinitionId", OtherKey="ChartDefinitionId", IsUnique=true)]
		public ChartDisplayProperties ChartDisplayProperties
		{
			get
			{
				return this._chartDisplayProperties.Entity;
			}
			set
			{
				// Compares by reference and raises only PropertyChanged. The new child's
				// ChartDefinitionId is not updated here, so Clone's assignment keeps whatever key
				// the cloned child already has.
				if(this._chartDisplayProperties.Entity != value)
				{
					this._chartDisplayProperties.Entity = value;
					this.OnPropertyChanged("ChartDisplayProperties");
				}
			}
		}

		private EntityRef<ChartValueLabelsDefinition> _chartValueLabelsDefinition;
		[Association(Name="FK_ChartValueLabelsDefinition_ChartDefinition", Storage="_chartValueLabelsDefinition", ThisKey="ChartDefinitionId", OtherKey="ChartDefinitionId", IsUnique=true)]
		public ChartValueLabelsDefinition ChartValueLabelsDefinition
		{
			get
			{
				return this._chartValueLabelsDefinition.Entity;
			}
			set
			{
				if(this._chartValueLabelsDefinition.Entity != value)
				{
					this._chartValueLabelsDefinition.Entity = value;
					this.OnPropertyChanged("ChartValueLabelsDefinition");
				}
			}
		}

		private EntitySet<ChartItemDefinition> _chartItemDefinitionList;
		private void CreateNewChartItemDefinitionList()
		{
			// The callbacks fire as items enter or leave the set and keep the children's keys and
			// the deleted list in step.
			this._chartItemDefinitionList = new EntitySet<ChartItemDefinition>(new Action<ChartItemDefinition>(this.ChartItemDefinitionList_OnAdd), new Action<ChartItemDefinition>(this.ChartItemDefinitionList_OnRemove));
		}
		[Association(Name="FK_ChartItemDefinition_ChartDefinition", Storage="_chartItemDefinitionList", ThisKey="ChartDefinitionId", OtherKey="ChartDefinitionId")]
		public EntitySet<ChartItemDefinition> ChartItemDefinitionList
		{
			get { return this._chartItemDefinitionList; }
			// Assign copies the given items into the existing set instead of swapping the set
			// object, so the callbacks wired in CreateNewChartItemDefinitionList stay attached.
			set { this._chartItemDefinitionList.Assign(value); }
		}

		/// <summary>
		/// Collects removed chart items that had already been stored; Reset empties it and Clone
		/// copies it.
		/// </summary>
		private List<ChartItemDefinition> _deletedChartItemDefinitionList = new List<ChartItemDefinition>();
		internal List<ChartItemDefinition> DeletedChartItemDefinitionList
		{
			get { return this._deletedChartItemDefinitionList; }
		}

		[System.Diagnostics.DebuggerStepThrough()]
		private void ChartItemDefinitionList_OnAdd(ChartItemDefinition entity)
		{
			// Reads the field, so an item added before the chart is stored gets key 0 and is
			// corrected later by UpdateChildrensPrimaryKey.
			entity.ChartDefinitionId = this._chartDefinitionId;
		}

		[System.Diagnostics.DebuggerStepThrough()]
		private void ChartItemDefinitionList_OnRemove(ChartItemDefinition entity)
		{
			// An item that was never stored is simply dropped. For example, removing an item added
			// since the last save leaves the deleted list unchanged.
			if (!entity.IsInsert())
			{
				this._deletedChartItemDefinitionList.Add(entity);
			}
		}

        private EntitySet<AxisDefinition> _axisDefinitionList;
        private void CreateNewAxisDefinitionList()
        {
            // Same wiring as the chart item set, using the axis add and remove callbacks.
            this._axisDefinitionList = new EntitySet<AxisDefinition>(new Action<AxisDefinition>(this.AxisDefinitionList_OnAdd), new Action<AxisDefinition>(this.AxisDefinitionList_OnRemove));
        }
        [Association(Name = "FK_AxisDefinition_ChartDefinition", Storage = "_axisDefinitionList", ThisKey = "ChartDefinitionId", OtherKey = "ChartDefinitionId")]
        public EntitySet<AxisDefinition> AxisDefinitionList
        {
            get { return this._axisDefinitionList; }
            set { this._axisDefinitionList.Assign(value); }
        }

        private List<AxisDefinition> _deletedAxisDefinitionList = new List<AxisDefinition>();
        internal List<AxisDefinition> DeletedAxisDefinitionList
        {
            get { return this._deletedAxisDefinitionList; }
        }

        public AxisDefinition XAxis
        {
            // May add an X axis to AxisDefinitionList as a side effect of being read.
            get { return this.GetOrCreateAxis(AxisDefinitionType.XAxis); }
        }

        public AxisDefinition YAxis
        {
            get { return this.GetOrCreateAxis(AxisDefinitionType.YAxis); }
        }

        [System.Diagnostics.DebuggerStepThrough()]
        private void AxisDefinitionList_OnAdd(AxisDefinition entity)
        {
            entity.ChartDefinitionId = this._chartDefinitionId;
        }

        [System.Diagnostics.DebuggerStepThrough()]
        private void AxisDefinitionList_OnRemove(AxisDefinition entity)
        {
            // Only axes that were already stored are queued in the deleted list; unsaved axes are
            // discarded.
            if (!entity.IsInsert())
            {
                this._deletedAxisDefinitionList.Add(entity);
            }
        }
		#endregion

		#region Partial Methods
		private void OnLoaded()
		{
			// Snapshots Code into OriginalCode, in the same way as OnReset.
			OriginalCode = Code;
		}

		/// <summary>
		/// Initialize has not yet been performed
		/// </summary>
		private void OnCreated()
		{
			// Gives every new chart both one-to-one children, built through their Create
			// factories, so MarkAsNew, Reset, Clone and UpdateChildrensPrimaryKey find a non-null
			// Entity.
			this._chartDisplayProperties = new EntityRef<ChartDisplayProperties>(ChartDisplayProperties.Create());
            this._chartValueLabelsDefinition = new EntityRef<ChartValueLabelsDefinition>(ChartValueLabelsDefinition.Create());
		}

		private void OnReset()
		{
			OriginalCode = Code;
		}
		#endregion
	}
}
