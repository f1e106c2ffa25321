/*
 * Maps one row of dbo.UserProjectSiteRole for LINQ to SQL. UserId, ProjectId, SiteId and RoleId
 * together form the primary key, and the row also carries a nullable ExpirationDate and a required
 * LastUpdateDate. Every setter raises OnPropertyChanging before the assignment and
 * OnPropertyChanged after it, and only when the value actually differs. The nested ClassMetadata
 * singleton exposes one PropertyMetadata per column and is reached through the Metadata property.
 */
using System;
using System.Diagnostics;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using CymeVik.Common.Core.Entities;
using CymeVik.Business.Core;

namespace CymeVik.Business.Security
{
	[Table(Name="dbo.UserProjectSiteRole")]
	public class UserProjectSiteRole: PersistenceBase
	{
		/// <summary>
		/// The backing fields are named in each Column attribute's Storage. LINQ to SQL therefore
		/// fills them directly when loading rows, bypassing the setters and their change
		/// notifications.
		/// </summary>
		private int _userId;

		private int _projectId;

		private int _siteId;

		private int _roleId;

		private Nullable<System.DateTime> _expirationDate;

		private System.DateTime _lastUpdateDate;

		/// <summary>
		/// Every entity returns the same shared ClassMetadata instance.
		/// </summary>
		public UserProjectSiteRole.ClassMetadata Metadata
		{
			get { return UserProjectSiteRole.ClassMetadata.Instance; }
		}

		/// <summary>
		/// The type is cached once for the class and returned by GetEntityType.
		/// </summary>
		private static readonly Type _type = typeof(UserProjectSiteRole);

		[DebuggerStepThrough()]
		public UserProjectSiteRole()
		{
		}

		/// <summary>
		/// Only the IsModified flag is cleared; the column values are left as they are.
		/// </summary>
		public void Reset()
		{
			this.IsModified = false;
		}

		/// <summary>
		/// Clones this entity
		/// </summary>
		public UserProjectSiteRole Clone()
		{
			// MemberwiseClone makes a shallow copy. The six column fields are value types and are
			// copied outright, while any reference-type fields inherited from PersistenceBase are
			// shared with the original.
			return (UserProjectSiteRole)this.MemberwiseClone();
		}

		///<summary>
		/// Gets/Sets the UserId property.
		///</summary>
		[Column(Name="UserId", Storage="_userId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public int UserId
		{
			get
			{
				return this._userId;
			}
			set
			{
				// Assigning the value already held raises no notifications, so it does not mark
				// the entity as changed.
				if ((this._userId != value))
				{
					// Changing is raised while the old value is still in place and Changed after
					// the new one is stored, so listeners can observe both states.
					this.OnPropertyChanging("UserId");
					this._userId = value;
					this.OnPropertyChanged("UserId");
				}
			}
		}

		///<summary>
		/// Gets/Sets the ProjectId property.
		///</summary>
		[Column(Name="ProjectId", Storage="_projectId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public int ProjectId
		{
			get
			{
				return this._projectId;
			}
			set
			{
				if ((this._projectId != value))
				{
					this.OnPropertyChanging("ProjectId");
					this._projectId = value;
					this.OnPropertyChanged("ProjectId");
				}
			}
		}

		///<summary>
		/// Gets/Sets the SiteId property.
		///</summary>
		[Column(Name="SiteId", Storage="_siteId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public int SiteId
		{
			get
			{
				return this._siteId;
			}
			set
			{
				if ((this._siteId != value))
				{
					this.OnPropertyChanging("SiteId");
					this._siteId = value;
					this.OnPropertyChanged("SiteId");
				}
			}
		}

		///<summary>
		/// Gets/Sets the RoleId property.
		///</summary>
		[Column(Name="RoleId", Storage="_roleId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public int RoleId
		{
			get
			{
				return this._roleId;
			}
			set
			{
				if ((this._roleId != value))
				{
					this.OnPropertyChanging("RoleId");
					this._roleId = value;
					this.OnPropertyChanged("RoleId");
				}
			}
		}

		///<summary>
		/// Gets/Sets the ExpirationDate property.
		///</summary>
		[Column(Name="ExpirationDate", Storage="_expirationDate", DbType="datetime")]
		public Nullable<System.DateTime> ExpirationDate
		{
			get
			{
				return this._expirationDate;
			}
			set
			{
				// With Nullable comparison, null against a date counts as a change, while null
				// against null does not.
				if ((this._expirationDate != value))
				{
					this.OnPropertyChanging("ExpirationDate");
					this._expirationDate = value;
					this.OnPropertyChanged("ExpirationDate");
				}
			}
		}

		///<summary>
		/// Gets/Sets the LastUpdateDate property.
		///</summary>
		[Column(Name="LastUpdateDate", Storage="_lastUpdateDate", DbType="datetime NOT NULL", CanBeNull=false)]
		public System.DateTime LastUpdateDate
		{
			get
			{
				return this._lastUpdateDate;
			}
			set
			{
				if ((this._lastUpdateDate != value))
				{
					this.OnPropertyChanging("LastUpdateDate");
					this._lastUpdateDate = value;
					this.OnPropertyChanged("LastUpdateDate");
				}
			}
		}

		public override System.Type GetEntityType()
		{
			return _type;
		}

		/// <summary>
		/// Metadata for the enclosing entity class.
		/// </summary>
		public class ClassMetadata
		{
			/// <summary>
			/// Instance always hands back the single object created in the static field. The
			/// private constructor stops any other instance from being made.
			/// </summary>
			public static UserProjectSiteRole.ClassMetadata Instance
			{
				get { return ClassMetadata._instance; }
			}

			private static readonly UserProjectSiteRole.ClassMetadata _instance = new UserProjectSiteRole.ClassMetadata();

			/// <summary>
			/// Primitive PropertyMetadata for the UserId property.
			/// </summary>
			#pragma warning disable 0618
			public PropertyMetadata UserId = new PropertyMetadata("UserId", true, (int?) null, typeof(int), false);
			#pragma warning restore 0618

			/// <summary>
			/// Primitive PropertyMetadata for the ProjectId property.
			/// </summary>
			#pragma warning disable 0618
			public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, (int?) null, typeof(int), false);
			#pragma warning restore 0618

			/// <summary>
			/// Primitive PropertyMetadata for the SiteId property.
			/// </summary>
			#pragma warning disable 0618
			public PropertyMetadata SiteId = new PropertyMetadata("SiteId", true, (int?) null, typeof(int), false);
			#pragma warning restore 0618

			/// <summary>
			/// Primitive PropertyMetadata for the RoleId property.
			/// </summary>
			#pragma warning disable 0618
			public PropertyMetadata RoleId = new PropertyMetadata("RoleId", true, (int?) null, typeof(int), false);
			#pragma warning restore 0618

			/// <summary>
			/// Primitive PropertyMetadata for the ExpirationDate property.
			/// </summary>
			#pragma warning disable 0618
			public PropertyMetadata ExpirationDate = new PropertyMetadata("ExpirationDate", false, (int?) null, typeof(System.DateTime), false);
			#pragma warning restore 0618

			/// <summary>
			/// Primitive PropertyMetadata for the LastUpdateDate property.
			/// </summary>
			#pragma warning disable 0618
			public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, (int?) null, typeof(System.DateTime), false);
			#pragma warning restore 0618

			private ClassMetadata()
			{
			}
		}
	}
}
