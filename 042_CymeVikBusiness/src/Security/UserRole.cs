/*
 * Maps rows of the dbo.UserRole table, which link a user to a role, through LINQ to SQL Column
 * attributes. UserId and RoleId are both marked IsPrimaryKey, so the pair together is the row's
 * key. LastUpdateUserId and LastUpdateDate record who last changed the row and when. Each setter
 * raises OnPropertyChanging and then OnPropertyChanged from PersistenceBase, and it does so only
 * when the new value differs. The nested ClassMetadata singleton describes the four columns by
 * name and CLR type.
 */
using System;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Security {
	[Table(Name="dbo.UserRole")]
	public class UserRole : PersistenceBase {
		/// <summary>
		/// Every instance returns the same ClassMetadata object, so the metadata is shared and
		/// holds no state for any one row.
		/// </summary>
		public UserRole.ClassMetadata Metadata {
			get { return UserRole.ClassMetadata.Instance; }
		}



		private int _userId;
		private int _roleId;
		private int _lastUpdateUserId;
		private System.DateTime _lastUpdateDate;

		public override Type GetEntityType() {
			// Returns the cached typeof(UserRole), so even an instance of a subclass reports
			// UserRole.
			return _type;
		}

		[DebuggerStepThrough]
		public UserRole() {
		}

		public void Reset() {
			// Clears only the modified flag; the column values stay as they are.
			IsModified = false;  
		}

		public UserRole Clone() {
			// MemberwiseClone makes a shallow copy. The four fields of this class are value types,
			// so the copy's key and audit values can be changed without affecting the source,
			// while any reference members inherited from PersistenceBase are shared.
			UserRole c = (UserRole)this.MemberwiseClone();
			
			
			return c;
		}
		[Column(Name="UserId", Storage="_userId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public int UserId {
			get {
				return this._userId;
			}
			set {
				// Setting the same id again raises no change events, so the row is not reported as
				// changed.
				if ((this._userId != value)) {
					this.OnPropertyChanging("UserId");
					this._userId = value;
					this.OnPropertyChanged("UserId");
				}
			}
		}
		
		[Column(Name="RoleId", Storage="_roleId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public int RoleId {
			get {
				return this._roleId;
			}
			set {
				if ((this._roleId != value)) {
					this.OnPropertyChanging("RoleId");
					this._roleId = value;
					this.OnPropertyChanged("RoleId");
				}
			}
		}
		
		[Column(Name="LastUpdateUserId", Storage="_lastUpdateUserId", DbType="int NOT NULL", CanBeNull=false)]
		public int LastUpdateUserId {
			get {
				return this._lastUpdateUserId;
			}
			set {
				if ((this._lastUpdateUserId != value)) {
					this.OnPropertyChanging("LastUpdateUserId");
					this._lastUpdateUserId = value;
					this.OnPropertyChanged("LastUpdateUserId");
				}
			}
		}
		
		[Column(Name="LastUpdateDate", Storage="_lastUpdateDate", DbType="datetime NOT NULL", CanBeNull=false)]
		public System.DateTime LastUpdateDate {
			get {
				return this._lastUpdateDate;
			}
			set {
				if ((this._lastUpdateDate != value)) {
					this.OnPropertyChanging("LastUpdateDate");
					this._lastUpdateDate = value;
					this.OnPropertyChanged("LastUpdateDate");
				}
			}
		}


		private void UpdateChildrensPrimaryKey() {
		}

		public class ClassMetadata {

			/// <summary>
			/// The private constructor together with the static _instance guarantees exactly one
			/// ClassMetadata exists.
			/// </summary>
			private ClassMetadata() {
			}

			public static ClassMetadata Instance {
				get { return _instance; }
			}

			public PropertyMetadata UserId = new PropertyMetadata("UserId" , true, null , typeof(System.Int32));
			public PropertyMetadata RoleId = new PropertyMetadata("RoleId" , true, null , typeof(System.Int32));
			public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId" , true, null , typeof(System.Int32));
			public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate" , true, null , typeof(System.DateTime));

			private static readonly ClassMetadata _instance = new ClassMetadata();
		}
		
		private static readonly Type _type = typeof(UserRole);

	}
}
