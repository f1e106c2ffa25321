/*
 * Maps one table definition row to LINQ to SQL, raising change notification on each column
 * property. It owns no child rows, so MarkAsNew only clears the row version, Clone is a plain
 * memberwise copy and the key-update hook does nothing. Reset clears the modified flag and records
 * the current Code as OriginalCode, which is also captured on load. A singleton ClassMetadata
 * describes each column's name, NOT NULL flag, length and type, and the static constructor swaps
 * in a shared Code definition.
 */
using System;
using System.Diagnostics;
using Exceptions = CymeVik.Business.Core.Exceptions;
using CymeVik.Business.Core;
using CymeVik.Business.Sql;
using CymeVik.Business.Permissions;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using CymeVik.Common.Core.Workspaces;

namespace CymeVik.Business.Workspaces
{
	/// <summary>
	/// Holds the column definitions (that is, names and data types) for all the
	/// columns in a data table that are not in the LINE_ nonvarying columns.
	/// Each of the tables in the source directory has its own definition,
	/// with each table containing, at minimum,
	/// the common LINE_CODE, LINE_LOCATION, LINE_STATUS columns, 
	/// and and DX_DATE_M and DX_DATE_D_C columns.
	/// Other data tables have additional columns.  Some of the other columns are
	/// considered common between workspace definitions (such as ASSAY_VALUE, COMMENTS),
	/// while others are considered unique to the workspace 
	/// (such as HUMAN_INFECTED, COMMENTS2).
	/// </summary>
	[Table(Name = "dbo.TableDefinition")]
	public class TableDefinition : PersistenceBase, IWorkspaceCodedEntity
	{
		private static readonly Type _type = typeof (TableDefinition);

		#region Columns

		private int _tableDefinitionId;
		private int _workspaceId;
		private int _dataViewDefinitionId;
		private int _tableLayoutTypeId;
		private string _code;
		private string _tableDefinitionName;
		private string _description;
		private string _nullValueIndicator;
		/// <summary>
		/// The database generates this timestamp. A null value is what IsInsert reports as a row
		/// not yet stored.
		/// </summary>
		[Column(Name="RowVersion", Storage="_rowVersion", IsVersion=true, DbType="timestamp NOT NULL", CanBeNull=false, IsDbGenerated=true)]
		private Binary _rowVersion;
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
		public TableDefinition()
		{
		}

		#endregion
		#region State Methods

		public bool IsInsert()
		{
			// True for a freshly constructed instance or one passed through MarkAsNew, since
			// neither holds a row version.
			return (_rowVersion == null);
		}

		public void MarkAsNew()
		{
			// After this call IsInsert returns true and the entity counts as not yet stored.
			_rowVersion = (Binary) null;
		}

		public void Reset()
		{
            // Clears the modified flag first, then OnReset makes the current Code the new
            // OriginalCode.
            IsModified = false;
            OnReset();
		}

		public TableDefinition Clone()
		{
			// The class has only value-type, string and row-version fields, so the shallow copy
			// shares no collection with the original.
			TableDefinition instance = (TableDefinition) MemberwiseClone();

			return instance;
		}

