/*
 * Maps one row of dbo.ChartItemGroupDefinition for LINQ to SQL: a named, colored group whose
 * identity is a set of ChartItemGroupValue children, one per grouping value. A new instance takes
 * its id from EntityIdManager, and its child EntitySet is wired to two handlers. One stamps that
 * id onto each added child; the other records removed, already-saved children in a deleted list
 * that the data context reads when submitting. Equals tests whether the children hold the same
 * values as a GroupByGrouping. MarkAsNew, Reset and Clone each walk the children, and Clone
 * rebuilds both lists so the copy and the source do not share them.
 */
#region Using Statements

using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using System.Drawing;
using CymeVik.Business.Core;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;

#endregion // Using Statements

// ReSharper disable DoNotCallOverridableMethodsInConstructor

namespace CymeVik.Business.Workspaces
{
    /// <summary>
    /// Represents a row in the ChartItemGroupDefinition table.
    /// </summary>
    [Table(Name = "dbo.ChartItemGroupDefinition")]
    public class ChartItemGroupDefinition : PersistenceBase
    {
        #region Member Variables

        private int _chartItemGroupDefinitionId;
        private int _chartDefinitionId;
        private int _dataViewItemDefinitionId;
        /// <summary>
        /// Holds the color as a packed ARGB integer, the form stored in the int ColorArgb column.
        /// </summary>
        private int _colorArgb;
        private string _displayName;

        /// <summary>
        /// Database-generated timestamp for optimistic concurrency; null until the row is loaded or
        /// submitted, which IsInsert tests.
        /// </summary>
        [Column(Name = "RowVersion", Storage = "_rowVersion", DbType = "timestamp NOT NULL", IsDbGenerated = true, IsVersion = true, CanBeNull = false)]
        private Binary _rowVersion;

        private EntitySet<ChartItemGroupValue> _chartItemGroupValueList;

        #endregion // Member Variables

        /// <summary>
        /// The color.
        /// </summary>
        public Color Color
        {
            // Rebuilds a Color from the stored integer. For example, Color.Red.ToArgb() is -65536,
            // and FromArgb(-65536) gives an unnamed color with the same components, so == against
            // a named color can be false though the ARGB values match.
            get { return Color.FromArgb(ColorArgb); }
            // Goes through the ColorArgb setter rather than the field, so the change check and
            // notifications apply.
            set { ColorArgb = value.ToArgb(); }
        }

        /// <summary>
        /// Chaining to this() first creates the EntitySet with its handlers and assigns the id, so
        /// each child is built with, and then stamped by OnAdd with, that id. The name and color
        /// bypass the setters, so the name is not normalized and no notifications fire.
        /// </summary>
        public ChartItemGroupDefinition(string displayName, Color color, GroupByGrouping grouping) : this()
        {
            _displayName = displayName;
            _colorArgb = color.ToArgb();

            foreach (var groupByVariableValue in grouping.Values)
            {
                ChartItemGroupValueList.Add(new ChartItemGroupValue(ChartItemGroupDefinitionId, groupByVariableValue)); 
            }
        }

        /// <summary>
        /// A match needs the same number of values and, for each stored value, the same text as the
        /// grouping's value for that output variable. A stored variable missing from the grouping's
        /// dictionary means no match.
        /// </summary>
        public bool Equals(GroupByGrouping grouping)
        {
            // Counts are compared first, so a grouping with an extra or missing value fails
            // without a lookup.
            if (ChartItemGroupValueList.Count != grouping.Values.Count)
            {
                return false;
            }

            foreach (var outputVarValue in ChartItemGroupValueList)
            {
                if (!grouping.ValueDictionary.ContainsKey(outputVarValue.DataSetOutputVariableId))
                {
                    return false;
                }
                var def = grouping.ValueDictionary[outputVarValue.DataSetOutputVariableId];
                // Stored text is compared ordinally with the grouping value's ToString result. For
                // example, a stored "3" matches a grouping value whose ToString is "3" but not one
                // that yields "3.0".
                if (outputVarValue.Value != def.Value.ToString())
                {
                    return false;
                }
            }

            return true;
        }

        #region Extensibility Method Definitions

        /// <summary>
        /// Called by the constructor.
        /// </summary>
        private void OnCreated()
        {
            // In a fresh instance the current id is still the default 0. It goes to
            // EntityIdManager.GetNextIdIfNecessary, and the result becomes the id that OnAdd
            // copies onto children added later.
            _chartItemGroupDefinitionId = EntityIdManager.GetNextIdIfNecessary(ChartItemGroupDefinitionId);
        }

        #endregion // Extensibility Method Definitions

        /// <summary>
        /// Gets the metadata object associated with the ChartItemGroupDefinition class.
        /// </summary>
        public ClassMetadata Metadata
        {
            get { return ClassMetadata.Instance; }
        }

