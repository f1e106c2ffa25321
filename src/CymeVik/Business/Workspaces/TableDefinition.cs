/*
 * Maps a dbo.TableDefinition row for LINQ to SQL and exposes it as an IWorkspaceCodedEntity, with
 * EntityId and Name forwarding to TableDefinitionId and TableDefinitionName. The mapped string
 * setters normalize input with StringUtils.TrimAndNullOutEmptyString. All mapped setters raise
 * OnPropertyChanging and OnPropertyChanged only on a real change. OriginalCode records Code as it
 * was at load time or at the last Reset, so the two differ only if Code has changed since then.
 * The static constructor swaps the shared Code descriptor for EntityConstants.Code, and IsInsert,
 * MarkAsNew and Clone work as in ReportDefinitionCode.
 */
using System;
using System.Data.Linq.Mapping;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Workspaces;

namespace CymeVik.Business.Workspaces {
	[Table (Name = "dbo.TableDefinition")]
	public class TableDefinition : PersistenceBase, IWorkspaceCodedEntity {
		
		/// <summary>
		/// Assigned in the static constructor, alongside the metadata change, instead of by an
		/// inline initializer.
		/// </summary>
		private static readonly Type _type;
		private int _tableDefinitionId;
		private int _workspaceId;
		private int _dataViewDefinitionId;
		private int _tableLayoutTypeId;
		private string _code;
		private string _tableDefinitionName;
		private string _description;
		private string _nullValueIndicator;
		/// <summary>
		/// Each constructed instance gets a fresh GUID. When LINQ to SQL loads a row, it writes the
		/// stored value into this field through the Storage mapping and replaces that GUID.
		/// </summary>
		private Guid _globalId = Guid.NewGuid ();

		public ClassMetadata Metadata {
			get { return ClassMetadata.Instance; }
		}

		public int EntityId {
			get {	return TableDefinitionId;	}
		}

		public string Name {
			get {	return TableDefinitionName;	}
		}

		/// <summary>
		/// Stays null until OnLoaded or OnReset runs, since only they assign it.
		/// </summary>
		public string OriginalCode {
			get;
			private set;
		}

		/// <summary>
		/// This is a plain cast with no range check, so a stored id with no matching
		/// TableLayoutType member gives an undefined enum value instead of an error.
		/// </summary>
		public TableLayoutType TableLayoutType {
			get {	return (TableLayoutType) TableLayoutTypeId;	}
			set {	TableLayoutTypeId = (int) value;	}
		}

		/// <summary>
		/// Has no Column attribute, so the value is never persisted and a loaded entity starts with
		/// false.
		/// </summary>
		public bool HasData { get; set; }

		public override Type GetEntityType() {	return _type;	}

		public class ClassMetadata {

			public static ClassMetadata Instance {
				get {	return _instance;	}
			}

			public PropertyMetadata TableDefinitionId = new PropertyMetadata ("TableDefinitionId", true, null, typeof (int), false);
			public PropertyMetadata WorkspaceId = new PropertyMetadata ("WorkspaceId", true, null, typeof (int), false);
			public PropertyMetadata DataViewDefinitionId = new PropertyMetadata ("DataViewDefinitionId", true, null, typeof (int), false);
			public PropertyMetadata TableLayoutTypeId = new PropertyMetadata ("TableLayoutTypeId", true, null, typeof (int), false);
			public PropertyMetadata Code = new PropertyMetadata ("Code", true, 80, typeof (string), false);
			public PropertyMetadata TableDefinitionName = new PropertyMetadata ("TableDefinitionName", true, 80, typeof (string), false);
			public PropertyMetadata Description = new PropertyMetadata ("Description", false, 500, typeof (string), false);
			public PropertyMetadata NullValueIndicator = new PropertyMetadata ("NullValueIndicator", false, 20, typeof (string), false);
			public PropertyMetadata GlobalId = new PropertyMetadata ("GlobalId", true, null, typeof (Guid), false);
			public PropertyMetadata RowVersion = new PropertyMetadata ("RowVersion", true, null, typeof (System.Data.Linq.Binary), false);

			ClassMetadata () {	}

			private static readonly ClassMetadata _instance = new ClassMetadata ();

		}

		/// <summary>
		/// Runs once before the type is first used and replaces the Code field of the shared
		/// ClassMetadata instance. From then on, every read of Metadata.Code returns
		/// EntityConstants.Code instead of the inline descriptor with length 80.
		/// </summary>
		static TableDefinition () {
			_type = typeof (TableDefinition);

			ClassMetadata.Instance.Code = EntityConstants.Code;
		}

		private System.Data.Linq.Binary _rowVersion = DefaultRowVersion;

		/// <summary>
		/// Writes the backing field directly, so setting the workspace here raises no change
		/// notifications.
		/// </summary>
		public TableDefinition (int workspaceId) {
			_workspaceId = workspaceId;
		}

		[System.Diagnostics.DebuggerStepThrough]
		public TableDefinition () {
		}

		public bool IsInsert () {
			return (_rowVersion == null || _rowVersion == DefaultRowVersion);
		}

		public void MarkAsNew () {
			_rowVersion = DefaultRowVersion;
		}
		