		#endregion
		#region Persistent Properties
		[Column(Storage="_tableDefinitionId", DbType="int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public int TableDefinitionId
		{
			get
			{
			    return this._tableDefinitionId;
			}
			set
			{
				// Only a real change raises events and calls the key-update hook, which is empty
				// for this type.
				if ((this._tableDefinitionId != value))
				{
                    this.OnPropertyChanging("TableDefinitionId");
                    this._tableDefinitionId = value;
                    this.UpdateChildrensPrimaryKey();
                    this.OnPropertyChanged("TableDefinitionId");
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

	    [Column(Storage="_tableLayoutTypeId", DbType="int NOT NULL", CanBeNull=false)]
		public int TableLayoutTypeId
		{
			get
			{
			    return this._tableLayoutTypeId;
			}
			set
			{
				if ((this._tableLayoutTypeId != value))
				{
                    this.OnPropertyChanging("TableLayoutTypeId");
                    this._tableLayoutTypeId = value;
                    this.OnPropertyChanged("TableLayoutTypeId");
                }
			}
		}
        [Column(Storage = "_code", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
		public string Code
		{
			get
			{
			    return this._code;
			}
			set
			{
                // StringUtils.TrimAndNullOutEmptyString normalizes the value first, so an input
                // that normalizes to the stored value raises no change events.
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._code != value))
				{
                    this.OnPropertyChanging("Code");
                    this._code = value;
                    this.OnPropertyChanged("Code");
                }
			}
		}
	    
        [Column(Storage = "_tableDefinitionName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
		public string TableDefinitionName
		{
			get
			{
			    return this._tableDefinitionName;
			}
			set
			{
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._tableDefinitionName != value))
				{
                    this.OnPropertyChanging("TableDefinitionName");
                    this._tableDefinitionName = value;
                    this.OnPropertyChanged("TableDefinitionName");
                }
			}
		}
	    
        [Column(Storage = "_description", DbType = "varchar(500)")]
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
	    
        [Column(Storage = "_nullValueIndicator", DbType = "varchar(20)")]
		public string NullValueIndicator
		{
			get
			{
			    return this._nullValueIndicator;
			}
			set
			{
                // Normalized like the other string columns before the change check. The column
                // allows null and up to 20 characters.
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._nullValueIndicator != value))
				{
                    this.OnPropertyChanging("NullValueIndicator");
                    this._nullValueIndicator = value;
                    this.OnPropertyChanged("NullValueIndicator");
                }
			}
		}
		#endregion
		#region Non-persistent properties

		/// <summary>
		/// Empty because this entity has no child rows. The TableDefinitionId setter still calls it
		/// on every key change.
		/// </summary>
		private void UpdateChildrensPrimaryKey()
		{
        }

        public int EntityId
        {
            get { return TableDefinitionId; }
        }

        public string Name
        {
            get { return TableDefinitionName; }
        }

        /// <summary>
        /// Set to Code on load and on Reset, so comparing it with Code shows whether the code was
        /// edited since then.
        /// </summary>
        public string OriginalCode { get; private set; }

        public TableLayoutType TableLayoutType
        {
            // A plain cast with no range check: any integer stored in TableLayoutTypeId comes
            // back, even one not defined in TableLayoutType. Setting the enum stores its integer
            // through the notifying setter.
            get { return (TableLayoutType)TableLayoutTypeId; }
            set { TableLayoutTypeId = (int) value; }
        }

        /// <summary>
        /// Not mapped to a column.
        /// </summary>
        public bool HasData { get; set; }

        #endregion
		#region Constructors

		public TableDefinition(int workspaceId) : this()
		{
			// Sets the field directly, so no change notifications are raised during construction.
			_workspaceId = workspaceId;
		}

	    #endregion

        private void OnLoaded()
        {
            // Captures the code as loaded so later edits can be detected against it.
            OriginalCode = Code;
        }

        private void OnReset()
        {
            OriginalCode = Code;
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
            public PropertyMetadata TableDefinitionId = new PropertyMetadata("TableDefinitionId", true, null, typeof(int));
            
            public PropertyMetadata WorkspaceId = new PropertyMetadata("WorkspaceId", true, null, typeof(int));
            
            public PropertyMetadata DataViewDefinitionId = new PropertyMetadata("DataViewDefinitionId", true, null, typeof(int));
            
            public PropertyMetadata TableLayoutTypeId = new PropertyMetadata("TableLayoutTypeId", true, null, typeof(int));
            
            public PropertyMetadata Code = new PropertyMetadata("Code", true, 80, typeof(string));
            
            public PropertyMetadata TableDefinitionName = new PropertyMetadata("TableDefinitionName", true, 80, typeof(string));
            
            public PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(string));
            
            public PropertyMetadata NullValueIndicator = new PropertyMetadata("NullValueIndicator", false, 20, typeof(string));
            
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
        static TableDefinition()
        {
            // Replaces the per-class Code metadata with the shared EntityConstants.Code entry
            // before any TableDefinition is created.
            ClassMetadata.Instance.Code = EntityConstants.Code;
        }
    }
}
