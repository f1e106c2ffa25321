/*
 * Maps one row of the dbo.AdverseEventReportRow table for LINQ to SQL, holding an adverse event's
 * reference, name, description, flags and dates. Each column property writes to the storage field
 * named in its attribute and calls OnPropertyChanging and OnPropertyChanged only when the value
 * actually differs. A nested singleton, ClassMetadata, describes each property with a name, a flag
 * and a size that line up with the column declarations. Clone gives a shallow copy.
 */
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using System;
using System.Data;
using System.Data.Linq.Mapping;
using System.Diagnostics;
namespace CymeVik.Business.Reports
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.AdverseEventReportRow")]
	public class AdverseEventReportRow : PersistenceBase
	{
		/// <summary>
		/// Every instance returns the same shared ClassMetadata object; assigning to the property
		/// has no effect.
		/// </summary>
		public ClassMetadata Metadata
		{
			get { return ClassMetadata.Instance; }
			set { }
		}

		/// <summary>
		/// Returns the type captured in the static field, so a subclass instance would still report
		/// AdverseEventReportRow.
		/// </summary>
		public override System.Type GetEntityType()
		{
			return _type;
		}	

		/// <summary>
		/// Only reachable through Instance because the constructor is private; the single instance
		/// is created during type initialization.
		/// </summary>
		public class ClassMetadata
		{
			private ClassMetadata()
			{}	

			public static ClassMetadata Instance
			{
				get { return _instance; }
			}	

			/// <summary>
			/// The flag is true exactly for the columns declared NOT NULL, and the size equals the
			/// varchar length, as with ReferenceId and varchar(80) NOT NULL; non-string fields pass
			/// null for the size.
			/// </summary>
			public PropertyMetadata ReferenceId = new PropertyMetadata("ReferenceId", true, 80, typeof(string));
			public PropertyMetadata Seriousness = new PropertyMetadata("Seriousness", false, 30, typeof(string));
			public PropertyMetadata Causality = new PropertyMetadata("Causality", false, 18, typeof(string));
			public PropertyMetadata IsResolved = new PropertyMetadata("IsResolved", true, null, typeof(bool));
			public PropertyMetadata IsRequired = new PropertyMetadata("IsRequired", true, null, typeof(bool));
			public PropertyMetadata IsEventExpected = new PropertyMetadata("IsEventExpected", true, null, typeof(bool));
			public PropertyMetadata AdverseEventName = new PropertyMetadata("AdverseEventName", true, 80, typeof(string));
			public PropertyMetadata AdverseEventDescription = new PropertyMetadata("AdverseEventDescription", false, 2000, typeof(string));
			public PropertyMetadata BeginDate = new PropertyMetadata("BeginDate", true, null, typeof(DateTime));
			public PropertyMetadata EndDate = new PropertyMetadata("EndDate", false, null, typeof(DateTime));

			private static readonly ClassMetadata _instance = new ClassMetadata();
		}	

		private static readonly Type _type = typeof(AdverseEventReportRow);

		[DebuggerStepThrough()]
		public AdverseEventReportRow()
		{
		}	

		private string _referenceId;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_referenceId", Name="ReferenceId", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string ReferenceId
		{
			get { return _referenceId; }
			set 
			{
				// The incoming string passes through StringUtils.TrimAndNullOutEmptyString before
				// the comparison, so an input that normalizes to the current value raises no
				// change calls. The other string setters follow the same pattern.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_referenceId != value)
				{
					// OnPropertyChanging runs while the old value is still in the field, and
					// OnPropertyChanged runs after the write.
					OnPropertyChanging("ReferenceId");
					_referenceId = value;
					OnPropertyChanged("ReferenceId");
				}
			}
		}

		private string _seriousness;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_seriousness", Name="Seriousness", DbType="varchar(30)")]
		public string Seriousness
		{
			get { return _seriousness; }
			set 
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_seriousness != value)
				{
					OnPropertyChanging("Seriousness");
					_seriousness = value;
					OnPropertyChanged("Seriousness");
				}
			}
		}

		private string _causality;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_causality", Name="Causality", DbType="varchar(18)")]
		public string Causality
		{
			get { return _causality; }
			set 
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_causality != value)
				{
					OnPropertyChanging("Causality");
					_causality = value;
					OnPropertyChanged("Causality");
				}
			}
		}

		private bool _isResolved;

		/// <summary>
		/// The bool is stored in a tinyint NOT NULL column; value-type setters have no
		/// normalization step, only the equality check.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_isResolved", Name="IsResolved", DbType="tinyint NOT NULL", CanBeNull=false)]
		public bool IsResolved
		{
			get { return _isResolved; }
			set 
			{
				if (_isResolved != value)
				{
					OnPropertyChanging("IsResolved");
					_isResolved = value;
					OnPropertyChanged("IsResolved");
				}
			}
		}

		private bool _isRequired;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_isRequired", Name="isRequired", DbType="tinyint NOT NULL", CanBeNull=false)]
		public bool IsRequired
		{
			get { return _isRequired; }
			set 
			{
				if (_isRequired != value)
				{
					OnPropertyChanging("IsRequired");
					_isRequired = value;
					OnPropertyChanged("IsRequired");
				}
			}
		}

		private bool _isEventExpected;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_isEventExpected", Name="IsEventExpected", DbType="tinyint NOT NULL", CanBeNull=false)]
		public bool IsEventExpected
		{
			get { return _isEventExpected; }
			set 
			{
				if (_isEventExpected != value)
				{
					OnPropertyChanging("IsEventExpected");
					_isEventExpected = value;
					OnPropertyChanged("IsEventExpected");
				}
			}
		}

		private string _adverseEventName;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_adverseEventName", Name="AdverseEventName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string AdverseEventName
		{
			get { return _adverseEventName; }
			set 
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_adverseEventName != value)
				{
					OnPropertyChanging("AdverseEventName");
					_adverseEventName = value;
					OnPropertyChanged("AdverseEventName");
				}
			}
		}

		private string _adverseEventDescription;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_adverseEventDescription", Name="AdverseEventDescription", DbType="varchar(2000)")]
		public string AdverseEventDescription
		{
			get { return _adverseEventDescription; }
			set 
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_adverseEventDescription != value)
				{
					OnPropertyChanging("AdverseEventDescription");
					_adverseEventDescription = value;
					OnPropertyChanged("AdverseEventDescription");
				}
			}
		}

		private DateTime _beginDate;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_beginDate", Name="BeginDate", DbType="datetime NOT NULL", CanBeNull=false)]
		public DateTime BeginDate
		{
			get { return _beginDate; }
			set 
			{
				if (_beginDate != value)
				{
					OnPropertyChanging("BeginDate");
					_beginDate = value;
					OnPropertyChanged("BeginDate");
				}
			}
		}

		/// <summary>
		/// Unlike BeginDate, the end date is nullable in both the field and the datetime column, so
		/// a row can carry no end date.
		/// </summary>
		private DateTime? _endDate;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_endDate", Name="EndDate", DbType="datetime")]
		public DateTime? EndDate
		{
			get { return _endDate; }
			set 
			{
				if (_endDate != value)
				{
					OnPropertyChanging("EndDate");
					_endDate = value;
					OnPropertyChanged("EndDate");
				}
			}
		}

		/// <summary>
		/// Clears only the IsModified flag inherited from the base class; the field values stay as
		/// they are.
		/// </summary>
		public void Reset()
		{
			IsModified = false;
		}

		public AdverseEventReportRow Clone()
		{
			// MemberwiseClone copies every field into a new object without running a constructor.
			// The fields declared here are strings and value types, so setting a property on the
			// copy does not affect the original.
			var value = (AdverseEventReportRow)MemberwiseClone();
			return value;
		}

		private void UpdateChildrensPrimaryKey()
		{
		}
	}
}
