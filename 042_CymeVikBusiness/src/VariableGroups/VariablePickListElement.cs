/*
 * Maps a row of dbo.VariablePickListElement onto an object for LINQ to SQL. Its columns include a
 * numeric value, a display name, optional data-entry override text, a display order and a
 * missing-value flag. The row key is a database-generated identity, separate from the
 * VariablePickListElementId and Revision columns, which are ordinary integers here. Setters
 * normalise strings, skip unchanged values and wrap real changes in the base class's changing and
 * changed calls. A shared ClassMetadata singleton lists each column's name, required flag, length
 * and CLR type. Reset clears IsModified and Clone makes a shallow copy.
 */
using System;
using System.Diagnostics;
using CymeVik.Business.Core;
using System.Data.Linq.Mapping;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.VariableGroups
{
	/// <summary>
	/// Storage on each Column lets LINQ to SQL move data through the private fields directly, so
	/// loaded values bypass the setters, their normalisation and their notifications.
	/// </summary>
	[Table(Name="dbo.VariablePickListElement")]
	public class VariablePickListElement : PersistenceBase
	{
		#region Private properties
		
		/// <summary>
		/// Before anything is loaded or set, the ints and the double are 0, IsMissingValue is
		/// false, the strings are null and the date is DateTime.MinValue.
		/// </summary>
		private int					_variablePickListElementIdentity;
		private int					_variablePickListElementId;
		private int					_revision;
		private int					_variableIdentity;
		private double				_variablePickListElementValue;
		private string				_displayName;
		private string				_dataEntryOverride;
		private int					_displayOrder;
		private bool				_isMissingValue;
		private int					_lastUpdateUserId;
		private DateTime			_lastUpdateDate;
		private Guid				_globalId;

		#endregion

		#region Public properties

		/// <summary>
		/// Returns the one shared ClassMetadata instance, the same object for every element.
		/// </summary>
		public ClassMetadata Metadata
		{ 
			get { return ClassMetadata.Instance; }
		}

		#endregion

		/// <summary>
		/// Reports the cached typeof(VariablePickListElement) held in the static _type field.
		/// </summary>
		public override Type GetEntityType()
		{
			return _type;
		}

		#region Constructors

		/// <summary>
		/// DebuggerStepThrough makes the debugger step over this empty constructor.
		/// </summary>
		[DebuggerStepThrough]
		public VariablePickListElement()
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
		/// Only the inherited IsModified flag is reset; property values are left unchanged.
		/// </summary>
		public void Reset()
		{
			IsModified		= false;
		}

		/// <summary>
		/// MemberwiseClone gives a shallow copy. With only value-type and string fields declared
		/// here, changing the copy's properties does not affect the original.
		/// </summary>
		public VariablePickListElement Clone()
		{
			VariablePickListElement c = (VariablePickListElement)	this.MemberwiseClone();
			return c;
		}

		/// <summary>
		/// This is the only primary-key column and the only database-generated one.
		/// VariablePickListElementId and Revision are not part of the key, so this mapping places
		/// no uniqueness on their pair.
		/// </summary>
		[Column(Name="VariablePickListElementIdentity", Storage="_variablePickListElementIdentity", DbType="int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public int VariablePickListElementIdentity
		{
			get { return _variablePickListElementIdentity; }
			set
			{
				if (_variablePickListElementIdentity != value)
				{
					OnPropertyChanging("VariablePickListElementIdentity");
					_variablePickListElementIdentity = value;
					UpdateChildrensPrimaryKey();
					OnPropertyChanged("VariablePickListElementIdentity");
				}
			}
		}
		/// <summary>
		/// A plain int column that is not a key in this mapping; its value comes from callers or
		/// from a loaded row.
		/// </summary>
		[Column(Name="VariablePickListElementId", Storage="_variablePickListElementId", DbType="int NOT NULL", CanBeNull=false)]
		public int VariablePickListElementId
		{
			get { return _variablePickListElementId; }
			set
			{
				if (_variablePickListElementId != value)
				{
					OnPropertyChanging("VariablePickListElementId");
					_variablePickListElementId = value;
					OnPropertyChanged("VariablePickListElementId");
				}
			}
		}
		[Column(Name="Revision", Storage="_revision", DbType="int NOT NULL", CanBeNull=false)]
		public int Revision
		{
			get { return _revision; }
			set
			{
				if (_revision != value)
				{
					OnPropertyChanging("Revision");
					_revision = value;
					OnPropertyChanged("Revision");
				}
			}
		}
		/// <summary>
		/// VariableIdentity is an ordinary int column with no navigation property in this class, so
		/// it links to another row by value only.
		/// </summary>
		[Column(Name="VariableIdentity", Storage="_variableIdentity", DbType="int NOT NULL", CanBeNull=false)]
		public int VariableIdentity
		{
			get { return _variableIdentity; }
			set
			{
				if (_variableIdentity != value)
				{
					OnPropertyChanging("VariableIdentity");
					_variableIdentity = value;
					OnPropertyChanged("VariableIdentity");
				}
			}
		}
		/// <summary>
		/// The value is a double in memory but a decimal(11,3) column in the database, which holds
		/// at most 8 digits before the point and 3 after, up to 99999999.999.
		/// </summary>
		[Column(Name="VariablePickListElementValue", Storage="_variablePickListElementValue", DbType="decimal(11,3) NOT NULL", CanBeNull=false)]
		public double VariablePickListElementValue
		{
			get { return _variablePickListElementValue; }
			set
			{
				// This is an exact double comparison. Assigning 0.1 + 0.2 over a stored 0.3 counts
				// as a change because the two doubles differ. NaN never equals itself, so
				// assigning NaN always raises the notifications.
				if (_variablePickListElementValue != value)
				{
					OnPropertyChanging("VariablePickListElementValue");
					_variablePickListElementValue = value;
					OnPropertyChanged("VariablePickListElementValue");
				}
			}
		}
		[Column(Name="DisplayName", Storage="_displayName", DbType="varchar(256) NOT NULL", CanBeNull=false)]
		public string DisplayName
		{
			get { return _displayName; }
			set
			{
				// The input is normalised first, so the comparison is between the stored value and
				// the normalised input, not the raw input.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_displayName != value)
				{
					OnPropertyChanging("DisplayName");
					_displayName = value;
					OnPropertyChanged("DisplayName");
				}
			}
		}
		/// <summary>
		/// This is a nullable varchar(3000) column, the longest text column here, and its metadata
		/// entry carries a false required flag.
		/// </summary>
		[Column(Name="DataEntryOverride", Storage="_dataEntryOverride", DbType="varchar(3000)")]
		public string DataEntryOverride
		{
			get { return _dataEntryOverride; }
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_dataEntryOverride != value)
				{
					OnPropertyChanging("DataEntryOverride");
					_dataEntryOverride = value;
					OnPropertyChanged("DataEntryOverride");
				}
			}
		}
		/// <summary>
		/// This class does no range or uniqueness check on DisplayOrder; any int is accepted.
		/// </summary>
		[Column(Name="DisplayOrder", Storage="_displayOrder", DbType="int NOT NULL", CanBeNull=false)]
		public int DisplayOrder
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
		/// <summary>
		/// A bool in memory, mapped to a tinyint column; the metadata entry reports Boolean, the
		/// CLR type, not the database type.
		/// </summary>
		[Column(Name="IsMissingValue", Storage="_isMissingValue", DbType="tinyint NOT NULL", CanBeNull=false)]
		public bool IsMissingValue
		{
			get { return _isMissingValue; }
			set
			{
				if (_isMissingValue != value)
				{
					OnPropertyChanging("IsMissingValue");
					_isMissingValue = value;
					OnPropertyChanged("IsMissingValue");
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

		private static readonly Type _type = typeof(VariablePickListElement);
		#endregion
		#region Metadata
		/// <summary>
		/// Singleton: the private constructor blocks outside creation and _instance is created once
		/// when the type initialises.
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
			/// (null otherwise), and the CLR type. The value entry reports Double with no length
			/// even though its column is decimal(11,3).
			/// </summary>
			public PropertyMetadata	VariablePickListElementIdentity = new PropertyMetadata("VariablePickListElementIdentity", true, null, typeof(Int32));
			public PropertyMetadata	VariablePickListElementId = new PropertyMetadata("VariablePickListElementId", true, null, typeof(Int32));
			public PropertyMetadata	Revision = new PropertyMetadata("Revision", true, null, typeof(Int32));
			public PropertyMetadata	VariableIdentity = new PropertyMetadata("VariableIdentity", true, null, typeof(Int32));
			public PropertyMetadata	VariablePickListElementValue = new PropertyMetadata("VariablePickListElementValue", true, null, typeof(Double));
			public PropertyMetadata	DisplayName = new PropertyMetadata("DisplayName", true, 256, typeof(String));
			public PropertyMetadata	DataEntryOverride = new PropertyMetadata("DataEntryOverride", false, 3000, typeof(String));
			public PropertyMetadata	DisplayOrder = new PropertyMetadata("DisplayOrder", true, null, typeof(Int32));
			public PropertyMetadata	IsMissingValue = new PropertyMetadata("IsMissingValue", true, null, typeof(Boolean));
			public PropertyMetadata	LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(Int32));
			public PropertyMetadata	LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime));
			public PropertyMetadata	GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(Guid));
		}
		#endregion
	}
}
