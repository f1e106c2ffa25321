/*
 * Maps one row of dbo.UserProjectSiteRole, which ties a user to a role at one site of one project;
 * user, project, site and role ids together form the primary key. Column setters compare first and
 * wrap each real change in changing and changed notifications, while ExpirationDate may be null
 * and LastUpdateDate may not. ClassMetadata holds one shared description of the six columns.
 */
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using System;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace CymeVik.Business.Security {

	[Table(Name="dbo.UserProjectSiteRole")]
	public class UserProjectSiteRole : PersistenceBase {

		private int _userId;
		private int _projectId;
		private int _siteId;
		private int _roleId;
		private DateTime? _expirationDate;
		private DateTime _lastUpdateDate;
		public UserProjectSiteRole.ClassMetadata Metadata {
			get {
				return UserProjectSiteRole.ClassMetadata.Instance;
			}
		}

		/// <summary>
		/// Returns the static UserProjectSiteRole type, not the runtime type of the instance.
		/// </summary>
		public override Type GetEntityType() {
			return _type;
		}

		[DebuggerStepThrough]
		public UserProjectSiteRole()
		{
		}

		/// <summary>
		/// Only IsModified is cleared; pending field values are kept.
		/// </summary>
		public void Reset() {
			IsModified = false;
		}

		/// <summary>
		/// Shallow copy of an object whose declared fields are all value types, so the copy's key
		/// and dates can be edited independently.
		/// </summary>
		public UserProjectSiteRole Clone() {
			return (UserProjectSiteRole)MemberwiseClone();
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_userId", Name="UserId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public int UserId
		{
			get
			{
				return this._userId;
			}
			set
			{
				if ((this._userId != value))
				{
					this.OnPropertyChanging("UserId");
					this._userId = value;
					this.OnPropertyChanged("UserId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_projectId", Name="ProjectId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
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
		
		/// <summary>
		/// The site id is the fourth key column; two rows may share user, project and role as long
		/// as SiteId differs.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_siteId", Name="SiteId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public int SiteId
		{
			get
			{
				return this._siteId;
			}
			set
			{
				// Skips notification when the value is unchanged, so only real edits reach
				// OnPropertyChanging and OnPropertyChanged.
				if ((this._siteId != value))
				{
					this.OnPropertyChanging("SiteId");
					this._siteId = value;
					this.OnPropertyChanged("SiteId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_roleId", Name="RoleId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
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
		
		/// <summary>
		/// The one nullable column; assigning null over null compares equal and raises nothing.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_expirationDate", Name="ExpirationDate", DbType="datetime")]
		public System.Nullable<System.DateTime> ExpirationDate
		{
			get
			{
				return this._expirationDate;
			}
			set
			{
				if ((this._expirationDate != value))
				{
					this.OnPropertyChanging("ExpirationDate");
					this._expirationDate = value;
					this.OnPropertyChanged("ExpirationDate");
				}
			}
		}
		
		/// <summary>
		/// Not part of the key but declared NOT NULL, so an unset value stays at DateTime's default
		/// rather than null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_lastUpdateDate", Name="LastUpdateDate", DbType="datetime NOT NULL", CanBeNull=false)]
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

		private static readonly Type _type = typeof (UserProjectSiteRole);

	/// <summary>
	/// Reached only through the static Instance, as the constructor is private.
	/// </summary>
	public class ClassMetadata
	{
		public static ClassMetadata Instance { get { return _instance; } }

		private ClassMetadata() {}

		private static readonly ClassMetadata _instance = new ClassMetadata();

			public PropertyMetadata UserId = new PropertyMetadata("UserId", true, null, typeof(int), false);
			public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(int), false);
			public PropertyMetadata SiteId = new PropertyMetadata("SiteId", true, null, typeof(int), false);
			public PropertyMetadata RoleId = new PropertyMetadata("RoleId", true, null, typeof(int), false);
			/// <summary>
			/// Typed DateTime for a DateTime? property; this column alone gets false as its second
			/// argument.
			/// </summary>
			public PropertyMetadata ExpirationDate = new PropertyMetadata("ExpirationDate", false, null, typeof(DateTime), false);
			public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime), false);
		}
	}
}
