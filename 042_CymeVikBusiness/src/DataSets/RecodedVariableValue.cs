/*
 * Holds the column state and change tracking for a RecodedVariableValue row. Column setters raise
 * changing and changed notifications only when the value differs. The instance owns an EntitySet
 * of RecodedVariableValueElement children, and its add and remove callbacks keep each child's
 * RecodedVariableValueId and DataSetOutputVariableId equal to the parent's. The same callbacks
 * record removed children that already exist in the database. A null row version marks an unsaved
 * row, and MarkAsNew, Reset and Clone carry their effect down to every child.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using CymeVik.Common.Core.Entities;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.DataSets
{
    partial class RecodedVariableValue
    {
        #region Private Members
        /// <summary>
        /// These are the Storage fields named by the Column attributes, so LINQ to SQL writes them
        /// directly when it loads a row and skips the setters and their notifications.
        /// </summary>
        private int _recodedVariableValueId;
        private int _dataSetOutputVariableId;
        private decimal _recodedVariableValueMember;
        private string _displayName;
        private int _displayOrder;
        private bool _isMissingValue;

        /// <summary>
        /// The database generates this timestamp, and IsVersion makes LINQ to SQL use it for
        /// optimistic concurrency checks on update. It stays null until the row has been read or
        /// inserted, which IsInsert relies on.
        /// </summary>
        [Column(
            Name = "RowVersion",
            Storage = "_rowVersion",
            DbType = "timestamp NOT NULL",
            IsDbGenerated = true,
            IsVersion = true,
            CanBeNull = false)]
        private Binary _rowVersion;

        /// <summary>
        /// Created with the add and remove callbacks, in the constructor and again in Clone.
        /// </summary>
        private EntitySet<RecodedVariableValueElement> _recodedVariableValueElementList;

        /// <summary>
        /// Holds a reference to the type for this class.
        /// </summary>
        private static readonly Type _type = typeof(RecodedVariableValue);

        /// <summary>
        /// Collects removed children that were already persisted. Reset clears it, and Clone copies
        /// it into a new list that holds the same element objects.
        /// </summary>
        private List<RecodedVariableValueElement> _deletedRecodedVariableValueElementList =
            new List<RecodedVariableValueElement>();

        #endregion

        /// <summary>
        /// Called when [data set output variable id changed].
        /// </summary>
        partial void OnDataSetOutputVariableIdChanged()
        {
            // Runs from the DataSetOutputVariableId setter after the changed notification, so
            // every current child takes the parent's new value.
            foreach (RecodedVariableValueElement recodedVariableValueElement in _recodedVariableValueElementList)
            {
                recodedVariableValueElement.DataSetOutputVariableId = DataSetOutputVariableId;
            }
        }

        /// <summary>
        /// Called when [recoded variable value element added].
        /// </summary>
        /// <param name="entity">The entity.</param>
        partial void OnRecodedVariableValueElementAdded(RecodedVariableValueElement entity)
        {
            // Runs from the OnAdd callback after the child has been given the parent's key, so a
            // newly added child also inherits DataSetOutputVariableId.
            entity.DataSetOutputVariableId = DataSetOutputVariableId;
        }
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RecodedVariableValue"/> class.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public RecodedVariableValue()
        {
            // Without these callbacks, added children would keep stale keys and removed persisted
            // children would never reach the deleted list.
            _recodedVariableValueElementList = new EntitySet<RecodedVariableValueElement>(
                RecodedVariableValueElementList_OnAdd,
                RecodedVariableValueElementList_OnRemove
            );
        }
        #endregion

        #region Methods

        /// <summary>
        /// Determines whether this instance represents an insert statement.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance is insert; otherwise, <c>false</c>.
        /// </returns>
        public bool IsInsert()
        {
            // A null row version means the row was never loaded from or saved to the database, so
            // it must be inserted rather than updated.
            return _rowVersion == null;
        }

        /// <summary>
        /// Marks as new.
        /// </summary>
        public void MarkAsNew()
        {
            // Clearing the version makes IsInsert return true. Doing the same for each child makes
            // the whole graph save as new rows.
            _rowVersion = null;

            foreach (RecodedVariableValueElement recodedVariableValueElement in _recodedVariableValueElementList)
            {
                recodedVariableValueElement.MarkAsNew();
            }
        }

        /// <summary>
        /// Resets the entity back to non-modified and non-deleted sub elements.
        /// </summary>
        public void Reset()
        {
            IsModified = false;

            // After a reset, removed children are no longer tracked for deletion.
            _deletedRecodedVariableValueElementList.Clear();

            foreach (RecodedVariableValueElement recodedVariableValueElement in _recodedVariableValueElementList)
            {
                recodedVariableValueElement.Reset();
            }
        }

        /// <summary>
        /// Clones the current instance.  All of the child elements are cloned as well.
        /// </summary>
        /// <returns>A deep clone of the entity.</returns>
        public RecodedVariableValue Clone()
        {
            // MemberwiseClone is shallow, so the clone at first shares this instance's deleted
            // list and EntitySet. The next steps replace both references.
            RecodedVariableValue cloneEntity = (RecodedVariableValue)MemberwiseClone();

            cloneEntity._deletedRecodedVariableValueElementList =
                new List<RecodedVariableValueElement>(_deletedRecodedVariableValueElementList);

            // Gives the clone its own EntitySet wired to its own callbacks. Without this, adding
            // to the clone's set would add to this instance's children.
            cloneEntity.CreateNewRecodedVariableValueElementList();

            foreach (RecodedVariableValueElement entity in RecodedVariableValueElementList)
            {
                // Each add fires the clone's OnAdd callback, so each copied child takes the
                // clone's RecodedVariableValueId and DataSetOutputVariableId.
                cloneEntity.RecodedVariableValueElementList.Add(entity.Clone());
            }

            return cloneEntity;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the RecodedVariableValueId
        /// </summary>
        [Column(
            Name = "RecodedVariableValueId",
            Storage = "_recodedVariableValueId",
            DbType = "int NOT NULL IDENTITY",
            IsPrimaryKey = true,
            IsDbGenerated = true,
            CanBeNull = false)]
        public int RecodedVariableValueId
        {
            get { return _recodedVariableValueId; }
            set
            {
                // Skipping equal values avoids notifications and the child-key update. For
                // example, setting 42 twice raises events only once.
                if (_recodedVariableValueId != value)
                {
                    OnPropertyChanging("RecodedVariableValueId");
                    _recodedVariableValueId = value;

                    // Runs between the changing and changed events. A child holding key 0 gets 42
                    // when this property is set to 42.
                    UpdateChildrensPrimaryKey();

                    OnPropertyChanged("RecodedVariableValueId");
                }
            }
        }
        [Column(
            Name = "DataSetOutputVariableId",
            Storage = "_dataSetOutputVariableId",
            DbType = "int NOT NULL",
            CanBeNull = false)]
        public int DataSetOutputVariableId
        {
            get { return _dataSetOutputVariableId; }
            set
            {
                if (_dataSetOutputVariableId != value)
                {
                    OnPropertyChanging("DataSetOutputVariableId");
                    _dataSetOutputVariableId = value;
                    OnPropertyChanged("DataSetOutputVariableId");
                    OnDataSetOutputVariableIdChanged();
                }
            }
        }
        /// <summary>
        /// The property carries the Member suffix because C# forbids a member named like its
        /// enclosing type. decimal(11,3) allows 8 integer and 3 fractional digits.
        /// </summary>
        [Column(Name = "RecodedVariableValue", Storage = "_recodedVariableValueMember", DbType = "decimal(11,3) NOT NULL", CanBeNull = false)]
        public decimal RecodedVariableValueMember
        {
            get { return _recodedVariableValueMember; }
            set
            {
                if (_recodedVariableValueMember != value)
                {
                    OnPropertyChanging("RecodedVariableValueMember");
                    _recodedVariableValueMember = value;
                    OnPropertyChanged("RecodedVariableValueMember");
                }
            }
        }
        [Column(
            Name = "DisplayName",
            Storage = "_displayName",
            DbType = "varchar(120) NOT NULL",
            CanBeNull = false)]
        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                // The value is normalized before the comparison, so " A " and "A" count as equal
                // and raise no notification.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_displayName != value)
                {
                    OnPropertyChanging("DisplayName");
                    _displayName = value;
                    OnPropertyChanged("DisplayName");
                }
            }
        }
        [Column(
            Name = "DisplayOrder",
            Storage = "_displayOrder",
            DbType = "int NOT NULL",
            CanBeNull = false)]
        public int DisplayOrder
        {
            get { return _displayOrder; }
            set
            {
                if (_displayOrder != value)
                {
                    OnPropertyChanging("DisplayOrder");
                    _displayOrder = value;
                    OnPropertyChanged("DisplayOrder");
                }
            }
        }
        /// <summary>
        /// The bool is stored in a tinyint column.
        /// </summary>
        [Column(
            Name = "IsMissingValue",
            Storage = "_isMissingValue",
            DbType = "tinyint NOT NULL",
            CanBeNull = false)]
        public bool IsMissingValue
        {
            get { return _isMissingValue; }
            set
            {
                if (_isMissingValue != value)
                {
                    OnPropertyChanging("IsMissingValue");
                    _isMissingValue = value;
                    OnPropertyChanged("IsMissingValue");
                }
            }
        }
        #region Child Element Properties

        /// <summary>
        /// Updates the children entities with this entities primary key values.
        /// </summary>
        private void UpdateChildrensPrimaryKey()
        {
            // Goes through the property getter, which returns the same set as the field.
            foreach (RecodedVariableValueElement recodedVariableValueElement in RecodedVariableValueElementList)
            {
                recodedVariableValueElement.RecodedVariableValueId = RecodedVariableValueId;
            }
        }

        /// <summary>
        /// Creates a new recoded variable value element list.
        /// </summary>
        private void CreateNewRecodedVariableValueElementList()
        {
            // Clone calls this so the copy gets a set bound to its own callbacks instead of
            // sharing one.
            _recodedVariableValueElementList = new EntitySet<RecodedVariableValueElement>(
                RecodedVariableValueElementList_OnAdd,
                RecodedVariableValueElementList_OnRemove
            );
        }

        /// <summary>
        /// Gets or sets the RecodedVariableValueElement instances.
        /// </summary>
        [Association(
            Name = "FK_RecodedVariableValueElement_RecodedVariableValue",
            Storage = "_recodedVariableValueElementList",
            ThisKey = "RecodedVariableValueId",
            OtherKey = "RecodedVariableValueId")]
        public EntitySet<RecodedVariableValueElement> RecodedVariableValueElementList
        {
            get { return _recodedVariableValueElementList; }
            // Assign replaces the contents of the existing set rather than swapping the object, so
            // the callbacks wired in the constructor keep firing for the new children.
            set { _recodedVariableValueElementList.Assign(value); }
        }

        /// <summary>
        /// Gets the deleted recoded variable value element list.
        /// </summary>
        internal List<RecodedVariableValueElement> DeletedRecodedVariableValueElementList
        {
            // Returns the live list, so callers see later removals and a Reset clears what they
            // hold.
            get { return _deletedRecodedVariableValueElementList; }
        }

        /// <summary>
        /// Handles the OnAdd event of the RecodedVariableValueElement EntitySet.
        /// </summary>
        /// <param name="entity">The RecodedVariableValueElement instance.</param>
        [System.Diagnostics.DebuggerStepThrough]
        private void RecodedVariableValueElementList_OnAdd(RecodedVariableValueElement entity)
        {
            // Uses the field, so the child takes the parent's current key even before the database
            // assigns one.
            entity.RecodedVariableValueId = _recodedVariableValueId;

            OnRecodedVariableValueElementAdded(
                entity
            );
        }

        /// <summary>
        /// Handles the OnRemove event of the RecodedVariableValueElement EntitySet.
        /// </summary>
        /// <param name="entity">The RecodedVariableValueElement instance.</param>
        [System.Diagnostics.DebuggerStepThrough]
        private void RecodedVariableValueElementList_OnRemove(RecodedVariableValueElement entity)
        {
            // Children that were never stored need no delete statement. Only a child with a row
            // version goes to the deleted list.
            if (!entity.IsInsert())
            {
                _deletedRecodedVariableValueElementList.Add(entity);
            }
        }
        #endregion
        #endregion
    }
}
