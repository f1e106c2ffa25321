/*
 * Maps one row of dbo.OutputIntervalGroup through LINQ to SQL and owns two child sets: output
 * intervals and interval links. The set handlers stamp each added child with the group's key. They
 * also give new intervals negative placeholder ids, and move removed children that already have a
 * database row version into deleted lists. Changing the group id cascades to every child, and
 * MarkAsNew and Reset also walk both sets. Clone rebuilds both sets so the copy gets its own
 * handlers. The overlap helpers compare each interval's window around its baseline offset with the
 * others in the same group.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Entities;


namespace CymeVik.Business.Intervals
{
    [Table(Name="dbo.OutputIntervalGroup")]
	public partial class OutputIntervalGroup:PersistenceBase
	{		
		#region Class Metadata
        /// <summary>
        /// Every instance returns the same shared ClassMetadata object, so the PropertyMetadata
        /// fields are common to all groups.
        /// </summary>
        public OutputIntervalGroup.ClassMetadata Metadata
        {
            get { return  OutputIntervalGroup.ClassMetadata.Instance; }
        }

        public override System.Type GetEntityType()
        {
            return _type;
        }
		#endregion
		
		#region Private Fields

        private Int32 _outputIntervalGroupId;
        private Int32 _projectId;
        private String _intervalGroupName;
        /// <summary>
        /// Each new instance gets a fresh Guid. When a row is loaded, the mapped column writes the
        /// stored value into this field.
        /// </summary>
        private Guid _globalId = Guid.NewGuid();
        private Boolean _useAllFixedIntervals;
        /// <summary>
        /// Starting at DefaultRowVersion makes IsInsert report true until a real timestamp is
        /// stored.
        /// </summary>
        private System.Data.Linq.Binary _rowVersion = PersistenceBase.DefaultRowVersion;
        private EntitySet<OutputInterval> _outputIntervalList;
        /// <summary>
        /// Removed output intervals that already exist in the database are kept here.
        /// OutputIntervalList_OnRemove fills this list, and Reset clears it.
        /// </summary>
        private List<OutputInterval> _deletedOutputIntervalList = new List<OutputInterval>();
        private EntitySet<OutputIntervalGroupInterval> _outputIntervalGroupIntervalList;
        private List<OutputIntervalGroupInterval> _deletedOutputIntervalGroupIntervalList = new List<OutputIntervalGroupInterval>();
        /// <summary>
        /// OnOutputIntervalAdded hands out this counter and then decrements it, so unsaved
        /// intervals get -100, -101, and so on. That keeps them distinct from each other and from
        /// 0.
        /// </summary>
        private int _nextDummyOutputIntervalId = -100;
        #endregion
		#region Constructor

        [DebuggerStepThrough]
        public OutputIntervalGroup()
		{
            // Wiring the handlers here means every add or remove, including Assign and Clone, runs
            // the key-stamping and deletion-tracking logic.
            _outputIntervalList = new EntitySet<OutputInterval>(OutputIntervalList_OnAdd, OutputIntervalList_OnRemove);
            _outputIntervalGroupIntervalList = new EntitySet<OutputIntervalGroupInterval>(OutputIntervalGroupIntervalList_OnAdd, OutputIntervalGroupIntervalList_OnRemove);
		}
		#endregion

        #region Methods

        /// <summary>
        /// Returns true when the row version is null or still equals DefaultRowVersion, meaning no
        /// database timestamp has been stored.
        /// </summary>
        public Boolean IsInsert()
        {
            return this._rowVersion == null || this._rowVersion == DefaultRowVersion;
        }

        /// <summary>
        /// Marks this entity and all it's children as new.
        /// </summary>
        public void MarkAsNew()
        {
            // Restoring the default row version makes IsInsert true again, and the loops below
            // apply the same change to every child.
            this._rowVersion = DefaultRowVersion;

            foreach( OutputInterval entity in this._outputIntervalList )
            {
                entity.MarkAsNew();
            }

            foreach( OutputIntervalGroupInterval entity in this._outputIntervalGroupIntervalList )
            {
                entity.MarkAsNew();
            }

        }

        /// <summary>
        /// This method helps to manage the state of this entity and all its child collections.
        /// </summary>
        /// <remarks>
        /// This method is called mainly after an entity is saved successfully to the database. After an entity
        /// is saved, all its child collections contain the deleted entities as well. These deleted entities
        /// should be removed from the child collections.
        /// </remarks>
        public void Reset()
        {
            this.IsModified = false;
            
            // Only the deleted lists are emptied here. Children still in the sets stay in place
            // and are reset individually.
            this._deletedOutputIntervalList.Clear();
            foreach( OutputInterval entity in this._outputIntervalList)
            {
                entity.Reset();
            }
            this._deletedOutputIntervalGroupIntervalList.Clear();
            foreach( OutputIntervalGroupInterval entity in this._outputIntervalGroupIntervalList)
            {
                entity.Reset();
            }
            
        }

        /// <summary>
        /// Returns a deep copy of this instance. 
        /// </summary>
        /// <remarks>
        /// If this object has any child collections, then a deep copy of all the child collections is also made.
        /// </remarks>
        public OutputIntervalGroup Clone()
        {
            // MemberwiseClone copies the EntitySet references as well. Without the CreateNew calls
            // below, adding to the clone's sets would change the original's sets and run handlers
            // bound to the original.
            OutputIntervalGroup clone = (OutputIntervalGroup)this.MemberwiseClone();
            
            // This is a new list, but it holds the same deleted entity objects as the original,
            // not copies of them.
            clone._deletedOutputIntervalList = new List<OutputInterval>(this._deletedOutputIntervalList);
            clone.CreateNewOutputIntervalList();
            foreach (OutputInterval entity in this.OutputIntervalList)
            {
                // Adding through the clone's set runs its OnAdd handler. The copied child gets the
                // clone's group id, and it keeps its own OutputIntervalId unless that id is 0.
                clone.OutputIntervalList.Add(entity.Clone());
            }
            clone._deletedOutputIntervalGroupIntervalList = new List<OutputIntervalGroupInterval>(this._deletedOutputIntervalGroupIntervalList);
            clone.CreateNewOutputIntervalGroupIntervalList();
            foreach (OutputIntervalGroupInterval entity in this.OutputIntervalGroupIntervalList)
            {
                clone.OutputIntervalGroupIntervalList.Add(entity.Clone());
            }

            return clone;
        }

		#endregion

		#region Persistent Properties

        #region OutputIntervalGroupId

        /// <summary>
        /// Gets or sets the OutputIntervalGroupId value.
        /// </summary>
        /// <value>The <see cref="System.Int32"/>OutputIntervalGroupId value.</value>
        [Column( Storage = "_outputIntervalGroupId", Name="OutputIntervalGroupId", DbType="int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]																				
        public Int32 OutputIntervalGroupId
        {
            get { return _outputIntervalGroupId; }
            set
            {
                // When the value changes through this setter, the children are updated before
                // PropertyChanged fires. For example, setting 42 gives every output interval and
                // link OutputIntervalGroupId 42.
                if( _outputIntervalGroupId != value )
                {
                    OnPropertyChanging("OutputIntervalGroupId");
                    _outputIntervalGroupId = value;
                    UpdateChildrensPrimaryKey();
                    OnPropertyChanged("OutputIntervalGroupId");
                }
            }
        }

        #endregion

        #region ProjectId

        /// <summary>
        /// Gets or sets the ProjectId value.
        /// </summary>
        /// <value>The <see cref="System.Int32"/>ProjectId value.</value>
        [Column( Storage = "_projectId", Name="ProjectId", DbType="int NOT NULL", CanBeNull=false)]																				
        public Int32 ProjectId
        {
            get { return _projectId; }
            set
            {
                if( _projectId != value )
                {
                    OnPropertyChanging("ProjectId");
                    _projectId = value;
                    OnPropertyChanged("ProjectId");
                }
            }
        }

        #endregion

        #region IntervalGroupName

        /// <summary>
        /// Gets or sets the IntervalGroupName value.
        /// </summary>
        /// <value>The <see cref="System.String"/>IntervalGroupName value.</value>
        [Column( Storage = "_intervalGroupName", Name="IntervalGroupName", DbType="varchar(80) NOT NULL", CanBeNull=false)]																				
        public String IntervalGroupName
        {
            get { return _intervalGroupName; }
            set
            {
                // StringUtils normalizes the value before the comparison, so assigning a value
                // that normalizes to the current one raises no change events.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if( _intervalGroupName != value )
                {
                    OnPropertyChanging("IntervalGroupName");
                    _intervalGroupName = value;
                    OnPropertyChanged("IntervalGroupName");
                }
            }
        }

        #endregion

        #region UseAllFixedIntervals

        /// <summary>
        /// Gets or sets the UseAllFixedIntervals value.
        /// </summary>
        /// <value>The <see cref="System.Boolean"/>UseAllFixedIntervals value.</value>
        [Column( Storage = "_useAllFixedIntervals", Name="UseAllFixedIntervals", DbType="bit NOT NULL", CanBeNull=false)]																				
        public Boolean UseAllFixedIntervals
        {
            get { return _useAllFixedIntervals; }
            set
            {
                if( _useAllFixedIntervals != value )
                {
                    OnPropertyChanging("UseAllFixedIntervals");
                    _useAllFixedIntervals = value;
                    OnPropertyChanged("UseAllFixedIntervals");
                }
            }
        }

        #endregion

        #region GlobalId

        /// <summary>
        /// Gets or sets the GlobalId value.
        /// </summary>
        /// <value>The <see cref="System.Guid"/>GlobalId value.</value>
        [Column( Storage = "_globalId", Name="GlobalId",  DbType="uniqueidentifier NOT NULL", CanBeNull=false)]
        public Guid GlobalId
        {
            get { return _globalId; }
            set
            {
                if( _globalId != value )
                {
                    OnPropertyChanging("GlobalId");
                    _globalId = value;
                    OnPropertyChanged("GlobalId");
                }
            }
        }

        #endregion

        #region RowVersion

          
        /// <summary>
        /// Gets the RowVersion value.
        /// </summary>
        /// <value>The <see cref="Binary"/> RowVersion value.</value>
        [Column( Storage = "_rowVersion", Name="RowVersion", DbType="timestamp NOT NULL", IsDbGenerated=true, IsVersion=true, CanBeNull=false)]
        public System.Data.Linq.Binary RowVersion
        {
            get { return this._rowVersion; }
            set
            {
                if( _rowVersion != value )
                {
                    OnPropertyChanging("RowVersion");
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }

        #endregion		

        #endregion

        #region Private Methods

        /// <summary>
        /// This keeps the foreign keys of both child sets equal to the parent key, so the
        /// associations still line up after the id changes.
        /// </summary>
        private void UpdateChildrensPrimaryKey()
        {
            foreach( OutputInterval entity in this.OutputIntervalList )
            {
                entity.OutputIntervalGroupId = this._outputIntervalGroupId;
            }
            foreach( OutputIntervalGroupInterval entity in this.OutputIntervalGroupIntervalList )
            {
                entity.OutputIntervalGroupId = this._outputIntervalGroupId;
            }
        }
        #endregion

        #region Parent Properties

        #region Methods

        private void CreateNewOutputIntervalList()
        {
            this._outputIntervalList = new EntitySet<OutputInterval>(OutputIntervalList_OnAdd, OutputIntervalList_OnRemove);
        }
        #endregion

        #region Persistent Properties


        /// <summary>
        /// Gets or sets the collection of OutputInterval.
        /// </summary>
        /// <value>The <see cref="EntitySet"/> of OutputInterval value.</value>																				
        [System.Data.Linq.Mapping.Association(Name="FK_OutputInterval_OutputIntervalGroup", Storage="_outputIntervalList", ThisKey="OutputIntervalGroupId", OtherKey="OutputIntervalGroupId")]
        public EntitySet<OutputInterval> OutputIntervalList
        {
            get { return this._outputIntervalList; }
            set
            {
                // Assign replaces the contents of the existing set rather than the reference, so
                // the handlers attached in the constructor stay in effect.
                this._outputIntervalList.Assign(value);
            }
        }

        #endregion

        #region Non-Persistent Properties

        internal List<OutputInterval> DeletedOutputIntervalList
        {
            get { return this._deletedOutputIntervalList; }
        }

        #endregion

        #region Event Handler

        [DebuggerStepThrough]
        void OutputIntervalList_OnAdd(OutputInterval entity)
        {
            // The child takes the parent's current key, which can be 0 until the group has an id.
            // OnOutputIntervalAdded then replaces a zero interval id with a placeholder.
            entity.OutputIntervalGroupId = this._outputIntervalGroupId;
            OnOutputIntervalAdded(entity);
        }

        [DebuggerStepThrough]
        void OutputIntervalList_OnRemove(OutputInterval entity)
        {
            // Only children that already have a database row version are recorded for deletion. A
            // never-saved child that is removed simply drops out.
            if (entity.IsInsert() == false)
                this._deletedOutputIntervalList.Add(entity);
        }

        #endregion

        #endregion

        #region Methods

        private void CreateNewOutputIntervalGroupIntervalList()
        {
            this._outputIntervalGroupIntervalList = new EntitySet<OutputIntervalGroupInterval>(OutputIntervalGroupIntervalList_OnAdd, OutputIntervalGroupIntervalList_OnRemove);
        }
        #endregion

        #region Persistent Properties


        /// <summary>
        /// Gets or sets the collection of OutputIntervalGroupInterval.
        /// </summary>
        /// <value>The <see cref="EntitySet"/> of OutputIntervalGroupInterval value.</value>																				
        [System.Data.Linq.Mapping.Association(Name="FK_OutputIntervalGroupInterval_OutputIntervalGroup", Storage="_outputIntervalGroupIntervalList", ThisKey="OutputIntervalGroupId", OtherKey="OutputIntervalGroupId")]
        public EntitySet<OutputIntervalGroupInterval> OutputIntervalGroupIntervalList
        {
            get { return this._outputIntervalGroupIntervalList; }
            set
            {
                this._outputIntervalGroupIntervalList.Assign(value);
            }
        }

        #endregion

        #region Non-Persistent Properties

        internal List<OutputIntervalGroupInterval> DeletedOutputIntervalGroupIntervalList
        {
            get { return this._deletedOutputIntervalGroupIntervalList; }
        }

        #endregion

        #region Event Handler

        [DebuggerStepThrough]
        void OutputIntervalGroupIntervalList_OnAdd(OutputIntervalGroupInterval entity)
        {
            // Unlike output intervals, links get only the group key here. No placeholder id is
            // assigned to them.
            entity.OutputIntervalGroupId = this._outputIntervalGroupId;
        }

        [DebuggerStepThrough]
        void OutputIntervalGroupIntervalList_OnRemove(OutputIntervalGroupInterval entity)
        {
            // Link rows follow the same rule as intervals: only persisted rows go to the deleted
            // list. UnDeleteOuputIntervalGroupInterval can take them back out.
            if (entity.IsInsert() == false)
                this._deletedOutputIntervalGroupIntervalList.Add(entity);
        }

        #endregion		

        private void OnOutputIntervalAdded(OutputInterval entity)
        {
            // Only a zero id is replaced. Intervals that already have a real id or a placeholder
            // keep it, so cloned or re-added intervals are not renumbered.
            if (entity.OutputIntervalId == 0)
                entity.OutputIntervalId = this._nextDummyOutputIntervalId--;
        }

        /// <summary>
        /// This property has no Column attribute, so it is in-memory state only and is not read
        /// from or written to the table.
        /// </summary>
        public bool HasData { get; set; }

        /// <summary>
        /// Returns true at the first interval whose window overlaps another interval's window. An
        /// empty list gives false. An overlap counts only when DoesIntervalOverlap returns a
        /// non-empty name, so a matching interval with a null or empty name is not counted.
        /// </summary>
        public bool DoesAnyIntervalOverlap()
        {
            foreach (var interval in OutputIntervalList)
            {
                var intervalName = DoesIntervalOverlap(interval);
                if (!string.IsNullOrEmpty(intervalName))
                    return true;
            }
            return false;
        }

        public string DoesIntervalOverlap(OutputInterval interval)
        {
            // The window runs from SecondsFromBaseline minus MaxSecondsBeforeInterval to
            // SecondsFromBaseline plus MaxSecondsAfterInterval. For example, 1000 with 100 before
            // and 200 after gives 900 to 1200. The long arithmetic avoids int overflow in these
            // sums.
            long low = interval.SecondsFromBaseline - interval.MaxSecondsBeforeInterval;
            long high = interval.SecondsFromBaseline + interval.MaxSecondsAfterInterval;

            // Windows overlap when each one starts at or before the other ends, and touching ends
            // count. With 900 to 1200, an interval at 1300 with 150 before starts at 1150 and
            // matches, while one with 50 before starts at 1250 and does not. The id check excludes
            // the interval itself, which is why unsaved intervals need distinct placeholder ids.
            OutputInterval foundInterval = this.OutputIntervalList.FirstOrDefault(i => i.OutputIntervalId != interval.OutputIntervalId
                && low <= (i.SecondsFromBaseline + i.MaxSecondsAfterInterval)
                && high >= (i.SecondsFromBaseline - i.MaxSecondsBeforeInterval));

            // Returns the name of the first overlapping interval, or null when none overlaps.
            return foundInterval?.IntervalName;
        }

        public bool HasBaselineInterval()
        {
            return this.OutputIntervalList.Any(i => i.IsBaseline);
        }

        public bool UnDeleteOuputIntervalGroupInterval(int intervalId)
        {
            // This searches only the deleted links. It returns false if no deleted link has this
            // IntervalId, and SingleOrDefault throws if more than one does.
            var intervalGroupInterval = this.DeletedOutputIntervalGroupIntervalList.SingleOrDefault(i => i.IntervalId == intervalId);
            if (intervalGroupInterval == null)
                return false;

            this.DeletedOutputIntervalGroupIntervalList.Remove(intervalGroupInterval);
            // Taking the link off the deleted list means it will no longer be treated as deleted.
            // Adding it back runs OnAdd, which stamps it with the current group id.
            this.OutputIntervalGroupIntervalList.Add(intervalGroupInterval);
            return true;
        }

        #region Nested Type: Metadata

        public class ClassMetadata
        {
            #region Constructors

            /// <summary>
            /// The private constructor and the static readonly field below mean Instance is the
            /// only ClassMetadata there is.
            /// </summary>
            private ClassMetadata() {}

            #endregion

            #region Sealed Singleton Instance

            private static readonly ClassMetadata _instance = new ClassMetadata();

            /// <summary>
            /// This is a sealed singleton's only instance.
            /// </summary>
            /// <returns>A reference to a singleton instance.</returns>
            /// <remarks>
            /// It might not be the best choice to use a reference to a singleton instance as a return type because the consumer can tamper 
            /// with the instance. However, this is a read only value so we will not have to bother about it.
            /// </remarks>
            public static ClassMetadata Instance
            {
                get { return _instance; }
            }

            #endregion

            #region Public PropertyMetadata Fields.

            public PropertyMetadata OutputIntervalGroupId = new PropertyMetadata("OutputIntervalGroupId", true, null, typeof(Int32), false);
            public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(Int32), false);
            /// <summary>
            /// The 80 here matches the varchar(80) length of the IntervalGroupName column.
            /// </summary>
            public PropertyMetadata IntervalGroupName = new PropertyMetadata("IntervalGroupName", true, 80, typeof(String), false);
            public PropertyMetadata UseAllFixedIntervals = new PropertyMetadata("UseAllFixedIntervals", true, null, typeof(Boolean), false);
            public PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(Guid), false);
            public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(Binary), false);


            #endregion

        }
        #endregion

        #region Class Data

        /// <summary>
        /// GetEntityType returns this cached Type.
        /// </summary>
        private static readonly Type _type = typeof(OutputIntervalGroup);

        #endregion
	}
}
