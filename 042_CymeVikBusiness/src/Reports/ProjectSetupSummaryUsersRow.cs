/*
 * Represents one mapped row pairing a user id and login name with first, last and middle names,
 * email, role name and site name, deriving from PersistenceBase for change tracking. Every string
 * setter normalizes its input with StringUtils.TrimAndNullOutEmptyString, compares it with the
 * stored field, and only on a difference raises OnPropertyChanging, assigns, then raises
 * OnPropertyChanged. The nested ClassMetadata singleton holds one PropertyMetadata per property,
 * with required flags and lengths matching the Column attributes. Reset clears IsModified, and
 * Clone makes a shallow copy.
 */
using System;

using System.Diagnostics;
using System.Data.Linq.Mapping;

using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Controls;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Collections;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.StateManagement;
using CymeVik.Common.Core.Queries;
using CymeVik.Business.Queries;
using CymeVik.Business.StaticMethods;
#pragma warning disable 1591

namespace CymeVik.Business.Reports {
	public class ProjectSetupSummaryUsersRow : PersistenceBase {

		#region Private Fields

		private int _userId;
		private string _loginName;
		private string _firstName;
		private string _lastName;
		private string _middleInitial;
		private string _email;
		private string _roleName;
		private string _siteName;
		/// <summary>
		/// Cached once and returned by GetEntityType.
		/// </summary>
		private static readonly Type _type = typeof(ProjectSetupSummaryUsersRow);
		#endregion

		// Internal container for the metadata that describes this ProjectSetupSummaryUsersRow so it is accesable to 
		// other classes.
		public class ClassMetadata {
	
			/// <summary>
			/// Only the static Instance can create or expose this object.
			/// </summary>
			private ClassMetadata() {}

			/// <summary>
			/// True here and for LoginName and RoleName matches the three NOT NULL columns; the
			/// number is the varchar or char length, null for the int id.
			/// </summary>
			public PropertyMetadata UserId = new PropertyMetadata("UserId", true, null, typeof(int));
			public PropertyMetadata LoginName = new PropertyMetadata("LoginName", true, 55, typeof(string));
			public PropertyMetadata FirstName = new PropertyMetadata("FirstName", false, 80, typeof(string));
			public PropertyMetadata LastName = new PropertyMetadata("LastName", false, 80, typeof(string));
			/// <summary>
			/// A length of 1 matches the char(1) column below.
			/// </summary>
			public PropertyMetadata MiddleInitial = new PropertyMetadata("MiddleInitial", false, 1, typeof(string));
			public PropertyMetadata Email = new PropertyMetadata("Email", false, 255, typeof(string));
			public PropertyMetadata RoleName = new PropertyMetadata("RoleName", true, 80, typeof(string));
			public PropertyMetadata SiteName = new PropertyMetadata("SiteName", false, 80, typeof(string));
			// Singleton pattern

			public static ClassMetadata Instance {
				get { return _instance; }
			}

			private static readonly ClassMetadata _instance = new ClassMetadata();
		}

		/// <summary>
		/// All rows share this single metadata instance.
		/// </summary>
		public ClassMetadata Metadata {
			get { return ClassMetadata.Instance; }
			set { }
		}
		#region Public Properties


		/// <summary>
		/// With Storage set, rows loaded through LINQ to SQL fill _userId directly, so no change
		/// events fire during loading.
		/// </summary>
		[Column(Name="UserId", Storage="_userId", DbType="int NOT NULL", CanBeNull=false)]
		public int UserId {
			get { return this._userId; }
			set {

				if ((this._userId != value)) {
					OnPropertyChanging("UserId");
					this._userId = value;
					OnPropertyChanged("UserId");
				}
			}
		}

		/// <summary>
		/// The column is NOT NULL, yet the setter still normalizes its input with the helper, so
		/// code that writes rows back must supply a login name the helper keeps.
		/// </summary>
		[Column(Name="LoginName", Storage="_loginName", DbType="varchar(55) NOT NULL", CanBeNull=false)]
		public string LoginName {
			get { return this._loginName; }
			set {
                value = StringUtils.TrimAndNullOutEmptyString(value);
				// String != compares ordinally and is case-sensitive, so changing "abc" to "ABC"
				// raises both events.
				if ((this._loginName != value)) {
					OnPropertyChanging("LoginName");
					this._loginName = value;
					OnPropertyChanged("LoginName");
				}
			}
		}

		[Column(Name="FirstName", Storage="_firstName", DbType="varchar(80)")]
		public string FirstName {
			get { return this._firstName; }
			set {
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._firstName != value)) {
					OnPropertyChanging("FirstName");
					this._firstName = value;
					OnPropertyChanged("FirstName");
				}
			}
		}

		[Column(Name="LastName", Storage="_lastName", DbType="varchar(80)")]
		public string LastName {
			get { return this._lastName; }
			set {
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._lastName != value)) {
					OnPropertyChanging("LastName");
					this._lastName = value;
					OnPropertyChanged("LastName");
				}
			}
		}

		/// <summary>
		/// A char(1) column is fixed-length; values loaded into _middleInitial through Storage skip
		/// the setter and its normalization.
		/// </summary>
		[Column(Name="MiddleInitial", Storage="_middleInitial", DbType="char(1)")]
		public string MiddleInitial {
			get { return this._middleInitial; }
			set {
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._middleInitial != value)) {
					OnPropertyChanging("MiddleInitial");
					this._middleInitial = value;
					OnPropertyChanged("MiddleInitial");
				}
			}
		}

		[Column(Name="Email", Storage="_email", DbType="varchar(255)")]
		public string Email {
			get { return this._email; }
			set {
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._email != value)) {
					OnPropertyChanging("Email");
					this._email = value;
					OnPropertyChanged("Email");
				}
			}
		}

		[Column(Name="RoleName", Storage="_roleName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string RoleName {
			get { return this._roleName; }
			set {
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._roleName != value)) {
					OnPropertyChanging("RoleName");
					this._roleName = value;
					OnPropertyChanged("RoleName");
				}
			}
		}

		/// <summary>
		/// Unlike RoleName and LoginName, this column allows NULL, so a row can carry no site name.
		/// </summary>
		[Column(Name="SiteName", Storage="_siteName", DbType="varchar(80)")]
		public string SiteName {
			get { return this._siteName; }
			set {
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._siteName != value)) {
					OnPropertyChanging("SiteName");
					this._siteName = value;
					OnPropertyChanged("SiteName");
				}
			}
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Reports this exact class, even for a derived instance that does not override it.
		/// </summary>
		public override Type GetEntityType() {
			return _type;
		}

		[DebuggerStepThrough]
		public ProjectSetupSummaryUsersRow() {}

		private void UpdateChildrensPrimaryKey() {
		}

		/// <summary>
		/// Values are kept; only the base class's modified flag is set back to false.
		/// </summary>
		public void Reset() {
			IsModified = false;

		}

		/// <summary>
		/// All fields here are value types or immutable strings, so the shallow copy behaves as an
		/// independent row for these properties; base-class fields are copied as they are.
		/// </summary>
		public ProjectSetupSummaryUsersRow Clone() {
			ProjectSetupSummaryUsersRow copy = (ProjectSetupSummaryUsersRow)MemberwiseClone();

			return copy;
		}
		#endregion

	}
}

#pragma warning restore 1591
