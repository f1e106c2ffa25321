/*
 * Maps one row of dbo.Workspace through LINQ to SQL attributes: a workspace id, an owning customer
 * id, active and public flags, a name and an optional description. Construction runs OnCreated,
 * which assigns an id through EntityIdManager and marks the workspace active before any notifying
 * setter is used. Setters raise the base class OnPropertyChanging and OnPropertyChanged only on a
 * real change, and the string setters normalise their input first. The database-generated
 * RowVersion marks whether the row exists, for IsInsert and MarkAsNew. EntityId and Name expose
 * the id and name under the interface members.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using CymeVik.Business.Core;

using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Workspaces {
	[Table(Name="dbo.Workspace")]
	public class Workspace : PersistenceBase, IDescriptiveEntity, IEntity {
		public class ClassMetadata {
			private static readonly ClassMetadata _instance = new ClassMetadata();
			public PropertyMetadata WorkspaceId = new PropertyMetadata("WorkspaceId", true, null, typeof(int));
			
			public PropertyMetadata CustomerId = new PropertyMetadata("CustomerId", true, null, typeof(int));
			
			public PropertyMetadata IsActive = new PropertyMetadata("IsActive", true, null, typeof(bool));
			
			public PropertyMetadata IsPublic = new PropertyMetadata("IsPublic", true, null, typeof(bool));
			
			public PropertyMetadata WorkspaceName = new PropertyMetadata("WorkspaceName", true, 250, typeof(string));
			
			/// <summary>
			/// Description is the only column flagged false, matching its nullable varchar(500)
			/// mapping. Every other column is mapped NOT NULL.
			/// </summary>
			public PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(string));
			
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

        private static readonly Type _type = typeof (Workspace);

        public override Type GetEntityType()
        {
            return _type;
        }

		private int _workspaceId;
		
		private int _customerId;
		
		private bool _isActive;
		
		private bool _isPublic;
		
		private string _workspaceName;

		private string _description;

		/// <summary>
		/// Set by the database and used for optimistic concurrency. IsInsert reads null as a
		/// workspace not yet saved.
		/// </summary>
		[Column(Name="RowVersion", Storage="_rowVersion", DbType="timestamp NOT NULL", IsDbGenerated=true, IsVersion=true, CanBeNull=false)]
		private Binary _rowVersion;

		#region Constructors
		
		[System.Diagnostics.DebuggerStepThrough]
		public Workspace() {
			// Runs before the body of any constructor chained to this one. That is why
			// Workspace(int) sets the customer only after the id and IsActive are already in
			// place.
			OnCreated();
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

		public Workspace Clone() {
			// Shallow copy: the clone keeps the same WorkspaceId and row version, so both
			// instances point at the same row key.
			Workspace _entity = (Workspace)this.MemberwiseClone();
			return _entity;
		}
		
		#endregion
		
		#region Properties
		
		/// <remarks>Type: Int32</remarks>
		[Column(Name="WorkspaceId", Storage="_workspaceId", DbType="int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public int WorkspaceId {
			get {
				return this._workspaceId;
			}
			set {
				if (this._workspaceId != value) {
					this.OnPropertyChanging("WorkspaceId");
					this._workspaceId = value;
					// Called after the new id is stored and before the changed notification. Its
					// body is empty, so no other entity's key is updated here.
					this.UpdateChildrensPrimaryKey();
					this.OnPropertyChanged("WorkspaceId");
				}
			}
		}
		
		/// <remarks>Type: Int32</remarks>
		[Column(Name="CustomerId", Storage="_customerId", DbType="int NOT NULL", CanBeNull=false)]
		public int CustomerId {
			get {
				return this._customerId;
			}
			set {
				if (this._customerId != value) {
					this.OnPropertyChanging("CustomerId");
					this._customerId = value;
					this.OnPropertyChanged("CustomerId");
				}
			}
		}
		
		/// <remarks>Type: Boolean</remarks>
		[Column(Name="IsActive", Storage="_isActive", DbType="tinyint NOT NULL", CanBeNull=false)]
		public bool IsActive {
			get {
				return this._isActive;
			}
			set {
				if (this._isActive != value) {
					this.OnPropertyChanging("IsActive");
					this._isActive = value;
					this.OnPropertyChanged("IsActive");
				}
			}
		}
		
		/// <remarks>Type: Boolean</remarks>
		[Column(Name="IsPublic", Storage="_isPublic", DbType="tinyint NOT NULL", CanBeNull=false)]
		public bool IsPublic {
			get {
				return this._isPublic;
			}
			set {
				if (this._isPublic != value) {
					this.OnPropertyChanging("IsPublic");
					this._isPublic = value;
					this.OnPropertyChanged("IsPublic");
				}
			}
		}
		
		/// <remarks>Type: String</remarks>
		[Column(Name="WorkspaceName", Storage="_workspaceName", DbType="varchar(250) NOT NULL", CanBeNull=false)]
		public string WorkspaceName {
			get {
				return this._workspaceName;
			}
			set {
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (this._workspaceName != value) {
					this.OnPropertyChanging("WorkspaceName");
					this._workspaceName = value;
					this.OnPropertyChanged("WorkspaceName");
				}
			}
		}
		
		/// <remarks>Type: String</remarks>
		[Column(Name="Description", Storage="_description", DbType="varchar(500)")]
		public string Description {
			get {
				return this._description;
			}
			set {
				// Same normalisation as WorkspaceName, applied before the change check so that
				// equal normalised input stays silent.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (this._description != value) {
					this.OnPropertyChanging("Description");
					this._description = value;
					this.OnPropertyChanged("Description");
				}
			}
		}

		private void UpdateChildrensPrimaryKey() {
			
		}
		#endregion
		#region Constructors
		public Workspace(int customerId) : this() {
			_customerId = customerId;
		}
		#endregion
		#region Partial Methods
		private void OnCreated()
		{
            // WorkspaceId is still its default of 0 when the constructor reaches this point. The
            // returned id is written to the field directly, which skips change notifications.
            _workspaceId = EntityIdManager.GetNextIdIfNecessary(WorkspaceId);

            // New workspaces start active. The field write bypasses the IsActive setter and its
            // notifications.
            _isActive = true;
		}
		
		#endregion

        public int EntityId
        {
            get { return WorkspaceId; }
        }

        public string Name
        {
            get { return WorkspaceName; }
        }
    }
}
