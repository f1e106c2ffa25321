/*
 * Maps one row of dbo.UserCustomerRole linking a user, a customer and a role, with the three ids
 * forming the primary key. Each column property raises change notifications around a real change,
 * Reset clears the modified flag, and ClassMetadata describes each column for code that works from
 * metadata.
 */
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using System;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace CymeVik.Business.Security {

	[Table(Name="dbo.UserCustomerRole")]
	public class UserCustomerRole : PersistenceBase {

		private int _userId;
		private int _customerId;
		private int _roleId;
		private DateTime? _expirationDate;
		private DateTime _lastUpdateDate;
		/// <summary>
		/// Every instance returns the same shared ClassMetadata object.
		/// </summary>
		public UserCustomerRole.ClassMetadata Metadata {
			get {
				return UserCustomerRole.ClassMetadata.Instance;
			}
		}

		/// <summary>
		/// Returns the cached typeof value rather than calling GetType, so a subclass instance
		/// still reports UserCustomerRole.
		/// </summary>
		public override Type GetEntityType() {
			return _type;
		}

		[DebuggerStepThrough]
		public UserCustomerRole()
		{
		}

		/// <summary>
		/// Only clears IsModified; field values stay as they are.
		/// </summary>
		public void Reset() {
			IsModified = false;
		}

		/// <summary>
		/// The fields declared here are all value types, so the copy can change them without
		/// touching the original.
		/// </summary>
		public UserCustomerRole Clone() {
			return (UserCustomerRole)MemberwiseClone();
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
				// Setting the same value again raises neither OnPropertyChanging nor
				// OnPropertyChanged.
				if ((this._userId != value))
				{
					this.OnPropertyChanging("UserId");
					this._userId = value;
					this.OnPropertyChanged("UserId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_customerId", Name="CustomerId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public int CustomerId
		{
			get
			{
				return this._customerId;
			}
			set
			{
				if ((this._customerId != value))
				{
					this.OnPropertyChanging("CustomerId");
					this._customerId = value;
					this.OnPropertyChanged("CustomerId");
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
		/// Nullable column outside the key; comparing two nulls with != is false, so assigning null
		/// over null raises no notifications.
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

		private static readonly Type _type = typeof (UserCustomerRole);

	/// <summary>
	/// A private constructor plus the static Instance make this a single shared object per entity
	/// class.
	/// </summary>
	public class ClassMetadata
	{
		public static ClassMetadata Instance { get { return _instance; } }

		private ClassMetadata() {}

		private static readonly ClassMetadata _instance = new ClassMetadata();

			public PropertyMetadata UserId = new PropertyMetadata("UserId", true, null, typeof(int), false);
			public PropertyMetadata CustomerId = new PropertyMetadata("CustomerId", true, null, typeof(int), false);
			public PropertyMetadata RoleId = new PropertyMetadata("RoleId", true, null, typeof(int), false);
			/// <summary>
			/// Typed as DateTime although the property is DateTime?; the second argument is true
			/// for every column declared NOT NULL and false only here.
			/// </summary>
			public PropertyMetadata ExpirationDate = new PropertyMetadata("ExpirationDate", false, null, typeof(DateTime), false);
			public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime), false);
		}
	}
}
