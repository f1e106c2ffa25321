/*
 * Maps one dbo.ChartItemDefinition row for LINQ to SQL, keyed by the pair ChartDefinitionId and
 * DataViewItemDefinitionId, and owns a list of ChartItemGroupDefinition children held in an
 * EntitySet. The EntitySet's add callback stamps the parent key onto each added child, and its
 * remove callback records removed children that were already stored in a deleted list. The key
 * setters push any later key change down to every child. A null row version marks the item as not
 * yet stored, and MarkAsNew, Reset and Clone each walk the children as well. GetColor and
 * GetDisplayName pick a child matching an aggregation's row grouping and otherwise fall back to
 * item-level values.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Drawing;
using System.Text;
using CymeVik.Business.Core;
using CymeVik.Business.Workspaces.Aggregations;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Workspaces
{
    [Table(Name="dbo.ChartItemDefinition")]
    public class ChartItemDefinition : PersistenceBase
    {
        private static readonly Type _type = typeof(ChartItemDefinition);

        private int _chartDefinitionId;
        private int _dataViewItemDefinitionId;
        private int _colorArgb;
        private int _chartPointTypeId;
        private int _chartSeriesTypeId;

        public ClassMetadata Metadata
        {
            get
            {
                return ClassMetadata.Instance;
            }
        }

        public override System.Type GetEntityType()
        {
            return _type;
        }

        /// <summary>
        /// Singleton description of the mapped columns. It also lists RowVersion, which in this
        /// class is reachable only through the private _rowVersion field.
        /// </summary>
        public class ClassMetadata
        {
            public PropertyMetadata ChartDefinitionId = new PropertyMetadata("ChartDefinitionId", true , null, typeof(int));
            public PropertyMetadata DataViewItemDefinitionId = new PropertyMetadata("DataViewItemDefinitionId", true , null, typeof(int));
            public PropertyMetadata ColorArgb = new PropertyMetadata("ColorArgb", true , null, typeof(int));
            public PropertyMetadata ChartPointTypeId = new PropertyMetadata("ChartPointTypeId", true , null, typeof(int));
            public PropertyMetadata ChartSeriesTypeId = new PropertyMetadata("ChartSeriesTypeId", true , null, typeof(int));
            public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true , null, typeof(Byte[]));

            private ClassMetadata()
            {
            }

            public static ClassMetadata Instance
            {
                get
                {
                    return _instance;
                }
            }

            private static readonly ClassMetadata _instance = new ClassMetadata();
        }

        /// <summary>
        /// First half of the composite primary key. After the change notification,
        /// OnChartDefinitionIdChanged copies the new value to every child, so each child's foreign
        /// key stays equal to this one.
        /// </summary>
        [Column(Storage="_chartDefinitionId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
        public int ChartDefinitionId
        {
            get
            {
                return _chartDefinitionId;
            }
            set
            {
                if ((_chartDefinitionId != value))
                {
                    this.OnPropertyChanging("ChartDefinitionId");
                    this._chartDefinitionId = value;
                    this.OnPropertyChanged("ChartDefinitionId");
                    this.OnChartDefinitionIdChanged();
                }
            }
        }
        [Column(Storage="_dataViewItemDefinitionId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
        public int DataViewItemDefinitionId
        {
            get
            {
                return _dataViewItemDefinitionId;
            }
            set
            {
                if ((_dataViewItemDefinitionId != value))
                {
                    this.OnPropertyChanging("DataViewItemDefinitionId");
                    this._dataViewItemDefinitionId = value;
                    this.OnPropertyChanged("DataViewItemDefinitionId");
                    this.OnDataViewItemDefinitionIdChanged();
                }
            }
        }
        /// <summary>
        /// Holds the color as a 32-bit ARGB integer; the Color property converts to and from
        /// System.Drawing.Color.
        /// </summary>
        [Column(Storage="_colorArgb", DbType="int NOT NULL", CanBeNull=false)]
        public int ColorArgb
        {
            get
            {
                return _colorArgb;
            }
            set
            {
                if ((_colorArgb != value))
                {
                    this.OnPropertyChanging("ColorArgb");
                    this._colorArgb = value;
                    this.OnPropertyChanged("ColorArgb");
                }
            }
        }
        [Column(Storage="_chartPointTypeId", DbType="int NOT NULL", CanBeNull=false)]
        public int ChartPointTypeId
        {
            get
            {
                return _chartPointTypeId;
            }
            set
            {
                if ((_chartPointTypeId != value))
                {
                    this.OnPropertyChanging("ChartPointTypeId");
                    this._chartPointTypeId = value;
                    this.OnPropertyChanged("ChartPointTypeId");
                }
            }
        }
        [Column(Storage="_chartSeriesTypeId", DbType="int NOT NULL", CanBeNull=false)]
        public int ChartSeriesTypeId
        {
            get
            {
                return _chartSeriesTypeId;
            }
            set
            {
                if ((_chartSeriesTypeId != value))
                {
                    this.OnPropertyChanging("ChartSeriesTypeId");
                    this._chartSeriesTypeId = value;
                    this.OnPropertyChanged("ChartSeriesTypeId");
                }
            }
        }
        /// <summary>
        /// IsVersion makes LINQ to SQL compare this value in update and delete statements for
        /// optimistic concurrency, and IsDbGenerated lets the server supply it. It stays null until
        /// the row has been loaded or refreshed, which IsInsert relies on.
        /// </summary>
        [Column(Name="RowVersion", Storage="_rowVersion", DbType="timestamp NOT NULL", CanBeNull=false, IsDbGenerated=true, IsVersion=true)]
        private Binary _rowVersion;

        private void UpdateChildrensPrimaryKey()
        {
            foreach (ChartItemGroupDefinition item in ChartItemGroupDefinitionList)
            {
            }
        }

        /// <summary>
        /// Collects children that are removed from the EntitySet after already being stored. Reset
        /// clears it, Clone copies it, and DeletedChartItemGroupDefinitionList exposes it inside
        /// the assembly.
        /// </summary>
        private List<ChartItemGroupDefinition> _deletedChartItemGroupDefinitionList = new List<ChartItemGroupDefinition>();
        private EntitySet<ChartItemGroupDefinition> _chartItemGroupDefinitionList;

        [System.Diagnostics.DebuggerStepThrough]
        public ChartItemDefinition()
        {
            // The EntitySet is built with this instance's add and remove handlers, so every Add or
            // Remove on the list runs them.
            _chartItemGroupDefinitionList = new EntitySet<ChartItemGroupDefinition>(new Action<ChartItemGroupDefinition>(ChartItemGroupDefinitionList_OnAdd), new Action<ChartItemGroupDefinition>(ChartItemGroupDefinitionList_OnRemove));
            // OnCreated sets the series type through the property setter, so a new item starts as
            // a Bar series and raises change events if Bar differs from the zero default.
            OnCreated();
        }

        public bool IsInsert()
        {
            // A null row version means the database has never returned one for this item, so the
            // item counts as not yet stored.
            return (_rowVersion == null);
        }

        public void MarkAsNew()
        {
            // Clearing the row version makes IsInsert true, and the loop does the same for each
            // child so the whole tree counts as new.
            _rowVersion = null;

            foreach (ChartItemGroupDefinition item in _chartItemGroupDefinitionList)
            {
                item.MarkAsNew();
            }
        }

        public void Reset()
        {
            IsModified = false;
            _deletedChartItemGroupDefinitionList.Clear();

            foreach (ChartItemGroupDefinition item in _chartItemGroupDefinitionList)
            {
                item.Reset();
            }
        }

        public ChartItemDefinition Clone()
        {
            //MemberwiseClone does not work with EntitySet
            //so we have to clone these fields manually
            ChartItemDefinition target = (ChartItemDefinition)this.MemberwiseClone();

            // A new list with the same elements, so later removals on the clone do not change the
            // source's list, though the removed child objects themselves are shared.
            target._deletedChartItemGroupDefinitionList = new List<ChartItemGroupDefinition>(_deletedChartItemGroupDefinitionList);
            
            // The memberwise copy still points at the source's EntitySet, whose handlers belong to
            // the source. A fresh set bound to the clone's own handlers replaces it before any
            // child is added.
            target.CreateNewChartItemGroupDefinitionList();
            foreach (var chartItemGroupDefinition in this.ChartItemGroupDefinitionList)
	        {
                // Each child is cloned before it is added, so the source keeps its own children.
                // The Add runs the clone's OnAdd handler, which stamps the clone's copied keys
                // onto the child clone.
                target._chartItemGroupDefinitionList.Add(chartItemGroupDefinition.Clone());
	        }

            return target;
        }

        private void CreateNewChartItemGroupDefinitionList()
        {
            _chartItemGroupDefinitionList = new EntitySet<ChartItemGroupDefinition>(new Action<ChartItemGroupDefinition>(ChartItemGroupDefinitionList_OnAdd), new Action<ChartItemGroupDefinition>(ChartItemGroupDefinitionList_OnRemove));
        }

        [Association(Name="FK_ChartItemGroupDefinition_ChartItemDefinition", Storage="_chartItemGroupDefinitionList", OtherKey="ChartDefinitionId,DataViewItemDefinitionId", ThisKey="ChartDefinitionId,DataViewItemDefinitionId")]
        public EntitySet<ChartItemGroupDefinition> ChartItemGroupDefinitionList
        {
            get
            {
                return _chartItemGroupDefinitionList;
            }
            set
            {
                // Assign replaces the contents of the existing set rather than the set itself, so
                // the add and remove handlers stay attached.
                _chartItemGroupDefinitionList.Assign(value);
            }
        }

        internal List<ChartItemGroupDefinition> DeletedChartItemGroupDefinitionList
        {
            get
            {
                return _deletedChartItemGroupDefinitionList;
            }
        }

        // Attach an event handler to the EntitySet collection's OnAdd event.
        [System.Diagnostics.DebuggerStepThrough]
        private void ChartItemGroupDefinitionList_OnAdd(ChartItemGroupDefinition entity)
        {
            // Trace for a parent keyed (5, 9): the child gets ChartDefinitionId 5, and the helper
            // then sets its DataViewItemDefinitionId to 9. The next two lines write 9 again,
            // leaving the child keyed (5, 9).
            entity.ChartDefinitionId = _chartDefinitionId;           
            OnChartItemGroupDefinitionAdded(entity);
            entity.DataViewItemDefinitionId = _dataViewItemDefinitionId;           
            OnChartItemGroupDefinitionAdded(entity);
        }
      
        // Attach an event handler to the EntitySet collection's OnRemove event.
        [System.Diagnostics.DebuggerStepThrough]
        private void ChartItemGroupDefinitionList_OnRemove(ChartItemGroupDefinition entity)
        {
            // Only children that report a stored row go to the deleted list. A child that is added
            // and then removed before it was stored simply drops out.
            if (!entity.IsInsert())
			{
                _deletedChartItemGroupDefinitionList.Add(entity);
            }
        }

        public Color Color
        {
            // FromArgb and ToArgb round-trip the stored int. For example, Color.Blue is stored as
            // -16776961 (0xFF0000FF), and reading it back gives a color with the same ARGB value,
            // not the named Blue.
            get { return Color.FromArgb(this.ColorArgb); }
            set { this.ColorArgb = value.ToArgb(); }
        }

        public ChartSeriesType ChartSeriesType
        {
            // A plain cast, so any stored integer comes back as an enum value even if no member
            // defines it.
            get { return (ChartSeriesType)ChartSeriesTypeId; }
            set { ChartSeriesTypeId = (int)value; }
        }

        public ChartPointType ChartPointType
        {
            get { return (ChartPointType)ChartPointTypeId; }
            set { ChartPointTypeId = (int)value; }
        }

        #region Constructors
        public ChartItemDefinition(int dataViewItemDefinitionId, ChartSeriesType chartSeriesType, ChartPointType chartPointType, Color color)
            :  this()
        {
            // Fields are written directly, so no change events fire and nothing is pushed to
            // children. The series type set by OnCreated in this() is overwritten, and
            // ChartDefinitionId stays 0.
            _dataViewItemDefinitionId = dataViewItemDefinitionId;
            _chartSeriesTypeId = (int) chartSeriesType;
            _chartPointTypeId = (int) chartPointType;
            _colorArgb = color.ToArgb();
        }
        #endregion

        private void OnChartItemGroupDefinitionAdded(ChartItemGroupDefinition entity)
        {
            entity.DataViewItemDefinitionId = DataViewItemDefinitionId;
        }

        public ChartItemGroupDefinition CreateGroupDefinition(DataViewItemDefinition dataViewItemDefinition, GroupByGrouping value)
        {
            // For a column named Sales, the name is "Sales - " followed by the grouping's string
            // form.
            string displayName = String.Format("{0} - {1}", dataViewItemDefinition.DisplayName, value);
            ChartItemGroupDefinition chartItemGroupDefinition = new ChartItemGroupDefinition(displayName, Color.Blue, value);

            // Adding runs ChartItemGroupDefinitionList_OnAdd, which gives the new child this
            // item's two key values before it is returned.
            ChartItemGroupDefinitionList.Add(chartItemGroupDefinition);

            return chartItemGroupDefinition;
        }

        public ChartItemGroupDefinition GetGroupDefinition(int chartItemGroupDefinitionId)
        {
            foreach (ChartItemGroupDefinition chartItemGroupDefinition in ChartItemGroupDefinitionList)
            {
                if (chartItemGroupDefinition.ChartItemGroupDefinitionId == chartItemGroupDefinitionId)
                {
                    return chartItemGroupDefinition;
                }
            }
            return null;
        }

        public Color GetColor(Aggregation aggregation)
        {
            if (ChartItemGroupDefinitionList.Count > 0)
            {
                foreach (var chartItemGroupDefinition in ChartItemGroupDefinitionList)
                {
                    // Matches through the child's Equals against a GroupByGrouping, so the result
                    // depends on how ChartItemGroupDefinition.Equals treats that argument. The
                    // first match wins; if none matches, the item's own Color is returned.
                    if (chartItemGroupDefinition.Equals(aggregation.RowGrouping))
                    {
                        return chartItemGroupDefinition.Color;
                    }                    
                }
            }
            return Color;
        }

        public string GetDisplayName(Aggregation aggregation)
        {
            if (ChartItemGroupDefinitionList.Count > 0)
            {
                foreach (var chartItemGroupDefinition in ChartItemGroupDefinitionList)
                {
                    if (chartItemGroupDefinition.Equals(aggregation.RowGrouping))
                    {
                        return chartItemGroupDefinition.DisplayName;
                    }
                }
            }
            // Fallback when no child matches. RowGrouping must not be null here, because
            // GetGroupingDescription enumerates its Values. With DisplayName Revenue and values
            // East and Retail, the result is Revenue - East/Retail; with no values it is just
            // Revenue.
            string grouping = GetGroupingDescription(aggregation.RowGrouping);
            string displayName = aggregation.DataViewItemDefinition.DisplayName;

            if (!String.IsNullOrEmpty(grouping))
            {
                displayName += " - " + grouping;
            }

            return displayName;
        }

        private void OnCreated()
        {
            this.ChartSeriesType = ChartSeriesType.Bar;
        }

        private void OnChartDefinitionIdChanged()
        {
            // Keeps each child's ChartDefinitionId equal to the parent's after a key change,
            // matching the association's ThisKey and OtherKey pair.
            foreach (var item in ChartItemGroupDefinitionList)
            {
                item.ChartDefinitionId = _chartDefinitionId;
            }
        }
        
        private void OnDataViewItemDefinitionIdChanged()
        {
            foreach (var item in ChartItemGroupDefinitionList)
            {
                item.DataViewItemDefinitionId = _dataViewItemDefinitionId;
            }
        }

        private static string GetGroupingDescription(GroupByGrouping grouping)
        {
            StringBuilder sb = new StringBuilder();
            // A separator goes before every value except the first, so values A, B and C give
            // A/B/C, and an empty Values gives an empty string.
            foreach (GroupByOutputVariableValue value in grouping.Values)
            {
                if (sb.Length > 0)
                {
                    sb.AppendFormat("/");
                }
                sb.Append(value.DisplayValue);
            }
            return sb.ToString();
        }
    }
}