        /// <summary>
        /// Returns the type associated with this instance.
        /// </summary>
        /// <returns></returns>
        public override Type GetEntityType()
        {
            return _type;
        }

        #region Change Tracking Support

        // This sub-list will be used to keep track of deleted items so
        // that they can be properly handled later on.
        private List<ChartItemGroupValue> _deletedChartItemGroupValueList = new List<ChartItemGroupValue>();

        #endregion // Change Tracking Support

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the ChartItemGroupDefinition class.
        /// </summary>
        [DebuggerStepThrough]
        public ChartItemGroupDefinition()
        {
            // The handlers are bound to this instance, so children added or removed through this
            // set update this definition's id stamping and deleted list.
            _chartItemGroupValueList = new EntitySet<ChartItemGroupValue>(ChartItemGroupValueList_OnAdd, ChartItemGroupValueList_OnRemove);
            OnCreated();
        }

        #endregion // Constructors

        #region Entity State Methods

        /// <summary>
        /// Returns true if this is a new, unsubmitted entity.
        /// </summary>
        public bool IsInsert()
        {
            return _rowVersion == null;
        }

        public void MarkAsNew()
        {
            // Clearing the row version makes IsInsert true; each current child is cascaded, so the
            // group and its values are all treated as unsubmitted. The deleted list is left as it
            // is.
            _rowVersion = null;

            foreach (var itemGroupValue in _chartItemGroupValueList)
            {
                itemGroupValue.MarkAsNew();
            }
        }

        /// <summary>
        /// Resets the entity back to its original state.
        /// </summary>
        public void Reset()
        {
            IsModified = false;
            // Reset empties the pending-deletion list as well as clearing the modified flag, then
            // resets each child; property values are not restored.
            _deletedChartItemGroupValueList.Clear();

            foreach (var itemGroupValue in _chartItemGroupValueList)
            {
                itemGroupValue.Reset();
            }
        }

        /// <summary>
        /// Returns a Copy of this instance
        /// </summary>
        public ChartItemGroupDefinition Clone()
        {
            // MemberwiseClone leaves the copy sharing this instance's EntitySet, whose handlers
            // are bound to this instance, and its deleted list. Both are replaced before any child
            // is added.
            var target = (ChartItemGroupDefinition)MemberwiseClone();
            target._deletedChartItemGroupValueList = new List<ChartItemGroupValue>(_deletedChartItemGroupValueList);
            // Must run before the loop; otherwise the clones would be added to the source's own
            // set. The new set's OnAdd stamps each clone with the copied id, which equals the
            // source's.
            target.CreateNewChartItemGroupValueList();

            foreach (var itemGroupValue in ChartItemGroupValueList)
            {
                // The source is iterated and each child is cloned, so copy and source never share
                // a ChartItemGroupValue; the deleted list copied above still holds the same child
                // objects.
                target.ChartItemGroupValueList.Add(itemGroupValue.Clone());
            }

            return target;
        }

        #endregion // Entity State Methods

        #region Entity Properties

