namespace CymeVik.Business.Reports {
	using System;
	using System.Diagnostics;
	using CymeVik.Common.Core.Utils;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;

	/// <summary>
	/// Row for one site in the project setup summary. Column rules are exposed through Metadata, so
	/// the ColumnAttribute DbType and the matching PropertyMetadata entry must be changed together.
	/// </summary>
	public class ProjectSetupSummarySitesRow : PersistenceBase {
		/// <summary>
		/// Always returns the shared ClassMetadata instance. The setter ignores whatever is
		/// assigned.
		/// </summary>
		public ClassMetadata Metadata {
			get { return ClassMetadata.Instance; }
			set { } 
		}

		// This is a workaround for a failure we get in LambdaSqlBuilder and LambdaSortBuilder where they call GetType() and, under
		// ReflectionOptimizer.PropertyAccessorHelper, we get the instance of ProjectSetupSummarySitesRowProxy (or *ProxySimple).
		public override System.Type GetEntityType() { return _type; }

		#region Construction
		// Required by LINQ
		[DebuggerStepThrough]
		public ProjectSetupSummarySitesRow()
		{}
		#endregion Construction

		#region methods
		/// <summary>
		/// Clears only the IsModified flag. Field values are left as they are.
		/// </summary>
		public void Reset()
		{
			IsModified = false;
		}

		/// <summary>
		/// MemberwiseClone copies fields shallowly. The copy also carries over the current
		/// IsModified state.
		/// </summary>
		public ProjectSetupSummarySitesRow Clone()
		{
			return (ProjectSetupSummarySitesRow) MemberwiseClone();
		}
		#endregion methods

		#region private class members
		#region SiteId
		private int _siteId;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="SiteId", Storage="_siteId", DbType="int NOT NULL", CanBeNull=false)]
		public int SiteId
		{
			get
			{
			    return this._siteId;
			}

			set
			{
			    // Assigning the same value raises no change notifications.
			    if ((_siteId != value))
			    {
			        this.OnPropertyChanging("SiteId");
			        this._siteId = value;
			        this.OnPropertyChanged("SiteId");
			    }
			}
		}
		#endregion SiteId

		#region CustomerId
		private int _customerId;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="CustomerId", Storage="_customerId", DbType="int NOT NULL", CanBeNull=false)]
		public int CustomerId
		{
			get
			{
			    return this._customerId;
			}

			set
			{
			    if ((_customerId != value))
			    {
			        this.OnPropertyChanging("CustomerId");
			        this._customerId = value;
			        this.OnPropertyChanged("CustomerId");
			    }
			}
		}
		#endregion CustomerId

		#region SiteName
		private string _siteName;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="SiteName", Storage="_siteName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string SiteName
		{
			get
			{
			     return this._siteName;
			}

			set
			{
				// Input is trimmed before the comparison, so a value that differs only in
				// surrounding whitespace counts as no change. A value that is blank after trimming
				// is passed through TrimAndNullOutEmptyString first, so a NOT NULL column can be
				// handed whatever that helper returns for blank input.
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

		#region Description
		private string _description;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="Description", Storage="_description", DbType="varchar(500)")]
		public string Description
		{
			get
			{
			     return this._description;
			}

			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((_description != value))
				{
					this.OnPropertyChanging("Description");
					this._description = value;
					this.OnPropertyChanged("Description");
				}
			}
		}
		#endregion Description

		#region Address
		private string _address;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="Address", Storage="_address", DbType="varchar(2000)")]
		public string Address
		{
			get
			{
			     return this._address;
			}

			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((_address != value))
				{
					this.OnPropertyChanging("Address");
					this._address = value;
					this.OnPropertyChanged("Address");
				}
			}
		}
		#endregion Address
		#endregion private class members

		#region private class members
		/// <summary>
		/// Cached so GetEntityType reports this class even when the runtime instance is a proxy
		/// subclass.
		/// </summary>
		private static readonly System.Type _type = typeof(ProjectSetupSummarySitesRow);
		#endregion private class members

		#region ClassMetadata
		/// <summary>
		/// A class for returning the dynamic aspects of this class (i.e. the metadata) (via rowInstance.Metadata.*).
		/// </summary>
		public class ClassMetadata
		{
			/// <summary>
			/// A single instance is shared by every row. The PropertyMetadata fields are public and
			/// mutable, so a change made through one row is seen by all rows.
			/// </summary>
			public static ClassMetadata Instance { get { return _instance; } }

			/// <summary>
			/// Represents the table column name "SiteId" in the database.
			/// </summary>
			/// <returns>Metadata for this column (name, maxLength, whether it's required, and type).</returns>
			public PropertyMetadata SiteId = new PropertyMetadata("SiteId", true, default(int?), typeof(int), false);

			/// <summary>
			/// Represents the table column name "CustomerId" in the database.
			/// </summary>
			/// <returns>Metadata for this column (name, maxLength, whether it's required, and type).</returns>
			public PropertyMetadata CustomerId = new PropertyMetadata("CustomerId", true, default(int?), typeof(int), false);

			/// <summary>
			/// Represents the table column name "SiteName" in the database.
			/// </summary>
			/// <returns>Metadata for this column (name, maxLength, whether it's required, and type).</returns>
			public PropertyMetadata SiteName = new PropertyMetadata("SiteName", true, 80, typeof(string), false);

			/// <summary>
			/// Represents the table column name "Description" in the database.
			/// </summary>
			/// <returns>Metadata for this column (name, maxLength, whether it's required, and type).</returns>
			public PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(string), false);

			/// <summary>
			/// Represents the table column name "Address" in the database.
			/// </summary>
			/// <returns>Metadata for this column (name, maxLength, whether it's required, and type).</returns>
			public PropertyMetadata Address = new PropertyMetadata("Address", false, 2000, typeof(string), false);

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
