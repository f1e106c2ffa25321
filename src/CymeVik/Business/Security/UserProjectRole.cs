/*
 * Maps one row of dbo.UserProjectRole linking a user, a project and a role, with those three ids
 * forming the composite primary key. Setters only raise change notifications when the value
 * actually changes, Clone and Reset support copying and clearing the modified flag, and the nested
 * ClassMetadata lists each column once for all instances.
 */
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using System;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace CymeVik.Business.Security {

	[Table(Name="dbo.UserProjectRole")]
	public class UserProjectRole : PersistenceBase {

		private int _userId;
		private int _projectId;
		private int _roleId;
		private DateTime? _expirationDate;
		private DateTime _lastUpdateDate;
		public UserProjectRole.ClassMetadata Metadata {
			get {
				return UserProjectRole.ClassMetadata.Instance;
			}
		}

		/// <summary>
		/// Always the UserProjectRole type from the static field, even when called on a subclass.
		/// </summary>
		public override Type GetEntityType() {
			return _type;
		}

		[DebuggerStepThrough]
		public UserProjectRole()
		{
		}

		/// <summary>
		/// Clears the modified flag without reverting any property.
		/// </summary>
		public void Reset() {
			IsModified = false;
		}

		/// <summary>
		/// A shallow copy; every field declared here is a value type, so edits to the copy leave
		/// the original alone.
		/// </summary>
		public UserProjectRole Clone() {
			return (UserProjectRole)MemberwiseClone();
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
		
		/// <summary>
		/// Part of the three-column key with UserId and RoleId; a row is unique only for the
		/// combination.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_projectId", Name="ProjectId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public int ProjectId
		{
			get
			{
				return this._projectId;
			}
			set
			{
				// Equal values skip both notifications, so rewriting a loaded value raises
				// nothing.
				if ((this._projectId != value))
				{
					this.OnPropertyChanging("ProjectId");
					this._projectId = value;
					this.OnPropertyChanged("ProjectId");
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
		/// Nullable and outside the key; assigning null when it is already null raises no
		/// notifications.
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

		private static readonly Type _type = typeof (UserProjectRole);

	/// <summary>
	/// One instance per entity class, reached through Instance; its fields are created once when
	/// the type initialises.
	/// </summary>
	public class ClassMetadata
	{
		public static ClassMetadata Instance { get { return _instance; } }

		private ClassMetadata() {}

		private static readonly ClassMetadata _instance = new ClassMetadata();

			public PropertyMetadata UserId = new PropertyMetadata("UserId", true, null, typeof(int), false);
			public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(int), false);
			public PropertyMetadata RoleId = new PropertyMetadata("RoleId", true, null, typeof(int), false);
			/// <summary>
			/// Declared as DateTime though the property is nullable, and flagged false where every
			/// NOT NULL column is flagged true.
			/// </summary>
			public PropertyMetadata ExpirationDate = new PropertyMetadata("ExpirationDate", false, null, typeof(DateTime), false);
			public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime), false);
		}
	}
}
