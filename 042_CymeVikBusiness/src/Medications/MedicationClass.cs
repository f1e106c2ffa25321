/*
 * Maps a row of dbo.MedicationClass onto an object for LINQ to SQL. Its columns are a
 * database-generated integer key, a customer id, a required name, an optional description, two
 * audit columns and a Guid. Setters normalise strings, ignore unchanged values and bracket each
 * real change with the base class's changing and changed calls. Column descriptions live in a
 * shared ClassMetadata singleton returned by Metadata. Reset clears IsModified and Clone makes a
 * shallow copy.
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
	/// Each Column attribute names a Storage field, so LINQ to SQL fills and reads those fields
	/// directly, skipping the setters and their normalisation.
	/// </summary>
	[Table(Name="dbo.MedicationClass")]
	public class MedicationClass : PersistenceBase
	{
		#region Private properties
		
		private int				_medicationClassId;
		private int				_customerId;
		private string			_medicationClassName;
		private string			_description;
		private int				_lastUpdateUserId;
		private DateTime		_lastUpdateDate;
		private Guid			_globalId;

		#endregion

		#region Public properties

		/// <summary>
		/// Every instance returns the same ClassMetadata object; none of the metadata belongs to
		/// one entity.
		/// </summary>
		public ClassMetadata Metadata
		{ 
			get { return ClassMetadata.Instance; }
		}

		#endregion

		/// <summary>
		/// Returns the cached typeof(MedicationClass) from _type instead of calling GetType.
		/// </summary>
		public override Type GetEntityType()
		{
			return _type;
		}

		#region Constructors

		[DebuggerStepThrough]
		public MedicationClass()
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
		/// Sets the inherited IsModified flag back to false without touching any property value.
		/// </summary>
		public void Reset()
		{
			IsModified		= false;
		}

		/// <summary>
		/// This is a shallow copy made by MemberwiseClone. The fields declared here are value types
		/// or strings, so the copy can be edited without affecting this instance.
		/// </summary>
		public MedicationClass Clone()
		{
			MedicationClass c = (MedicationClass)	this.MemberwiseClone();
			return c;
		}

		/// <summary>
		/// Identity key: the database chooses the value on insert, and a fresh instance holds 0
		/// until the key is set or written back.
		/// </summary>
		[Column(Name="MedicationClassId", Storage="_medicationClassId", DbType="int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public int MedicationClassId
		{
			get { return _medicationClassId; }
			set
			{
				// The inequality guard means that assigning the current value raises no changing
				// or changed call.
				if (_medicationClassId != value)
				{
					OnPropertyChanging("MedicationClassId");
					_medicationClassId = value;
					UpdateChildrensPrimaryKey();
					OnPropertyChanged("MedicationClassId");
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
		/// The column is varchar(80) NOT NULL; its metadata entry repeats the 80 limit with a true
		/// required flag.
		/// </summary>
		[Column(Name="MedicationClassName", Storage="_medicationClassName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string MedicationClassName
		{
			get { return _medicationClassName; }
			set
			{
				// The value is normalised before the comparison, so input that normalises to the
				// current name counts as unchanged.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_medicationClassName != value)
				{
					OnPropertyChanging("MedicationClassName");
					_medicationClassName = value;
					OnPropertyChanged("MedicationClassName");
				}
			}
		}
		/// <summary>
		/// This is a nullable varchar(500) column, and its metadata entry is the only one in this
		/// class with a false required flag.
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

		private static readonly Type _type = typeof(MedicationClass);
		#endregion
		#region Metadata
		/// <summary>
		/// Singleton built from a private constructor and a static readonly instance created once
		/// at type initialisation.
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
			/// The arguments are the column name, true for NOT NULL columns, the varchar length
			/// (null for non-strings), and the CLR type.
			/// </summary>
			public PropertyMetadata	MedicationClassId = new PropertyMetadata("MedicationClassId", true, null, typeof(Int32));
			public PropertyMetadata	CustomerId = new PropertyMetadata("CustomerId", true, null, typeof(Int32));
			public PropertyMetadata	MedicationClassName = new PropertyMetadata("MedicationClassName", true, 80, typeof(String));
			public PropertyMetadata	Description = new PropertyMetadata("Description", false, 500, typeof(String));
			public PropertyMetadata	LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(Int32));
			public PropertyMetadata	LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime));
			public PropertyMetadata	GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(Guid));
		}
		#endregion
	}
}
