/*
 * Holds one interval row for an export as a LINQ to SQL mapped record, using the same pattern as
 * the column record. Each Column attribute names a private backing field, and the setters raise
 * OnPropertyChanging and OnPropertyChanged only when the value differs, normalizing the string
 * name first. Two unmapped properties, IntervalSequenceNumber and its string form, are filled in
 * by ExportMetaDataInitializationData when the interval list is assigned. A nested ClassMetadata
 * singleton describes every mapped column for validation.
 */
using System.Data.Linq.Mapping;
using System.Diagnostics;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.Core;

namespace CymeVik.Business.DataSets.Export
{
	public class ExportMetaDataIntervalRecord : PersistenceBase
	{
		[DebuggerStepThrough()]
		public ExportMetaDataIntervalRecord() { }

		
		/// <summary>
		/// Clears only the inherited IsModified flag; no values are rolled back.
		/// </summary>
		public void Reset()
		{
			IsModified = false;
		}

		/// <summary>
		/// Shallow MemberwiseClone: the declared fields are value types and a string, so the copy's
		/// values are independent. The two sequence-number properties are copied with whatever
		/// values the initialization data assigned.
		/// </summary>
		public ExportMetaDataIntervalRecord Clone()
		{
			return (ExportMetaDataIntervalRecord)MemberwiseClone();
		}
		        
		/// <summary>
		/// Backing fields that LINQ to SQL writes directly on load through the Storage names,
		/// bypassing the setters' normalization and change events.
		/// </summary>
		private int _intervalId;
		private string _intervalName;
		private bool _isBaseline;
		private bool _isFirstScreeningInterval;
		private int _intervalTypeId;
		private long _secondsFromBaseline;
		private long _maxSecondsBeforeInterval;
		private long _maxSecondsAfterInterval;
		private double _displayOrder;

		/// <summary>
		/// Not mapped to a column, so LINQ to SQL neither loads nor saves them.
		/// ExportMetaDataInitializationData sets both, starting at 1, and as plain auto-properties
		/// they raise no change events.
		/// </summary>
		public int IntervalSequenceNumber { get; set; }
		public string IntervalSequenceNumberString { get; set; }

		#region Column Mappings

		[Column(Name="IntervalId", Storage="_intervalId", DbType="int NOT NULL", CanBeNull=false)]
		public int IntervalId
		{
			get { return _intervalId; }
			set
			{
				if (_intervalId != value)
				{
					OnPropertyChanging("IntervalId");
					_intervalId = value;
					OnPropertyChanged("IntervalId");
				}
			}
		}


		[Column(Name="IntervalName", Storage="_intervalName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string IntervalName
		{
			get { return _intervalName; }
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_intervalName != value)
				{
					OnPropertyChanging("IntervalName");
					_intervalName = value;
					OnPropertyChanged("IntervalName");
				}
			}
		}


		[Column(Name="IsBaseline", Storage="_isBaseline", DbType="bit NOT NULL", CanBeNull=false)]
		public bool IsBaseline
		{
			get { return _isBaseline; }
			set
			{
				if (_isBaseline != value)
				{
					OnPropertyChanging("IsBaseline");
					_isBaseline = value;
					OnPropertyChanged("IsBaseline");
				}
			}
		}


		[Column(Name="IsFirstScreeningInterval", Storage="_isFirstScreeningInterval", DbType="bit NOT NULL", CanBeNull=false)]
		public bool IsFirstScreeningInterval
		{
			get { return _isFirstScreeningInterval; }
			set
			{
				if (_isFirstScreeningInterval != value)
				{
					OnPropertyChanging("IsFirstScreeningInterval");
					_isFirstScreeningInterval = value;
					OnPropertyChanged("IsFirstScreeningInterval");
				}
			}
		}


		/// <summary>
		/// Compared with (int)IntervalType.Fixed by ExportMetaDataInitializationData to set
		/// HasNonFixedInterval.
		/// </summary>
		[Column(Name="IntervalTypeId", Storage="_intervalTypeId", DbType="int NOT NULL", CanBeNull=false)]
		public int IntervalTypeId
		{
			get { return _intervalTypeId; }
			set
			{
				if (_intervalTypeId != value)
				{
					OnPropertyChanging("IntervalTypeId");
					_intervalTypeId = value;
					OnPropertyChanged("IntervalTypeId");
				}
			}
		}


		/// <summary>
		/// A bigint column held in a long, as are MaxSecondsBeforeInterval and
		/// MaxSecondsAfterInterval below.
		/// </summary>
		[Column(Name="SecondsFromBaseline", Storage="_secondsFromBaseline", DbType="bigint NOT NULL", CanBeNull=false)]
		public long SecondsFromBaseline
		{
			get { return _secondsFromBaseline; }
			set
			{
				if (_secondsFromBaseline != value)
				{
					OnPropertyChanging("SecondsFromBaseline");
					_secondsFromBaseline = value;
					OnPropertyChanged("SecondsFromBaseline");
				}
			}
		}


