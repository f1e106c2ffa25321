using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using CymeVik.Business.Core;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using EntityUtils = CymeVik.Common.Core.Entities.EntityUtils;

namespace CymeVik.Business.Workspaces
{

	[Table(Name="dbo.GroupByOutputVariable")]
	public class GroupByOutputVariable : PersistenceBase,
		IOrderable, IOrderedEntity, IComparable<IOrderable>, IComparable, IEquatable<GroupByOutputVariable>
	{
		private static readonly Type _type = typeof(GroupByOutputVariable);

		private const short DisplayOrderNotSetValue = -1;

		#region New Column
		public double? DisplayOrderNew { get; set; }
		#endregion

		public class ClassMetadata
		{

			private ClassMetadata()
			{
			}

			private static readonly ClassMetadata _instance = new ClassMetadata();

			public static ClassMetadata Instance
			{
				get { return _instance; }
			}

			public PropertyMetadata GroupByOutputVariableId = new PropertyMetadata("GroupByOutputVariableId", true, null, typeof(int), false);
			public PropertyMetadata DataSetId = new PropertyMetadata("DataSetId", true, null, typeof(int), false);
			public PropertyMetadata DataSetOutputVariableId = new PropertyMetadata("DataSetOutputVariableId", true, null, typeof(int), false);
			public PropertyMetadata DataViewDefinitionId = new PropertyMetadata("DataViewDefinitionId", false, null, typeof(int), false);
			public PropertyMetadata DataViewItemDefinitionId = new PropertyMetadata("DataViewItemDefinitionId", false, null, typeof(int), false);
			public PropertyMetadata GroupByTypeId = new PropertyMetadata("GroupByTypeId", true, null, typeof(int), false);
			public PropertyMetadata DisplayName = new PropertyMetadata("DisplayName", true, 120, typeof(string), false);
			public PropertyMetadata DisplayOrder = new PropertyMetadata("DisplayOrder", true, null, typeof(int), false);
			public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(Binary), false);

		}

		private int _groupByOutputVariableId;
		private int _dataSetId;
		private int _dataSetOutputVariableId;
		private int? _dataViewDefinitionId;
		private int? _dataViewItemDefinitionId;
		private int _groupByTypeId;
		private string _displayName;
		private int _displayOrder;
        private Binary _rowVersion = DefaultRowVersion;

		[DebuggerStepThrough]
		public GroupByOutputVariable()
		{
			OnCreated();
		}

		public bool IsInsert()
		{
            return _rowVersion == null || _rowVersion == DefaultRowVersion;
		}

		public void MarkAsNew()
		{
            _rowVersion = DefaultRowVersion;
		}

		public void Reset()
		{
			IsModified = false;
		}

		public GroupByOutputVariable Clone()
		{
			return (GroupByOutputVariable)MemberwiseClone();
		}

