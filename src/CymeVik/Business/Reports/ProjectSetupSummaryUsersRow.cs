namespace CymeVik.Business.Reports {
	using System;
	using System.Diagnostics;
	using CymeVik.Common.Core.Utils;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;

	/// <summary>
	/// Row for one user on the project, with that user's role and an optional site. Each
	/// PropertyMetadata entry mirrors the DbType of its column.
	/// </summary>
	public class ProjectSetupSummaryUsersRow : PersistenceBase {
		/// <summary>
		/// Always returns the shared ClassMetadata instance. The setter ignores whatever is
		/// assigned.
		/// </summary>
		public ClassMetadata Metadata {
			get { return ClassMetadata.Instance; }
			set { } 
		}

		// This is a workaround for a failure we get in LambdaSqlBuilder and LambdaSortBuilder where they call GetType() and, under
		// ReflectionOptimizer.PropertyAccessorHelper, we get the instance of ProjectSetupSummaryUsersRowProxy (or *ProxySimple).
		public override System.Type GetEntityType() { return _type; }

		#region Construction
		// Required by LINQ
		[DebuggerStepThrough]
		public ProjectSetupSummaryUsersRow()
		{}
		#endregion Construction

		#region methods
		/// <summary>
		/// Clears only IsModified. Values are kept.
		/// </summary>
		public void Reset()
		{
			IsModified = false;
		}

		/// <summary>
		/// Shallow copy that keeps the current IsModified state.
		/// </summary>
		public ProjectSetupSummaryUsersRow Clone()
		{
			return (ProjectSetupSummaryUsersRow) MemberwiseClone();
		}
		#endregion methods

		#region private class members
		#region UserId
		private int _userId;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="UserId", Storage="_userId", DbType="int NOT NULL", CanBeNull=false)]
		public int UserId
		{
			get
			{
			    return this._userId;
			}

			set
			{
			    // Assigning the same value raises no change notifications.
			    if ((_userId != value))
			    {
			        this.OnPropertyChanging("UserId");
			        this._userId = value;
			        this.OnPropertyChanged("UserId");
			    }
			}
		}
		#endregion UserId

		#region LoginName
		private string _loginName;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="LoginName", Storage="_loginName", DbType="varchar(105) NOT NULL", CanBeNull=false)]
		public string LoginName
		{
			get
			{
			     return this._loginName;
			}

			set
			{
				// Trimmed before comparison and storage. The 105 length limit applies to the
				// trimmed text.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((_loginName != value))
				{
					this.OnPropertyChanging("LoginName");
					this._loginName = value;
					this.OnPropertyChanged("LoginName");
				}
			}
		}
		#endregion LoginName

		#region FirstName
		private string _firstName;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="FirstName", Storage="_firstName", DbType="varchar(80)")]
		public string FirstName
		{
			get
			{
			     return this._firstName;
			}

			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((_firstName != value))
				{
					this.OnPropertyChanging("FirstName");
					this._firstName = value;
					this.OnPropertyChanged("FirstName");
				}
			}
		}
		#endregion FirstName

		#region LastName
		private string _lastName;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="LastName", Storage="_lastName", DbType="varchar(80)")]
		public string LastName
		{
			get
			{
			     return this._lastName;
			}

			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((_lastName != value))
				{
					this.OnPropertyChanging("LastName");
					this._lastName = value;
					this.OnPropertyChanged("LastName");
				}
			}
		}
		#endregion LastName

		#region MiddleInitial
		private string _middleInitial;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="MiddleInitial", Storage="_middleInitial", DbType="char(1)")]
		public string MiddleInitial
		{
			get
			{
			     return this._middleInitial;
			}

			set
			{
				// The column is char(1), so maxLength is 1. Trimming drops surrounding spaces
				// before that limit applies.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((_middleInitial != value))
				{
					this.OnPropertyChanging("MiddleInitial");
					this._middleInitial = value;
					this.OnPropertyChanged("MiddleInitial");
				}
			}
		}
		#endregion MiddleInitial

		#region Email
		private string _email;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="Email", Storage="_email", DbType="varchar(255)")]
		public string Email
		{
			get
			{
			     return this._email;
			}

			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((_email != value))
				{
					this.OnPropertyChanging("Email");
					this._email = value;
					this.OnPropertyChanged("Email");
				}
			}
		}
		#endregion Email

		#region RoleName
		private string _roleName;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="RoleName", Storage="_roleName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string RoleName
		{
			get
			{
			     return this._roleName;
			}

			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((_roleName != value))
				{
					this.OnPropertyChanging("RoleName");
					this._roleName = value;
					this.OnPropertyChanged("RoleName");
				}
			}
		}
		#endregion RoleName

		#region SiteName
		private string _siteName;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="SiteName", Storage="_siteName", DbType="varchar(80)")]
		public string SiteName
		{
			get
			{
			     return this._siteName;
			}

			set
			{
				// SiteName is nullable in this row, unlike the Sites row, because a user may have
				// no site. Its metadata is therefore marked not required.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((_siteName != value))
				{
					this.OnPropertyChanging("SiteName");
					this._siteName = value;
					this.OnPropertyChanged("SiteName");
				}
			}
		}
		#endregion SiteName
		#endregion private class members

		#region private class members
		/// <summary>
		/// Cached so GetEntityType reports this class even when the instance is a proxy.
		/// </summary>
		private static readonly System.Type _type = typeof(ProjectSetupSummaryUsersRow);
		#endregion private class members

		#region ClassMetadata
		/// <summary>
		/// A class for returning the dynamic aspects of this class (i.e. the metadata) (via rowInstance.Metadata.*).
		/// </summary>
		public class ClassMetadata
		{
			/// <summary>
			/// One shared, mutable metadata instance serves every row.
			/// </summary>
			public static ClassMetadata Instance { get { return _instance; } }

			/// <summary>
			/// Represents the table column name "UserId" in the database.
			/// </summary>
			/// <returns>Metadata for this column (name, maxLength, whether it's required, and type).</returns>
			public PropertyMetadata UserId = new PropertyMetadata("UserId", true, default(int?), typeof(int), false);

			/// <summary>
			/// Represents the table column name "LoginName" in the database.
			/// </summary>
			/// <returns>Metadata for this column (name, maxLength, whether it's required, and type).</returns>
			public PropertyMetadata LoginName = new PropertyMetadata("LoginName", true, 105, typeof(string), false);

			/// <summary>
			/// Represents the table column name "FirstName" in the database.
			/// </summary>
			/// <returns>Metadata for this column (name, maxLength, whether it's required, and type).</returns>
			public PropertyMetadata FirstName = new PropertyMetadata("FirstName", false, 80, typeof(string), false);

			/// <summary>
			/// Represents the table column name "LastName" in the database.
			/// </summary>
			/// <returns>Metadata for this column (name, maxLength, whether it's required, and type).</returns>
			public PropertyMetadata LastName = new PropertyMetadata("LastName", false, 80, typeof(string), false);

			/// <summary>
			/// Represents the table column name "MiddleInitial" in the database.
			/// </summary>
			/// <returns>Metadata for this column (name, maxLength, whether it's required, and type).</returns>
			public PropertyMetadata MiddleInitial = new PropertyMetadata("MiddleInitial", false, 1, typeof(string), false);

			/// <summary>
			/// Represents the table column name "Email" in the database.
			/// </summary>
			/// <returns>Metadata for this column (name, maxLength, whether it's required, and type).</returns>
			public PropertyMetadata Email = new PropertyMetadata("Email", false, 255, typeof(string), false);

			/// <summary>
			/// Represents the table column name "RoleName" in the database.
			/// </summary>
			/// <returns>Metadata for this column (name, maxLength, whether it's required, and type).</returns>
			public PropertyMetadata RoleName = new PropertyMetadata("RoleName", true, 80, typeof(string), false);

			/// <summary>
			/// Represents the table column name "SiteName" in the database.
			/// </summary>
			/// <returns>Metadata for this column (name, maxLength, whether it's required, and type).</returns>
			public PropertyMetadata SiteName = new PropertyMetadata("SiteName", false, 80, typeof(string), false);

			/// <summary>
			/// The private constructor forces all access through Instance.
			/// </summary>
			private ClassMetadata()
			{}

		    private static readonly ClassMetadata _instance = new ClassMetadata();
		}
		#endregion ClassMetadata
	}
}