		[Column(Name="MaxSecondsBeforeInterval", Storage="_maxSecondsBeforeInterval", DbType="bigint NOT NULL", CanBeNull=false)]
		public long MaxSecondsBeforeInterval
		{
			get { return _maxSecondsBeforeInterval; }
			set
			{
				if (_maxSecondsBeforeInterval != value)
				{
					OnPropertyChanging("MaxSecondsBeforeInterval");
					_maxSecondsBeforeInterval = value;
					OnPropertyChanged("MaxSecondsBeforeInterval");
				}
			}
		}


		[Column(Name="MaxSecondsAfterInterval", Storage="_maxSecondsAfterInterval", DbType="bigint NOT NULL", CanBeNull=false)]
		public long MaxSecondsAfterInterval
		{
			get { return _maxSecondsAfterInterval; }
			set
			{
				if (_maxSecondsAfterInterval != value)
				{
					OnPropertyChanging("MaxSecondsAfterInterval");
					_maxSecondsAfterInterval = value;
					OnPropertyChanged("MaxSecondsAfterInterval");
				}
			}
		}


		/// <summary>
		/// The decimal column is held as a double, so LINQ to SQL converts the value on load and
		/// save.
		/// </summary>
		[Column(Name="DisplayOrder", Storage="_displayOrder", DbType="decimal NOT NULL", CanBeNull=false)]
		public double DisplayOrder
		{
			get { return _displayOrder; }
			set
			{
				if (_displayOrder != value)
				{
					OnPropertyChanging("DisplayOrder");
					_displayOrder = value;
					OnPropertyChanged("DisplayOrder");
				}
			}
		}
		#endregion

		#region Child classes for performing validation

		/// <summary>
		/// Singleton metadata for validation. Every column here is NOT NULL, so every entry has
		/// true as its required flag. IntervalName carries 80 as its length and the non-string
		/// columns carry null. DisplayOrder is described as typeof(double), matching the property
		/// rather than the decimal column.
		/// </summary>
		public class ClassMetadata
		{

			private ClassMetadata() { }
			private static readonly ClassMetadata _instance = new ClassMetadata();
			public static ClassMetadata Instance
			{
				get { return _instance; }
			}


			public Common.Core.Entities.PropertyMetadata IntervalId = new Common.Core.Entities.PropertyMetadata("IntervalId",true, null, typeof(int), false);
			public Common.Core.Entities.PropertyMetadata IntervalName = new Common.Core.Entities.PropertyMetadata("IntervalName",true, 80, typeof(string), false);
			public Common.Core.Entities.PropertyMetadata IsBaseline = new Common.Core.Entities.PropertyMetadata("IsBaseline",true, null, typeof(bool), false);
			public Common.Core.Entities.PropertyMetadata IsFirstScreeningInterval = new Common.Core.Entities.PropertyMetadata("IsFirstScreeningInterval",true, null, typeof(bool), false);
			public Common.Core.Entities.PropertyMetadata IntervalTypeId = new Common.Core.Entities.PropertyMetadata("IntervalTypeId",true, null, typeof(int), false);
			public Common.Core.Entities.PropertyMetadata SecondsFromBaseline = new Common.Core.Entities.PropertyMetadata("SecondsFromBaseline",true, null, typeof(long), false);
			public Common.Core.Entities.PropertyMetadata MaxSecondsBeforeInterval = new Common.Core.Entities.PropertyMetadata("MaxSecondsBeforeInterval",true, null, typeof(long), false);
			public Common.Core.Entities.PropertyMetadata MaxSecondsAfterInterval = new Common.Core.Entities.PropertyMetadata("MaxSecondsAfterInterval",true, null, typeof(long), false);
			public Common.Core.Entities.PropertyMetadata DisplayOrder = new Common.Core.Entities.PropertyMetadata("DisplayOrder",true, null, typeof(double), false);
		}

		/// <summary>
		/// Returns the shared singleton; the setter discards its value.
		/// </summary>
		public ClassMetadata Metadata {
			get { return ClassMetadata.Instance; }
			set {} 
		}
		#endregion
		#region IPersistentEntity Members

		private static readonly System.Type _type = typeof(ExportMetaDataIntervalRecord);

		/// <summary>
		/// PersistenceBase override that reports the concrete record type from the static cached
		/// Type.
		/// </summary>
		public override System.Type GetEntityType()
		{
			return _type;
		}

		#endregion
	}
}
