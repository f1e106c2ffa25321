/*
 * Maps one row of dbo.ReportDefinitionUsers through LINQ to SQL, linking a report definition id to
 * a user id. The two ids together form the primary key, and there are no other data columns.
 * Setters raise the base class change notifications only when a value differs. The
 * database-generated RowVersion records whether the row has been saved; IsInsert reads it and
 * MarkAsNew clears it. ClassMetadata is a singleton that lists both key columns and the version
 * column with their types.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using CymeVik.Business.Core;

using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Workspaces {
	[Table(Name="dbo.ReportDefinitionUsers")]
	public class ReportDefinitionUsers : PersistenceBase {
		public class ClassMetadata {
			private static readonly ClassMetadata _instance = new ClassMetadata();
			public PropertyMetadata ReportDefinitionId = new PropertyMetadata("ReportDefinitionId", true, null, typeof(int));
			
			public PropertyMetadata UserId = new PropertyMetadata("UserId", true, null, typeof(int));
			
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

        private static readonly Type _type = typeof (ReportDefinitionUsers);

        public override Type GetEntityType()
        {
            return _type;
        }

		private int _reportDefinitionId;
		
		private int _userId;

		/// <summary>
		/// Database-generated concurrency token. IsInsert treats a null value here as a new row,
		/// and MarkAsNew sets it back to null.
		/// </summary>
		[Column(Name="RowVersion", Storage="_rowVersion", DbType="timestamp NOT NULL", IsDbGenerated=true, IsVersion=true, CanBeNull=false)]
		private Binary _rowVersion;

		#region Constructors
		
		[System.Diagnostics.DebuggerStepThrough]
		public ReportDefinitionUsers() {
		}
		
		#endregion
		
		#region Methods
		
		public bool IsInsert() {
			return (_rowVersion == null);
		}
		
		public void MarkAsNew() {
			this._rowVersion = null;
		}
		
		public void Reset() {
			this.IsModified = false;
		}

		public ReportDefinitionUsers Clone() {
			// Shallow copy that shares the original's Binary row version, so IsInsert gives the
			// same answer for both objects.
			ReportDefinitionUsers clone = (ReportDefinitionUsers)this.MemberwiseClone();
			return clone;
		}
		
		#endregion
		
		#region Properties
		
		/// <remarks>Type: Int32</remarks>
		[Column(Name="ReportDefinitionId", Storage="_reportDefinitionId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public int ReportDefinitionId {
			get {
				return this._reportDefinitionId;
			}
			set {
				// Changing and Changed fire, in that order, only for a differing value. Assigning
				// the current value again raises nothing.
				if (this._reportDefinitionId != value) {
					this.OnPropertyChanging("ReportDefinitionId");
					this._reportDefinitionId = value;
					this.OnPropertyChanged("ReportDefinitionId");
				}
			}
		}
		
		/// <remarks>Type: Int32</remarks>
		[Column(Name="UserId", Storage="_userId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public int UserId {
			get {
				return this._userId;
			}
			set {
				if (this._userId != value) {
					this.OnPropertyChanging("UserId");
					this._userId = value;
					this.OnPropertyChanged("UserId");
				}
			}
		}
		private void UpdateChildrensPrimaryKey() {
			
		}
		#endregion
	}
}