        [Column(Name = "ChartItemGroupDefinitionId", Storage = "_chartItemGroupDefinitionId", DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
        public int ChartItemGroupDefinitionId
        {
            get { return _chartItemGroupDefinitionId; }
            set
            {
                if (_chartItemGroupDefinitionId != value)
                {
                    OnPropertyChanging("ChartItemGroupDefinitionId");
                    _chartItemGroupDefinitionId = value;
                    // Runs between the changing and changed notifications so every child's foreign
                    // key matches before listeners see the new id. Because the column's Storage is
                    // the field, ids written back by LINQ to SQL skip this.
                    UpdateChildrensPrimaryKey();
                    OnPropertyChanged("ChartItemGroupDefinitionId");
                }
            }
        }

        [Column(Name = "ChartDefinitionId", Storage = "_chartDefinitionId", DbType = "int NOT NULL", CanBeNull = false)]
        public int ChartDefinitionId
        {
            get { return _chartDefinitionId; }
            set
            {
                if (_chartDefinitionId != value)
                {
                    OnPropertyChanging("ChartDefinitionId");
                    _chartDefinitionId = value;
                    OnPropertyChanged("ChartDefinitionId");
                }
            }
        }

        [Column(Name = "DataViewItemDefinitionId", Storage = "_dataViewItemDefinitionId", DbType = "int NOT NULL", CanBeNull = false)]
        public int DataViewItemDefinitionId
        {
            get { return _dataViewItemDefinitionId; }
            set
            {
                if (_dataViewItemDefinitionId != value)
                {
                    OnPropertyChanging("DataViewItemDefinitionId");
                    _dataViewItemDefinitionId = value;
                    OnPropertyChanged("DataViewItemDefinitionId");
                }
            }
        }

        /// <summary>
        /// Color value for grouping items
        /// </summary>
        [Column(Name = "ColorArgb", Storage = "_colorArgb", DbType = "int NOT NULL", CanBeNull = false)]
        public int ColorArgb
        {
            get { return _colorArgb; }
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

        [Column(Name = "DisplayName", Storage = "_displayName", DbType = "varchar(120) NOT NULL", CanBeNull = false)]
        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                // The input goes through StringUtils.TrimAndNullOutEmptyString first, so the
                // change check and the stored field use its result.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_displayName != value)
                {
                    OnPropertyChanging("DisplayName");
                    _displayName = value;
                    OnPropertyChanged("DisplayName");
                }
            }
        }

        private void UpdateChildrensPrimaryKey()
        {
            // Writes this group's id into every child's ChartItemGroupDefinitionId, the OtherKey
            // of the association below.
            foreach (var itemGroupValue in ChartItemGroupValueList)
            {
                itemGroupValue.ChartItemGroupDefinitionId = ChartItemGroupDefinitionId;
            }
        }

        private void CreateNewChartItemGroupValueList()
        {
            // A set bound to this instance's handlers, used by Clone to replace the one copied
            // from the source.
            _chartItemGroupValueList = new EntitySet<ChartItemGroupValue>(ChartItemGroupValueList_OnAdd, ChartItemGroupValueList_OnRemove);
        }

        #region Children property definitions

        [Association(Name = "FK_ChartItemGroupValue_ChartItemGroupDefinition", Storage = "_chartItemGroupValueList", ThisKey = "ChartItemGroupDefinitionId", OtherKey = "ChartItemGroupDefinitionId")]
        public EntitySet<ChartItemGroupValue> ChartItemGroupValueList
        {
            get { return (_chartItemGroupValueList); }
            // Assign replaces the contents of the existing set rather than the set object, so the
            // handlers created in the constructor stay attached.
            set { _chartItemGroupValueList.Assign(value); }
        }

        #endregion // Children property definitions

        // This internal property is used when submitting changes.  It
        // allows the data context to delete the orphans.
        internal List<ChartItemGroupValue> DeletedChartItemGroupValueList
        {
            get { return _deletedChartItemGroupValueList; }
        }

        #endregion // Entity Properties

        #region Entity Set Event Handlers

        /// <summary>
        /// Called before a child item is added to the child collection.
        /// </summary>
        /// <param name="entity">The item being added.</param>
        [DebuggerStepThrough]
        private void ChartItemGroupValueList_OnAdd(ChartItemGroupValue entity)
        {
            // Keeps each added child's foreign key equal to this group's current id.
            entity.ChartItemGroupDefinitionId = _chartItemGroupDefinitionId;
        }

        /// <summary>
        /// Called after a child item is removed from the child collection.
        /// </summary>
        /// <param name="entity">The item being removed.</param>
        [DebuggerStepThrough]
        private void ChartItemGroupValueList_OnRemove(ChartItemGroupValue entity)
        {
            // Only children that came from the database are queued. A removed child whose IsInsert
            // is true has no row to delete and is dropped.
            if (entity.IsInsert() == false)
            {
                _deletedChartItemGroupValueList.Add(entity);
            }
        }

        #endregion // Entity Set Event Handlers

        #region ClassMetadata Class 

        /// <summary>
        /// Contains metadata descriptions for properties found in the ChartItemGroupDefinition class.
        /// </summary>
        public class ClassMetadata
        {
            public static ClassMetadata Instance
            {
                get { return _instance; }
            }

            public PropertyMetadata ChartItemGroupDefinitionId = new PropertyMetadata("ChartItemGroupDefinitionId", true, null, (typeof(int)));
            public PropertyMetadata ChartDefinitionId = new PropertyMetadata("ChartDefinitionId", true, null, (typeof(int)));
            public PropertyMetadata DataViewItemDefinitionId = new PropertyMetadata("DataViewItemDefinitionId", true, null, (typeof(int)));
            public PropertyMetadata ColorArgb = new PropertyMetadata("ColorArgb", true, null, (typeof(int)));
            /// <summary>
            /// All six entries pass true, matching the NOT NULL columns; the third argument carries
            /// 120 only for DisplayName, the length of its varchar(120) column.
            /// </summary>
            public PropertyMetadata DisplayName = new PropertyMetadata("DisplayName", true, 120, (typeof(string)));
            public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, (typeof(byte[])));

            #region Constructor

            private ClassMetadata()
            {
            }

            #endregion // Constructor

            #region Instance Variables

            /// <summary>
            /// Built once when the nested type initializes; every ChartItemGroupDefinition's
            /// Metadata returns this same instance.
            /// </summary>
            private static readonly ClassMetadata _instance = new ClassMetadata();

            #endregion // Instance Variables

        } // End Metadata Class

        #endregion // ClassMetadata Class

        #region Class Variables

        /// <summary>
        /// Cached once for all instances and returned by GetEntityType.
        /// </summary>
        private static readonly Type _type = typeof(ChartItemGroupDefinition);

        #endregion //Class Variables
    }
}
