/*
 * Maps one row of dbo.UserRole, linking a user to a role without a customer, project or site, with
 * UserId and RoleId as the composite key. Setters raise change notifications only for real
 * changes, and ClassMetadata gives one shared description of the four columns.
 */
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using System;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace CymeVik.Business.Security {

	[Table(Name="dbo.UserRole")]
	public class UserRole : PersistenceBase {

		private int _userId;
		private int _roleId;
		private DateTime? _expirationDate;
		private DateTime _lastUpdateDate;
		public UserRole.ClassMetadata Metadata {
			get {
				return UserRole.ClassMetadata.Instance;
			}
		}

		/// <summary>
		/// Gives the static UserRole type even for a subclass instance.
		/// </summary>
		public override Type GetEntityType() {
			return _type;
		}

		[DebuggerStepThrough]
		public UserRole()
		{
		}

		/// <summary>
		/// Clears IsModified and nothing else.
		/// </summary>
		public void Reset() {
			IsModified = false;
		}

		/// <summary>
		/// Shallow copy; the declared fields are value types, so the copy is independent of the
		/// original.
		/// </summary>
		public UserRole Clone() {
			return (UserRole)MemberwiseClone();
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_roleId", Name="RoleId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public int RoleId
		{
			get
			{
				return this._roleId;
			}
			// An equal value returns early with no notifications.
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
		/// Nullable, unlike the key columns and LastUpdateDate; assigning null over null raises
		/// nothing.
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
		/// Required column outside the key; a new object holds DateTime's default until set.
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

		private static readonly Type _type = typeof (UserRole);

	/// <summary>
	/// Private constructor; the single instance is shared through Instance.
	/// </summary>
	public class ClassMetadata
	{
		public static ClassMetadata Instance { get { return _instance; } }

		private ClassMetadata() {}

		private static readonly ClassMetadata _instance = new ClassMetadata();

			public PropertyMetadata UserId = new PropertyMetadata("UserId", true, null, typeof(int), false);
			public PropertyMetadata RoleId = new PropertyMetadata("RoleId", true, null, typeof(int), false);
			/// <summary>
			/// DateTime here though the property is DateTime?, and the only entry passing false as
			/// its second argument.
			/// </summary>
			public PropertyMetadata ExpirationDate = new PropertyMetadata("ExpirationDate", false, null, typeof(DateTime), false);
			public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime), false);
		}
	}
}