		/// <summary>
		/// Clears the modified flag, then rebases OriginalCode on the current Code. After that, a
		/// code edit made before Reset no longer shows up as a difference.
		/// </summary>
		public void Reset () {
		  IsModified = false;
		  OnReset ();
		}

		/// <summary>
		/// Makes a shallow copy, so the clone keeps the same GlobalId, key, row version,
		/// OriginalCode and HasData.
		/// </summary>
		public TableDefinition Clone () {
			return (TableDefinition) MemberwiseClone ();
		}

		[Column (Name = "TableDefinitionId", Storage = "_tableDefinitionId", DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
		public int TableDefinitionId {
			get {	return _tableDefinitionId;	}
			set {
				if (_tableDefinitionId != value) {
					OnPropertyChanging ("TableDefinitionId");
					_tableDefinitionId = value;
					OnPropertyChanged ("TableDefinitionId");
				}
			}
		}

		[Column (Name = "WorkspaceId", Storage = "_workspaceId", DbType = "int NOT NULL", CanBeNull = false)]
		public int WorkspaceId {
			get {	return _workspaceId;	}
			set {
				if (_workspaceId != value) {
					OnPropertyChanging ("WorkspaceId");
					_workspaceId = value;
					OnPropertyChanged ("WorkspaceId");
				}
			}
		}

		[Column (Name = "DataViewDefinitionId", Storage = "_dataViewDefinitionId", DbType = "int NOT NULL", CanBeNull = false)]
		public int DataViewDefinitionId {
			get {	return _dataViewDefinitionId;	}
			set {
				if (_dataViewDefinitionId != value) {
					OnPropertyChanging ("DataViewDefinitionId");
					_dataViewDefinitionId = value;
					OnPropertyChanged ("DataViewDefinitionId");
				}
			}
		}

		[Column (Name = "TableLayoutTypeId", Storage = "_tableLayoutTypeId", DbType = "int NOT NULL", CanBeNull = false)]
		public int TableLayoutTypeId {
			get {	return _tableLayoutTypeId;	}
			set {
				if (_tableLayoutTypeId != value) {
					OnPropertyChanging ("TableLayoutTypeId");
					_tableLayoutTypeId = value;
					OnPropertyChanged ("TableLayoutTypeId");
				}
			}
		}

		[Column (Name = "Code", Storage = "_code", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
		public string Code {
			get {	return _code;	}
			set {
				value = StringUtils.TrimAndNullOutEmptyString (value);
				if (_code != value) {
					OnPropertyChanging ("Code");
					_code = value;
					OnPropertyChanged ("Code");
				}
			}
		}

		[Column (Name = "TableDefinitionName", Storage = "_tableDefinitionName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
		public string TableDefinitionName {
			get {	return _tableDefinitionName;	}
			set {
					value = StringUtils.TrimAndNullOutEmptyString (value);
				  if (_tableDefinitionName != value) {
					OnPropertyChanging ("TableDefinitionName");
					_tableDefinitionName = value;
					OnPropertyChanged ("TableDefinitionName");
				}
			}
		}

		[Column (Name = "Description", Storage = "_description", DbType = "varchar(500)")]
		public string Description {
			get {	return _description;	}
			set {
				value = StringUtils.TrimAndNullOutEmptyString (value);
				if (_description != value) {
					OnPropertyChanging ("Description");
					_description = value;
					OnPropertyChanged ("Description");
				}
			}
		}

		[Column (Name = "NullValueIndicator", Storage = "_nullValueIndicator", DbType = "varchar(20)")]
		public string NullValueIndicator {
			get {	return _nullValueIndicator;	}
			set {
				value = StringUtils.TrimAndNullOutEmptyString (value);
				if (_nullValueIndicator != value) {
					OnPropertyChanging ("NullValueIndicator");
					_nullValueIndicator = value;
					OnPropertyChanged ("NullValueIndicator");
				}
			}
		}

		/// <summary>
		/// Not database-generated, so the GUID created or assigned on the client is the value that
		/// gets inserted.
		/// </summary>
		[Column (Name = "GlobalId", Storage = "_globalId", DbType = "uniqueidentifier NOT NULL", CanBeNull = false)]
		public Guid GlobalId {
			get {	return _globalId;	}
			set {
				if (_globalId != value) {
					OnPropertyChanging ("GlobalId");
					_globalId = value;
					OnPropertyChanged ("GlobalId");
				}
			}
		}

		[Column (Name = "RowVersion", Storage = "_rowVersion", DbType = "timestamp NOT NULL", IsDbGenerated = true, IsVersion = true, CanBeNull = false)]
		public System.Data.Linq.Binary RowVersion {
			get {	return _rowVersion;	}
			set {
				if (_rowVersion != value) {
					OnPropertyChanging ("RowVersion");
					_rowVersion = value;
					OnPropertyChanged ("RowVersion");
				}
			}
		}
		
		/// <summary>
		/// LINQ to SQL looks up a parameterless method named OnLoaded on a mapped type and calls it
		/// after building an entity from a row. That call is how loaded entities get their first
		/// OriginalCode.
		/// </summary>
		private void OnLoaded () {
			OriginalCode = Code;
		}
		
		/// <summary>
		/// Called only from Reset.
		/// </summary>
		private void OnReset () {
			OriginalCode = Code;
		}
		
	}
}
