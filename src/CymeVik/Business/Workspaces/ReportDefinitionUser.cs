/*
 * Maps a dbo.ReportDefinitionUser row for LINQ to SQL. It holds only a report definition id and a
 * user id, which together form the primary key, plus a database timestamp. Setters notify through
 * OnPropertyChanging and OnPropertyChanged only on a real change. IsInsert tests whether the
 * timestamp is still null or DefaultRowVersion, and MarkAsNew restores that default.
 */
using System;
using System.Data.Linq.Mapping;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Workspaces {
	[Table (Name = "dbo.ReportDefinitionUser")]
	public class ReportDefinitionUser : PersistenceBase {
		
		private int _reportDefinitionId;
		private int _userId;

		public ClassMetadata Metadata {
			get { return ClassMetadata.Instance; }
		}

		public override Type GetEntityType() {	return _type;	}

		public class ClassMetadata {

			public static ClassMetadata Instance {
				get {	return _instance;	}
			}

			public PropertyMetadata ReportDefinitionId = new PropertyMetadata ("ReportDefinitionId", true, null, typeof (int), false);
			public PropertyMetadata UserId = new PropertyMetadata ("UserId", true, null, typeof (int), false);
			public PropertyMetadata RowVersion = new PropertyMetadata ("RowVersion", true, null, typeof (System.Data.Linq.Binary), false);

			ClassMetadata () {	}

			private static readonly ClassMetadata _instance = new ClassMetadata ();

		}

		private static readonly Type _type = typeof (ReportDefinitionUser);

		/// <summary>
		/// No constructor takes a version, so every new instance starts at DefaultRowVersion and
		/// IsInsert returns true until a timestamp is stored.
		/// </summary>
		private System.Data.Linq.Binary _rowVersion = DefaultRowVersion;

		[System.Diagnostics.DebuggerStepThrough]
		public ReportDefinitionUser () {
		}

		public bool IsInsert () {
			return (_rowVersion == null || _rowVersion == DefaultRowVersion);
		}

		public void MarkAsNew () {
			_rowVersion = DefaultRowVersion;
		}
		
		public void Reset () {
		  IsModified = false;
		}

		/// <summary>
		/// Makes a shallow copy, so the clone keeps the same key pair and row version.
		/// </summary>
		public ReportDefinitionUser Clone () {
			return (ReportDefinitionUser) MemberwiseClone ();
		}

		/// <summary>
		/// Neither key column is generated by the database, so the ids assigned here are the ones
		/// written. Each (ReportDefinitionId, UserId) pair can appear at most once in the table.
		/// </summary>
		[Column (Name = "ReportDefinitionId", Storage = "_reportDefinitionId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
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

		[Column (Name = "UserId", Storage = "_userId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
		public int UserId {
			get {	return _userId;	}
			set {
				if (_userId != value) {
					OnPropertyChanging ("UserId");
					_userId = value;
					OnPropertyChanged ("UserId");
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

	}
}
