/*
 * Holds one row of a subjects-due report as a LINQ to SQL mapped entity with three NOT NULL string
 * columns and a nullable day count. It works the same way as SubjectMedicationAuditReportRow:
 * Storage fields are filled directly on load, setters normalise strings and raise change events
 * only on a real change, and one ClassMetadata instance is shared by every row.
 */
#pragma warning disable 1591

namespace CymeVik.Business.Reports
{
	using System;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Diagnostics;
	using CymeVik.Common.Core.Entities;
	using CymeVik.Common.Core.Utils;
	using CymeVik.Business.Core;

	public class SubjectsDueReportRow : PersistenceBase
	{
		/// <summary>
		/// Backing fields for the four mapped columns. Only the day count is Nullable.
		/// </summary>
		private string _referenceId;
		private string _siteName;
		private string _intervalName;
		private Nullable<int> _daysOverDue;

		private static readonly System.Type _type = typeof(SubjectsDueReportRow);

		public SubjectsDueReportRow.ClassMetadata Metadata
		{
			get { return SubjectsDueReportRow.ClassMetadata.Instance; }
			set {}
		}

		#region Public Properties
		public override Type GetEntityType() { return _type; }
		#region Primitive Properties
		/// <summary>
		/// The second argument is true for the three strings mapped NOT NULL and false for
		/// DaysOverDue. The lengths 105, 80 and 80 match their varchar sizes.
		/// </summary>
		public class ClassMetadata
		{
			public PropertyMetadata ReferenceId = new PropertyMetadata("ReferenceId", true, 105, typeof(string), false);
			public PropertyMetadata SiteName = new PropertyMetadata("SiteName", true, 80, typeof(string), false);
			public PropertyMetadata IntervalName = new PropertyMetadata("IntervalName", true, 80, typeof(string), false);
			public PropertyMetadata DaysOverDue = new PropertyMetadata("DaysOverDue", false, null, typeof(int), false);

			private ClassMetadata() {}
			private static readonly ClassMetadata _instance = new ClassMetadata();
			public static ClassMetadata Instance
			{
				get { return _instance; } 
			}
		} //class ClassMetadata
		#endregion Primitive Properties

		#region Constructors

		[DebuggerStepThrough]
		public SubjectsDueReportRow()
		{
		}
		#endregion Constructors

		/// <summary>
		/// Clears only IsModified and leaves every field value in place.
		/// </summary>
		public void Reset()
		{
			
			this.IsModified = false;
		}

		/// <summary>
		/// Shallow copy. All four fields are strings or value types, so nothing mutable declared
		/// here is shared.
		/// </summary>
		public SubjectsDueReportRow Clone()
		{
			return (SubjectsDueReportRow)this.MemberwiseClone();
		}

		#endregion Public Properties

		#region Column Mappings

		/// <summary>
		/// The string is normalised before both the comparison and the store, so assigning text
		/// that normalises to the current value raises no events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_referenceId", Name="ReferenceId", DbType="varchar(105) NOT NULL", CanBeNull=false)]
		public string ReferenceId
		{
			get
			{
				return this._referenceId;
			}
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._referenceId != value))
				{
					this.OnPropertyChanging("ReferenceId");
					this._referenceId = value;
					this.OnPropertyChanged("ReferenceId");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_siteName", Name="SiteName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string SiteName
		{
			get
			{
				return this._siteName;
			}
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._siteName != value))
				{
					this.OnPropertyChanging("SiteName");
					this._siteName = value;
					this.OnPropertyChanged("SiteName");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_intervalName", Name="IntervalName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string IntervalName
		{
			get
			{
				return this._intervalName;
			}
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._intervalName != value))
				{
					this.OnPropertyChanging("IntervalName");
					this._intervalName = value;
					this.OnPropertyChanged("IntervalName");
				}
			}
		}

		/// <summary>
		/// Under the lifted != operator, null and 0 count as different values, so moving from null
		/// to 0 raises both events. The sign of the count is not checked here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_daysOverDue", Name="DaysOverDue", DbType="int")]
		public Nullable<int> DaysOverDue
		{
			get
			{
				return this._daysOverDue;
			}
			set
			{
				if ((this._daysOverDue != value))
				{
					this.OnPropertyChanging("DaysOverDue");
					this._daysOverDue = value;
					this.OnPropertyChanged("DaysOverDue");
				}
			}
		}

		#endregion Column Mappings
	} //class SubjectsDueReportRow
} //namespace CymeVik.Business.Reports
#pragma warning restore 1591
