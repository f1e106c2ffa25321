/*
 * Maps one row of dbo.DataViewItemDefinitionFilterOutputVariable through LINQ to SQL attributes.
 * The row is keyed jointly by DataViewItemDefinitionId and DataSetOutputVariableId and also
 * carries a data set id and an export name. Each property setter raises the base class
 * OnPropertyChanging and OnPropertyChanged only when the value really changes, which is how edits
 * reach change tracking. The database-generated RowVersion timestamp also serves as the
 * new-or-existing marker that IsInsert reads and MarkAsNew clears.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using CymeVik.Business.Core;

using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Workspaces {
	[Table(Name="dbo.DataViewItemDefinitionFilterOutputVariable")]
	public class DataViewItemDefinitionFilterOutputVariable : PersistenceBase {
		/// <summary>
		/// Built once as a static singleton. Each PropertyMetadata takes the column name, a flag
		/// that is true for every column here (all are mapped NOT NULL), a maximum length where one
		/// applies (80, matching varchar(80) for DataExportName) and the CLR type.
		/// </summary>
		public class ClassMetadata {
			private static readonly ClassMetadata _instance = new ClassMetadata();
			public PropertyMetadata DataViewItemDefinitionId = new PropertyMetadata("DataViewItemDefinitionId", true, null, typeof(int));
			
			public PropertyMetadata DataSetOutputVariableId = new PropertyMetadata("DataSetOutputVariableId", true, null, typeof(int));
			
			public PropertyMetadata DataSetId = new PropertyMetadata("DataSetId", true, null, typeof(int));
			
			public PropertyMetadata DataExportName = new PropertyMetadata("DataExportName", true, 80, typeof(string));
			
			public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(byte[]));
			
			private ClassMetadata() { }
			
			public static ClassMetadata Instance {
				get {
					return _instance;
				}
			}
		}
		
		public ClassMetadata Metadata {
			get { return ClassMetadata.Instance; }
		}

        private static readonly Type _type = typeof (DataViewItemDefinitionFilterOutputVariable);

        public override Type GetEntityType()
        {
            return _type;
        }

		private int _dataViewItemDefinitionId;
		
		private int _dataSetOutputVariableId;
		
		private int _dataSetId;
		
		private string _dataExportName;

		/// <summary>
		/// Filled in by the database and, as the IsVersion column, used for optimistic concurrency
		/// checks on update. IsInsert treats null here as an entity not yet saved.
		/// </summary>
		[Column(Name="RowVersion", Storage="_rowVersion", DbType="timestamp NOT NULL", IsDbGenerated=true, IsVersion=true, CanBeNull=false)]
		private Binary _rowVersion;

		#region Constructors
		
		[System.Diagnostics.DebuggerStepThrough]
		public DataViewItemDefinitionFilterOutputVariable() {
		}
		
		#endregion
		
		#region Methods
		
		public bool IsInsert() {
			return (_rowVersion == null);
		}
		
		/// <summary>
		/// Clearing the version makes IsInsert return true again, so the entity is treated as a new
		/// row.
		/// </summary>
		public void MarkAsNew() {
			this._rowVersion = null;
		}

		public void Reset() {
			this.IsModified = false;
		}

		public DataViewItemDefinitionFilterOutputVariable Clone() {
			// MemberwiseClone copies fields shallowly, so the clone shares the same Binary row
			// version and string instances as the original.
			DataViewItemDefinitionFilterOutputVariable _entity = (DataViewItemDefinitionFilterOutputVariable)this.MemberwiseClone();
			return _entity;
		}
		
		#endregion
		
		#region Properties
		
		/// <remarks>Type: Int32</remarks>
		[Column(Name="DataViewItemDefinitionId", Storage="_dataViewItemDefinitionId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public int DataViewItemDefinitionId {
			get {
				return this._dataViewItemDefinitionId;
			}
			set {
				if (this._dataViewItemDefinitionId != value) {
					this.OnPropertyChanging("DataViewItemDefinitionId");
					this._dataViewItemDefinitionId = value;
					this.OnPropertyChanged("DataViewItemDefinitionId");
				}
			}
		}
		
		/// <remarks>Type: Int32</remarks>
		[Column(Name="DataSetOutputVariableId", Storage="_dataSetOutputVariableId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public int DataSetOutputVariableId {
			get {
				return this._dataSetOutputVariableId;
			}
			set {
				if (this._dataSetOutputVariableId != value) {
					this.OnPropertyChanging("DataSetOutputVariableId");
					this._dataSetOutputVariableId = value;
					this.OnPropertyChanged("DataSetOutputVariableId");
				}
			}
		}
		
		/// <remarks>Type: Int32</remarks>
		[Column(Name="DataSetId", Storage="_dataSetId", DbType="int NOT NULL", CanBeNull=false)]
		public int DataSetId {
			get {
				return this._dataSetId;
			}
			set {
				if (this._dataSetId != value) {
					this.OnPropertyChanging("DataSetId");
					this._dataSetId = value;
					this.OnPropertyChanged("DataSetId");
				}
			}
		}
		
		/// <remarks>Type: String</remarks>
		[Column(Name="DataExportName", Storage="_dataExportName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string DataExportName {
			get {
				return this._dataExportName;
			}
			set {
				// The value is normalised before the comparison, so an input that normalises to
				// the stored value raises no change notifications.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (this._dataExportName != value) {
					this.OnPropertyChanging("DataExportName");
					this._dataExportName = value;
					this.OnPropertyChanged("DataExportName");
				}
			}
		}

		private void UpdateChildrensPrimaryKey() {
			
		}
		#endregion
		#region Constructors
		public DataViewItemDefinitionFilterOutputVariable(int dataSetOutputVariableId) {
			// Writes the field directly, so no change notifications fire for this initial key
			// value.
			_dataSetOutputVariableId = dataSetOutputVariableId;
		}
		#endregion
	}
}
