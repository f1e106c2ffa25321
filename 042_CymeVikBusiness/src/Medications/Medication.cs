/*
 * Maps one row of the dbo.Medication table onto an object for LINQ to SQL, with one private field
 * per column and one public property per field. Each property setter first normalises string
 * input, then ignores a value equal to the stored one, and wraps each real change in the base
 * class's OnPropertyChanging and OnPropertyChanged calls. A single shared ClassMetadata instance
 * describes every column by name, required flag, maximum length and CLR type, and is reached
 * through the Metadata property. Reset clears the inherited IsModified flag and Clone returns a
 * shallow field-by-field copy.
 */
using System;
using System.Diagnostics;
using CymeVik.Business.Core;
using System.Data.Linq.Mapping;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Medications
{
	/// <summary>
	/// Each Column attribute below names a Storage field, so LINQ to SQL reads and writes those
	/// private fields directly when loading and saving, bypassing the setters, their string
	/// normalisation and their change calls.
	/// </summary>
	[Table(Name="dbo.Medication")]
	public class Medication : PersistenceBase
	{
		#region Private properties
		
		/// <summary>
		/// Until a row is loaded or a property is set, the strings are null, the ints are 0 and the
		/// date is DateTime.MinValue.
		/// </summary>
		private int				_medicationId;
		private int				_customerId;
		private string			_tradeName;
		private string			_genericName;
		private string			_dataExportName;
		private string			_unitOfMeasure;
		private string			_description;
		private int				_lastUpdateUserId;
		private DateTime		_lastUpdateDate;
		private Guid			_globalId;

		#endregion

		#region Public properties

		/// <summary>
		/// Returns the process-wide ClassMetadata singleton, so every Medication shares one
		/// metadata object rather than holding its own.
		/// </summary>
		public ClassMetadata Metadata
		{ 
			get { return ClassMetadata.Instance; }
		}

		#endregion

		/// <summary>
		/// Returns the cached typeof(Medication) from _type rather than calling GetType, so an
		/// instance of a subclass would still report Medication.
		/// </summary>
		public override Type GetEntityType()
		{
			return _type;
		}

		#region Constructors

		/// <summary>
		/// DebuggerStepThrough makes the debugger step over this empty constructor instead of
		/// stopping inside it.
		/// </summary>
		[DebuggerStepThrough]
		public Medication()
		{
		}

		#endregion
		#region Casting Methods
		#endregion
		#region Indexers
		#endregion
		#region Enumerators
		#endregion
		#region Public properties

		/// <summary>
		/// Only the inherited IsModified flag is cleared; every field value and any other base
		/// state stays as it is.
		/// </summary>
		public void Reset()
		{
			IsModified		= false;
		}

		/// <summary>
		/// MemberwiseClone copies every field, including those declared in PersistenceBase; the
		/// fields declared here are value types or immutable strings, so changing the copy's
		/// properties leaves this instance unchanged.
		/// </summary>
		public Medication Clone()
		{
			Medication c = (Medication)	this.MemberwiseClone();
			return c;
		}

		/// <summary>
		/// Identity primary key: IsDbGenerated means the database picks the value on insert, and a
		/// new object holds 0 here unless it is set or LINQ to SQL writes the generated value back.
		/// </summary>
		[Column(Name="MedicationId", Storage="_medicationId", DbType="int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public int MedicationId
		{
			get { return _medicationId; }
			set
			{
				if (_medicationId != value)
				{
					OnPropertyChanging("MedicationId");
					_medicationId = value;
					UpdateChildrensPrimaryKey();
					OnPropertyChanged("MedicationId");
				}
			}
		}
		[Column(Name="CustomerId", Storage="_customerId", DbType="int NOT NULL", CanBeNull=false)]
		public int CustomerId
		{
			get { return _customerId; }
			set
			{
				if (_customerId != value)
				{
					OnPropertyChanging("CustomerId");
					_customerId = value;
					OnPropertyChanged("CustomerId");
				}
			}
		}
		/// <summary>
		/// The column is varchar(120) NOT NULL; the TradeName metadata entry repeats the 120 limit
		/// with a true required flag.
		/// </summary>
		[Column(Name="TradeName", Storage="_tradeName", DbType="varchar(120) NOT NULL", CanBeNull=false)]
		public string TradeName
		{
			get { return _tradeName; }
			set
			{
				// The input passes through StringUtils.TrimAndNullOutEmptyString before the
				// comparison, so the normalised form is what gets compared and stored. Input that
				// normalises to the current value raises no change calls.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_tradeName != value)
				{
					OnPropertyChanging("TradeName");
					_tradeName = value;
					OnPropertyChanged("TradeName");
				}
			}
		}
		[Column(Name="GenericName", Storage="_genericName", DbType="varchar(120) NOT NULL", CanBeNull=false)]
		public string GenericName
		{
			get { return _genericName; }
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_genericName != value)
				{
					OnPropertyChanging("GenericName");
					_genericName = value;
					OnPropertyChanged("GenericName");
				}
			}
		}
		[Column(Name="DataExportName", Storage="_dataExportName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string DataExportName
		{
			get { return _dataExportName; }
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_dataExportName != value)
				{
					OnPropertyChanging("DataExportName");
					_dataExportName = value;
					OnPropertyChanged("DataExportName");
				}
			}
		}
		[Column(Name="UnitOfMeasure", Storage="_unitOfMeasure", DbType="varchar(20) NOT NULL", CanBeNull=false)]
		public string UnitOfMeasure
		{
			get { return _unitOfMeasure; }
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_unitOfMeasure != value)
				{
					OnPropertyChanging("UnitOfMeasure");
					_unitOfMeasure = value;
					OnPropertyChanged("UnitOfMeasure");
				}
			}
		}
		/// <summary>
		/// Description is the only nullable string column in this class, and its metadata entry is
		/// the only one with a false second argument.
		/// </summary>
		[Column(Name="Description", Storage="_description", DbType="varchar(500)")]
		public string Description
		{
			get { return _description; }
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_description != value)
				{
					OnPropertyChanging("Description");
					_description = value;
					OnPropertyChanged("Description");
				}
			}
		}
		/// <summary>
		/// Nothing in this class assigns the audit columns LastUpdateUserId and LastUpdateDate;
		/// their values come from callers or from a loaded row.
		/// </summary>
		[Column(Name="LastUpdateUserId", Storage="_lastUpdateUserId", DbType="int NOT NULL", CanBeNull=false)]
		public int LastUpdateUserId
		{
			get { return _lastUpdateUserId; }
			set
			{
				if (_lastUpdateUserId != value)
				{
					OnPropertyChanging("LastUpdateUserId");
					_lastUpdateUserId = value;
					OnPropertyChanged("LastUpdateUserId");
				}
			}
		}
		[Column(Name="LastUpdateDate", Storage="_lastUpdateDate", DbType="datetime NOT NULL", CanBeNull=false)]
		public DateTime LastUpdateDate
		{
			get { return _lastUpdateDate; }
			set
			{
				if (_lastUpdateDate != value)
				{
					OnPropertyChanging("LastUpdateDate");
					_lastUpdateDate = value;
					OnPropertyChanged("LastUpdateDate");
				}
			}
		}
		[Column(Name="GlobalId", Storage="_globalId", DbType="uniqueidentifier NOT NULL", CanBeNull=false)]
		public Guid GlobalId
		{
			get { return _globalId; }
			set
			{
				if (_globalId != value)
				{
					OnPropertyChanging("GlobalId");
					_globalId = value;
					OnPropertyChanged("GlobalId");
				}
			}
		}
		#endregion
		#region Public methods

		#endregion

		#region Private function	
		private void UpdateChildrensPrimaryKey()
		{
		}
		#endregion

		#region TypeOf property

		private static readonly Type _type = typeof(Medication);
		#endregion
		#region Metadata
		/// <summary>
		/// This nested class is a singleton. The private constructor blocks outside creation, and
		/// the static readonly _instance is built once when the type initialises, so Instance
		/// returns the same object every time.
		/// </summary>
		public class ClassMetadata
		{
			#region Constructor

			private ClassMetadata() {}

			private static readonly ClassMetadata _instance = new ClassMetadata();

			/// <summary>
			/// Returns the instance of the class metadata
			/// </summary>
			public static ClassMetadata Instance
			{
				get
				{
					return _instance;
				}
			}

			#endregion

			/// <summary>
			/// The arguments are the column name, a flag that is true exactly for the NOT NULL
			/// columns, the varchar length for string columns (null otherwise), and the property's
			/// CLR type.
			/// </summary>
			public PropertyMetadata	MedicationId = new PropertyMetadata("MedicationId", true, null, typeof(Int32));
			public PropertyMetadata	CustomerId = new PropertyMetadata("CustomerId", true, null, typeof(Int32));
			public PropertyMetadata	TradeName = new PropertyMetadata("TradeName", true, 120, typeof(String));
			public PropertyMetadata	GenericName = new PropertyMetadata("GenericName", true, 120, typeof(String));
			public PropertyMetadata	DataExportName = new PropertyMetadata("DataExportName", true, 80, typeof(String));
			public PropertyMetadata	UnitOfMeasure = new PropertyMetadata("UnitOfMeasure", true, 20, typeof(String));
			public PropertyMetadata	Description = new PropertyMetadata("Description", false, 500, typeof(String));
			public PropertyMetadata	LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(Int32));
			public PropertyMetadata	LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime));
			public PropertyMetadata	GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(Guid));
		}
		#endregion
	}
}