		[Column(Name="GroupByOutputVariableId", Storage="_groupByOutputVariableId", DbType="int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public int GroupByOutputVariableId
		{
			get
			{
				return _groupByOutputVariableId;
			}
			set
			{
				if ((_groupByOutputVariableId != value))
				{
					this.OnPropertyChanging("GroupByOutputVariableId");
					this._groupByOutputVariableId = value;
					this.OnPropertyChanged("GroupByOutputVariableId");
				}
			}
		}
		
		[Column(Name="DataSetId", Storage="_dataSetId", DbType="int NOT NULL", CanBeNull=false)]
		public int DataSetId
		{
			get
			{
				return _dataSetId;
			}
			set
			{
				if ((_dataSetId != value))
				{
					this.OnPropertyChanging("DataSetId");
					this._dataSetId = value;
					this.OnPropertyChanged("DataSetId");
				}
			}
		}
		
		[Column(Name="DataSetOutputVariableId", Storage="_dataSetOutputVariableId", DbType="int NOT NULL", CanBeNull=false)]
		public int DataSetOutputVariableId
		{
			get
			{
				return this._dataSetOutputVariableId;
			}
			set
			{
				if ((this._dataSetOutputVariableId != value))
				{
					this.OnPropertyChanging("DataSetOutputVariableId");
					this._dataSetOutputVariableId = value;
					this.OnPropertyChanged("DataSetOutputVariableId");
				}
			}
		}
		
		[Column(Name="DataViewDefinitionId", Storage="_dataViewDefinitionId", DbType="int")]
		public int? DataViewDefinitionId
		{
			get
			{
				return _dataViewDefinitionId;
			}
			set
			{
				if ((_dataViewDefinitionId != value))
				{
					this.OnPropertyChanging("DataViewDefinitionId");
					this._dataViewDefinitionId = value;
					this.OnPropertyChanged("DataViewDefinitionId");
				}
			}
		}
		
		[Column(Name="DataViewItemDefinitionId", Storage="_dataViewItemDefinitionId", DbType="int")]
		public int? DataViewItemDefinitionId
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

		[Column(Name="GroupByTypeId", Storage="_groupByTypeId", DbType="int NOT NULL", CanBeNull=false)]
		public int GroupByTypeId
		{
			get
			{
				return _groupByTypeId;
			}
			set
			{
				if ((_groupByTypeId != value))
				{
					this.OnPropertyChanging("GroupByTypeId");
					this._groupByTypeId = value;
					this.OnPropertyChanged("GroupByTypeId");
				}
			}
		}

		[Column(Name="DisplayName", Storage="_displayName", DbType="varchar(120) NOT NULL", CanBeNull=false)]
		public string DisplayName
		{
			get
			{
				return _displayName;
			}
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((_displayName != value))
				{
					this.OnPropertyChanging("DisplayName");
					this._displayName = value;
					this.OnPropertyChanged("DisplayName");
				}
			}
		}
		
		[Column(Name="DisplayOrder", Storage="_displayOrder", DbType="int NOT NULL", CanBeNull=false)]
		public int DisplayOrder
		{
			get
			{
				return _displayOrder;
			}
			set
			{
				if ((_displayOrder != value))
				{
					this.OnPropertyChanging("DisplayOrder");
					this._displayOrder = value;
					this.OnPropertyChanged("DisplayOrder");
				}
			}
		}

		[Column(Name="RowVersion", Storage="_rowVersion", DbType="timestamp NOT NULL", IsDbGenerated=true, IsVersion=true, CanBeNull=false)]
		public Binary RowVersion
		{
			get
			{
				return _rowVersion;
			}
			set
			{
				if ((_rowVersion != value))
				{
					this.OnPropertyChanging("RowVersion");
					this._rowVersion = value;
					this.OnPropertyChanged("RowVersion");
				}
			}
		}

		private void OnCreated()
		{
			_groupByOutputVariableId = EntityIdManager.GetNextIdIfNecessary(GroupByOutputVariableId);
            _displayOrder = DisplayOrderNotSetValue;
		}

		public bool IsDisplayOrderSet
		{
			get
			{
                return DisplayOrder != DisplayOrderNotSetValue;
			}
		}

		public GroupByType GroupByType
		{
			get { return (GroupByType)GroupByTypeId; }
			set { GroupByTypeId = (int) value; }
		}


        public GroupByOutputVariable(GroupByType type) : this()
        {
            GroupByType = type;
        }

        #region IComparable

	    public int CompareTo(IOrderable other)
	    {
	        return EntityUtils.CompareOrderedEntities(this, other);
	    }

	    public int CompareTo(Object obj)
	    {
            return CompareTo((IOrderable)obj);
	    }


        #endregion

        public override String ToString()
        {
            return DisplayName + " (" + DataSetOutputVariableId + ")";
        }

        #region IEquatable

        public bool Equals(GroupByOutputVariable other)
        {
            return DataSetOutputVariableId == other.DataSetOutputVariableId;
        }

        public override bool Equals(object obj)
        {
            var other = obj as GroupByOutputVariable;
            return other != null && Equals(other);
        } 
        
        public override int GetHashCode()
        {
            return DataSetOutputVariableId; 
        }

        #endregion

        #region Metadata

        public GroupByOutputVariable.ClassMetadata Metadata
		{
			get { return GroupByOutputVariable.ClassMetadata.Instance; }
		}

		public override Type GetEntityType()
		{
			return GroupByOutputVariable._type;
		}

		#endregion
	}

}
