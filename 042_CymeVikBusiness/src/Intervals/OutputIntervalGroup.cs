/*
 * Maps a row of dbo.OutputIntervalGroup for LINQ to SQL and manages two child collections: its
 * output intervals and its group-interval links. Adding a child stamps it with this group's id,
 * and a new interval whose id is 0 also receives a temporary negative id. Removing a child that
 * already has a saved row records it in a deleted list; unsaved children are simply dropped.
 * Changing the group id pushes the new value to every child. MarkAsNew, Reset and Clone walk the
 * children the same way, and the overlap methods compare each interval's time window against the
 * others.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using CymeVik.Business.Core;
using CymeVik.Business;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Intervals
{
    [Table(Name="dbo.OutputIntervalGroup")]
	public class OutputIntervalGroup : PersistenceBase
	{

        public bool HasData { get; set; }

        /// <summary>
        /// Checks every interval against the rest, so the cost grows with the square of the list
        /// size. An empty list returns false.
        /// </summary>
        public bool DoesAnyIntervalOverlap()
        {
            foreach (OutputInterval oi in this.OutputIntervalList)
            {
                if (!String.IsNullOrEmpty(DoesIntervalOverlap(oi)))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// An interval covers SecondsFromBaseline minus MaxSecondsBeforeInterval up to
        /// SecondsFromBaseline plus MaxSecondsAfterInterval. Two windows overlap when each starts
        /// no later than the other ends, touching ends included. For example, an interval at 3600
        /// with 600 before and after covers 3000 to 4200. One at 4800 with 600 before starts at
        /// 4200, so it overlaps and its IntervalName is returned. The method returns null when
        /// nothing overlaps.
        /// </summary>
        public String DoesIntervalOverlap(OutputInterval interval)
        {
            var intervalStart = interval.SecondsFromBaseline - interval.MaxSecondsBeforeInterval;
            var intervalEnd = interval.SecondsFromBaseline + interval.MaxSecondsAfterInterval;
            // The interval itself is excluded by comparing ids, which relies on ids differing. New
            // intervals get distinct negative ids when added.
            OutputInterval overlap = this.OutputIntervalList.FirstOrDefault(i => i.OutputIntervalId != interval.OutputIntervalId &&
                                                                                 intervalStart <= i.SecondsFromBaseline + i.MaxSecondsAfterInterval &&
                                                                                 intervalEnd >= i.SecondsFromBaseline - i.MaxSecondsBeforeInterval);

            return overlap == null ? null : overlap.IntervalName;
        }

        public Boolean HasBaselineInterval()
        {
            return this.OutputIntervalList.Any(i => i.IsBaseline);
        }

        /// <summary>
        /// Moves a previously removed link back into the live list and returns true, or returns
        /// false when no deleted link has that IntervalId. SingleOrDefault throws if the deleted
        /// list holds two links with the same IntervalId.
        /// </summary>
        public bool UnDeleteOuputIntervalGroupInterval(int intervalId)
        {
            OutputIntervalGroupInterval deletedGroupInterval = DeletedOutputIntervalGroupIntervalList.SingleOrDefault(i => i.IntervalId == intervalId);
            if (deletedGroupInterval == null)
                return false;

            DeletedOutputIntervalGroupIntervalList.Remove(deletedGroupInterval);
            // Adding through the EntitySet runs OutputIntervalGroupIntervalList_OnAdd, which
            // stamps the current group id again.
            OutputIntervalGroupIntervalList.Add(deletedGroupInterval);

            return true;
        }
       
		#region Extensibility Method Definitions
		#endregion


		#region "Metadata"
	    /// <summary>
	    /// Singleton holding one PropertyMetadata per mapped column. The 80 given for
	    /// IntervalGroupName matches its varchar(80) column.
	    /// </summary>
	    public class ClassMetadata 
		{
            private ClassMetadata() { }

            private static readonly ClassMetadata _instance = new ClassMetadata();
            public static ClassMetadata Instance { get { return _instance; } }
			
			public PropertyMetadata OutputIntervalGroupId = new PropertyMetadata("OutputIntervalGroupId", true, null, typeof(System.Int32), false);
			public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(System.Int32), false);
			public PropertyMetadata IntervalGroupName = new PropertyMetadata("IntervalGroupName", true, 80, typeof(System.String), false);
			public PropertyMetadata UseAllFixedIntervals = new PropertyMetadata("UseAllFixedIntervals", true, null, typeof(System.Boolean), false);
			public PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(System.Guid), false);
			public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(System.Data.Linq.Binary), false);
        }

        public ClassMetadata Metadata { get { return ClassMetadata.Instance; } }
        public override Type GetEntityType()
        {
            return _type;
        }
        #endregion

		private static System.Type _type = typeof(OutputIntervalGroup);
        /// <summary>
        /// Starts at -100 and counts down, so the first unsaved interval gets -100, the next -101,
        /// and so on. A clone copies the counter's current value.
        /// </summary>
        int _nextDummyOutputIntervalId = -100;
        /// <summary>
        /// Every new instance gets a fresh GUID; loading a row overwrites it through the column's
        /// Storage field.
        /// </summary>
        System.Guid _globalId = Guid.NewGuid();
        /// <summary>
        /// Holding DefaultRowVersion marks the group as unsaved until the database returns a real
        /// timestamp.
        /// </summary>
        System.Data.Linq.Binary _rowVersion = DefaultRowVersion;
        List<OutputInterval> _deletedOutputIntervalList = new List<OutputInterval>();
        List<OutputIntervalGroupInterval> _deletedOutputIntervalGroupIntervalList = new List<OutputIntervalGroupInterval>();
        
        [DebuggerStepThrough]
        public OutputIntervalGroup()
        {
            // Each set is created with add and remove callbacks bound to this instance, which
            // handle id stamping and deletion tracking.
            this._outputIntervalList = new EntitySet<OutputInterval>(new Action<OutputInterval>(this.OutputIntervalList_OnAdd), new Action<OutputInterval>(this.OutputIntervalList_OnRemove));
            this._outputIntervalGroupIntervalList = new EntitySet<OutputIntervalGroupInterval>(new Action<OutputIntervalGroupInterval>(this.OutputIntervalGroupIntervalList_OnAdd), new Action<OutputIntervalGroupInterval>(this.OutputIntervalGroupIntervalList_OnRemove));
        }

        /// <summary>
        /// True while no real timestamp has been read back: for a row that was never saved, or one
        /// passed through MarkAsNew.
        /// </summary>
        public bool IsInsert() { return this._rowVersion == null || this._rowVersion == DefaultRowVersion; }

        /// <summary>
        /// Resets the version of the group and every live child, so the whole tree is treated as an
        /// insert on the next save. Ids are left unchanged.
        /// </summary>
        public void MarkAsNew()
        {
            this._rowVersion = DefaultRowVersion;
            foreach (OutputInterval child in this._outputIntervalList)  child.MarkAsNew();
            foreach (OutputIntervalGroupInterval child in this._outputIntervalGroupIntervalList)  child.MarkAsNew();
        }

        /// <summary>
        /// Clears the modified flag and both deleted lists, then recurses into the live children,
        /// for use once pending changes have been written.
        /// </summary>
        public void Reset()
        {
            this.IsModified = false;
            this._deletedOutputIntervalList.Clear();
            foreach (OutputInterval child in this._outputIntervalList)  child.Reset();
            this._deletedOutputIntervalGroupIntervalList.Clear();
            foreach (OutputIntervalGroupInterval child in this._outputIntervalGroupIntervalList)  child.Reset();
        }

        public OutputIntervalGroup Clone()
        {
            // MemberwiseClone copies field references, so the clone would otherwise share both
            // EntitySets and both deleted lists with the original. Each is replaced before any
            // child is added.
            OutputIntervalGroup clone = (OutputIntervalGroup) this.MemberwiseClone();
            clone._deletedOutputIntervalList = new List<OutputInterval>(this._deletedOutputIntervalList);
            // The new set has callbacks bound to the clone, and adding the cloned children fires
            // them, stamping the clone's group id. Without this step the children would be added
            // to the original's set.
            clone.CreateNewOutputIntervalList();
            foreach (OutputInterval child in this.OutputIntervalList)  clone.OutputIntervalList.Add(child.Clone());
            // A new list holding the same child objects, not clones of them.
            clone._deletedOutputIntervalGroupIntervalList = new List<OutputIntervalGroupInterval>(this._deletedOutputIntervalGroupIntervalList);
            clone.CreateNewOutputIntervalGroupIntervalList();
            foreach (OutputIntervalGroupInterval child in this.OutputIntervalGroupIntervalList)  clone.OutputIntervalGroupIntervalList.Add(child.Clone());
            return clone;
        }
        int _outputIntervalGroupId;
        
        [Column(Name="OutputIntervalGroupId", Storage="_outputIntervalGroupId", DbType="int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
        public int OutputIntervalGroupId
        {
            get { return this._outputIntervalGroupId; }
            set
            {
                if ((this._outputIntervalGroupId != value))
                {
                    OnPropertyChanging("OutputIntervalGroupId");
                    this._outputIntervalGroupId = value;
                    // Runs after the field is set, so each child receives the new value, such as
                    // the identity the database assigns when the group is inserted.
                    UpdateChildrensPrimaryKey();
                    OnPropertyChanged("OutputIntervalGroupId");
                }
            }
        }

        int _projectId;

        [Column(Name = "ProjectId", Storage = "_projectId", DbType = "int NOT NULL", CanBeNull = false)]
        public int ProjectId
        {
            get { return this._projectId; }
            set
            {
                if ((this._projectId != value))
                {
                    OnPropertyChanging("ProjectId");
                    this._projectId = value;
                    OnPropertyChanged("ProjectId");
                }
            }
        }
        string _intervalGroupName;

        [Column(Name = "IntervalGroupName", Storage = "_intervalGroupName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string IntervalGroupName
        {
            get { return this._intervalGroupName; }
            set
            {
                // The incoming value is normalized before comparison, so the change check and both
                // notifications see the normalized string.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if ((this._intervalGroupName != value))
                {
                    OnPropertyChanging("IntervalGroupName");
                    this._intervalGroupName = value;
                    OnPropertyChanged("IntervalGroupName");
                }
            }
        }
        bool _useAllFixedIntervals;
        
        [Column(Name="UseAllFixedIntervals", Storage="_useAllFixedIntervals", DbType="bit NOT NULL", CanBeNull=false)]
        public bool UseAllFixedIntervals
        {
            get { return this._useAllFixedIntervals; }
            set
            {
                if ((this._useAllFixedIntervals != value))
                {
                    OnPropertyChanging("UseAllFixedIntervals");
                    this._useAllFixedIntervals = value;
                    OnPropertyChanged("UseAllFixedIntervals");
                }
            }
        }

        [Column(Name = "GlobalId", Storage = "_globalId", DbType = "uniqueidentifier NOT NULL", CanBeNull = false, IsPrimaryKey = false)]
        public Guid GlobalId
        {
            get { return this._globalId; }
            set
            {
                if (this._globalId != value)
                {
                    OnPropertyChanging("GlobalId");
                    this._globalId = value;
                    OnPropertyChanged("GlobalId");
                }
            }
        }

        /// <summary>
        /// Because it is marked IsVersion, LINQ to SQL compares this timestamp when updating or
        /// deleting the row. IsDbGenerated means the value is read back after each write.
        /// </summary>
        [Column(Name="RowVersion", Storage="_rowVersion", DbType="timestamp NOT NULL", IsVersion=true, CanBeNull=false, IsDbGenerated=true)]
        public System.Data.Linq.Binary RowVersion
        {
            get { return this._rowVersion; }
            set
            {
                if (this._rowVersion != value)
                {
                    OnPropertyChanging("RowVersion");
                    this._rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }

        void UpdateChildrensPrimaryKey()
        {
            foreach (OutputInterval child in this.OutputIntervalList)  child.OutputIntervalGroupId = this.OutputIntervalGroupId;
            foreach (OutputIntervalGroupInterval child in this.OutputIntervalGroupIntervalList)  child.OutputIntervalGroupId = this.OutputIntervalGroupId;
        }


        void CreateNewOutputIntervalList()
        {
            this._outputIntervalList = new EntitySet<OutputInterval>(new Action<OutputInterval>(this.OutputIntervalList_OnAdd), new Action<OutputInterval>(this.OutputIntervalList_OnRemove));
        }

        EntitySet<OutputInterval> _outputIntervalList;
        
        [Association(Name="FK_OutputInterval_OutputIntervalGroup", Storage="_outputIntervalList", ThisKey="OutputIntervalGroupId", OtherKey="OutputIntervalGroupId")]
        public EntitySet<OutputInterval> OutputIntervalList
        {
            get { return this._outputIntervalList; }
            // Assign replaces the contents of the existing set, so the callbacks created in the
            // constructor stay attached.
            set { this._outputIntervalList.Assign(value); }
        }

        /// <summary>
        /// Holds removed intervals that already had saved rows. OutputIntervalList_OnRemove fills
        /// it and Reset empties it.
        /// </summary>
        internal List<OutputInterval> DeletedOutputIntervalList { get { return _deletedOutputIntervalList; } }

        [DebuggerStepThrough]
        void OutputIntervalList_OnAdd(OutputInterval entity)
        {
            entity.OutputIntervalGroupId = this._outputIntervalGroupId;
            OnOutputIntervalAdded(entity);
        }

        [DebuggerStepThrough]
        void OutputIntervalList_OnRemove(OutputInterval entity)
        {
            // An interval that was never saved has no row to delete, so it is simply dropped.
            if (!entity.IsInsert())
                    this._deletedOutputIntervalList.Add(entity);
        }

        void CreateNewOutputIntervalGroupIntervalList()
        {
            this._outputIntervalGroupIntervalList = new EntitySet<OutputIntervalGroupInterval>(new Action<OutputIntervalGroupInterval>(this.OutputIntervalGroupIntervalList_OnAdd), new Action<OutputIntervalGroupInterval>(this.OutputIntervalGroupIntervalList_OnRemove));
        }

        EntitySet<OutputIntervalGroupInterval> _outputIntervalGroupIntervalList;
        
        [Association(Name="FK_OutputIntervalGroupInterval_OutputIntervalGroup", Storage="_outputIntervalGroupIntervalList", ThisKey="OutputIntervalGroupId", OtherKey="OutputIntervalGroupId")]
        public EntitySet<OutputIntervalGroupInterval> OutputIntervalGroupIntervalList {
            get { return this._outputIntervalGroupIntervalList; }
            set { this._outputIntervalGroupIntervalList.Assign(value); }
        }

        internal List<OutputIntervalGroupInterval> DeletedOutputIntervalGroupIntervalList { get { return _deletedOutputIntervalGroupIntervalList; } }

        [DebuggerStepThrough]
        void OutputIntervalGroupIntervalList_OnAdd(OutputIntervalGroupInterval entity)
        {
            // Stamps the link with the group's current id, which may still be 0 before the group
            // is saved. UpdateChildrensPrimaryKey restamps it once the id changes.
            entity.OutputIntervalGroupId = this._outputIntervalGroupId;
        }

        [DebuggerStepThrough]
        void OutputIntervalGroupIntervalList_OnRemove(OutputIntervalGroupInterval entity)
        {
            if (!entity.IsInsert())
                    this._deletedOutputIntervalGroupIntervalList.Add(entity);
        }

        void OnOutputIntervalAdded(OutputInterval entity) 
        {
            // Only an id of 0 is replaced, so an interval that already carries an id, saved or
            // temporary, keeps it when re-added.
            if (entity.OutputIntervalId == 0)
                entity.OutputIntervalId = this._nextDummyOutputIntervalId--;
        }
	}
}
