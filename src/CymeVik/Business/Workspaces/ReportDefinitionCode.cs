/*
 * Maps one row of dbo.ReportDefinitionCode for LINQ to SQL: a code string tied to a workspace and
 * a report definition, plus four optional ids for chart, data view, file and table definitions.
 * Each mapped property writes the private field named by its Column attribute's Storage. It calls
 * OnPropertyChanging and OnPropertyChanged only when the value really differs. The row version
 * field drives IsInsert: it starts at DefaultRowVersion, takes the database timestamp when LINQ to
 * SQL loads or saves the row, and MarkAsNew puts the default back. ClassMetadata supplies one
 * shared set of per-column descriptors.
 */
using System;
using System.Data.Linq.Mapping;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Workspaces {
	[Table (Name = "dbo.ReportDefinitionCode")]
	public class ReportDefinitionCode : PersistenceBase {
		
		/// <summary>
		/// LINQ to SQL writes these fields through the Storage names in the Column attributes, so
		/// renaming a field means updating its attribute string too.
		/// </summary>
		private int _reportDefinitionCodeId;
		private int _workspaceId;
		private int _reportDefinitionId;
		/// <summary>
		/// The nullable ids map to int columns that allow NULL, while the three ids above map to
		/// NOT NULL columns.
		/// </summary>
		private int? _chartDefinitionId;
		private int? _dataViewDefinitionId;
		private int? _fileDefinitionId;
		private int? _tableDefinitionId;
		private string _code;

		public ClassMetadata Metadata {
			get { return ClassMetadata.Instance; }
		}

		public override Type GetEntityType() {	return _type;	}

		/// <summary>
		/// Holds a descriptor for each mapped column. The second argument is true exactly where the
		/// column is NOT NULL, and the third matches the varchar length, as Code's 80 matches
		/// varchar(80).
		/// </summary>
		public class ClassMetadata {

			public static ClassMetadata Instance {
				get {	return _instance;	}
			}

			public PropertyMetadata ReportDefinitionCodeId = new PropertyMetadata ("ReportDefinitionCodeId", true, null, typeof (int), false);
			public PropertyMetadata WorkspaceId = new PropertyMetadata ("WorkspaceId", true, null, typeof (int), false);
			public PropertyMetadata ReportDefinitionId = new PropertyMetadata ("ReportDefinitionId", true, null, typeof (int), false);
			public PropertyMetadata ChartDefinitionId = new PropertyMetadata ("ChartDefinitionId", false, null, typeof (int), false);
			public PropertyMetadata DataViewDefinitionId = new PropertyMetadata ("DataViewDefinitionId", false, null, typeof (int), false);
			public PropertyMetadata FileDefinitionId = new PropertyMetadata ("FileDefinitionId", false, null, typeof (int), false);
			public PropertyMetadata TableDefinitionId = new PropertyMetadata ("TableDefinitionId", false, null, typeof (int), false);
			public PropertyMetadata Code = new PropertyMetadata ("Code", true, 80, typeof (string), false);
			public PropertyMetadata RowVersion = new PropertyMetadata ("RowVersion", true, null, typeof (System.Data.Linq.Binary), false);

			/// <summary>
			/// The private constructor and the static instance give one ClassMetadata shared by
			/// every ReportDefinitionCode. Its fields are public and writable, so a change to one
			/// is seen through every entity's Metadata.
			/// </summary>
			ClassMetadata () {	}

			private static readonly ClassMetadata _instance = new ClassMetadata ();

		}

		private static readonly Type _type = typeof (ReportDefinitionCode);

		/// <summary>
		/// Starts at DefaultRowVersion, so a newly constructed entity reports IsInsert as true
		/// until a real timestamp is stored.
		/// </summary>
		private System.Data.Linq.Binary _rowVersion = DefaultRowVersion;

		/// <summary>
		/// Lets the caller seed the version, for example from a stored row, so IsInsert returns
		/// false when a non-default value is passed.
		/// </summary>
		public ReportDefinitionCode (System.Data.Linq.Binary rowVersion) {
			_rowVersion = rowVersion;
		}

		[System.Diagnostics.DebuggerStepThrough]
		public ReportDefinitionCode () {
		}

		/// <summary>
		/// True when no database timestamp has been set, meaning the field is either null or still
		/// the default.
		/// </summary>
		public bool IsInsert () {
			return (_rowVersion == null || _rowVersion == DefaultRowVersion);
		}

		public void MarkAsNew () {
			_rowVersion = DefaultRowVersion;
		}
		
		/// <summary>
		/// Clears only the modified flag held by the base class and leaves every field value as it
		/// is.
		/// </summary>
		public void Reset () {
		  IsModified = false;
		}

		/// <summary>
		/// Makes a shallow copy of all fields, inherited ones included. The string and Binary
		/// references are shared with the original, not duplicated.
		/// </summary>
		public ReportDefinitionCode Clone () {
			return (ReportDefinitionCode) MemberwiseClone ();
		}

		[Column (Name = "ReportDefinitionCodeId", Storage = "_reportDefinitionCodeId", DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
		public int ReportDefinitionCodeId {
			get {	return _reportDefinitionCodeId;	}
			set {
				// Comparing first means that assigning the current value raises no notifications.
				// OnPropertyChanging runs before the field is written and OnPropertyChanged after
				// it.
				if (_reportDefinitionCodeId != value) {
					OnPropertyChanging ("ReportDefinitionCodeId");
					_reportDefinitionCodeId = value;
					OnPropertyChanged ("ReportDefinitionCodeId");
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

		[Column (Name = "ReportDefinitionId", Storage = "_reportDefinitionId", DbType = "int NOT NULL", CanBeNull = false)]
		public int ReportDefinitionId {
			get {	return _reportDefinitionId;	}
			set {
				if (_reportDefinitionId != value) {
					OnPropertyChanging ("ReportDefinitionId");
					_reportDefinitionId = value;
					OnPropertyChanged ("ReportDefinitionId");
				}
			}
		}

		[Column (Name = "ChartDefinitionId", Storage = "_chartDefinitionId", DbType = "int")]
		public int? ChartDefinitionId {
			get {	return _chartDefinitionId;	}
			set {
				// This is a lifted comparison on int?: null against null counts as equal and
				// raises nothing, while null against 5 counts as a change.
				if (_chartDefinitionId != value) {
					OnPropertyChanging ("ChartDefinitionId");
					_chartDefinitionId = value;
					OnPropertyChanged ("ChartDefinitionId");
				}
			}
		}

		[Column (Name = "DataViewDefinitionId", Storage = "_dataViewDefinitionId", DbType = "int")]
		public int? DataViewDefinitionId {
			get {	return _dataViewDefinitionId;	}
			set {
				if (_dataViewDefinitionId != value) {
					OnPropertyChanging ("DataViewDefinitionId");
					_dataViewDefinitionId = value;
					OnPropertyChanged ("DataViewDefinitionId");
				}
			}
		}

		[Column (Name = "FileDefinitionId", Storage = "_fileDefinitionId", DbType = "int")]
		public int? FileDefinitionId {
			get {	return _fileDefinitionId;	}
			set {
				if (_fileDefinitionId != value) {
					OnPropertyChanging ("FileDefinitionId");
					_fileDefinitionId = value;
					OnPropertyChanged ("FileDefinitionId");
				}
			}
		}

		[Column (Name = "TableDefinitionId", Storage = "_tableDefinitionId", DbType = "int")]
		public int? TableDefinitionId {
			get {	return _tableDefinitionId;	}
			set {
				if (_tableDefinitionId != value) {
					OnPropertyChanging ("TableDefinitionId");
					_tableDefinitionId = value;
					OnPropertyChanged ("TableDefinitionId");
				}
			}
		}

		[Column (Name = "Code", Storage = "_code", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
		public string Code {
			get {	return _code;	}
			set {
				// The input is passed through StringUtils.TrimAndNullOutEmptyString before the
				// comparison, so both the change check and the stored field use the normalized
				// string, not the raw input.
				value = StringUtils.TrimAndNullOutEmptyString (value);
				if (_code != value) {
					OnPropertyChanging ("Code");
					_code = value;
					OnPropertyChanged ("Code");
				}
			}
		}

		/// <summary>
		/// Mapped as the version column, so the database generates it and LINQ to SQL uses it for
		/// optimistic concurrency checks on update.
		/// </summary>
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

	}
}
