/*
 * Maps one row of dbo.VariableMissingValue for LINQ to SQL. The row holds two numbers,
 * MissingValueBegin and MissingValueEnd, a display name and order, and a VariableIdentity value.
 * It follows the same pattern as the group entity: fields named as column storage, setters that
 * skip same-value assignments and bracket real ones with change notifications, a shared
 * ClassMetadata singleton, and Reset and Clone helpers.
 */
using System;
using System.Diagnostics;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.VariableGroups {
	[Table( Name = "dbo.VariableMissingValue" )]
	public class VariableMissingValue : PersistenceBase {
		private int _variableMissingValueId;
		private int _variableIdentity;
		/// <summary>
		/// The properties are double while the columns are declared decimal, so LINQ to SQL
		/// converts between the two types on load and save.
		/// </summary>
		private double _missingValueBegin;
		private double _missingValueEnd;
		private string _displayName;
		private int _displayOrder;
		/// <summary>
		/// Fresh per new instance; a loaded row overwrites it through the storage field, and Clone
		/// copies it unchanged.
		/// </summary>
		private Guid _globalId = Guid.NewGuid();
		private int _lastUpdateUserId;
		private DateTime _lastUpdateDate;
		private static readonly Type _type = typeof( VariableMissingValue );

		public override Type GetEntityType()
		{
			return _type;
		}

		public ClassMetadata Metadata
		{
			get
			{
				return ClassMetadata.Instance;
			}
		}
		public class ClassMetadata {

			public static ClassMetadata Instance
			{
				get
				{
					return _instance;
				}
			}

			private static readonly ClassMetadata _instance = new ClassMetadata();

			/// <summary>
			/// Every column of this table is NOT NULL, so each second argument is true; DisplayName
			/// carries its varchar length of 120.
			/// </summary>
			public PropertyMetadata VariableMissingValueId = new PropertyMetadata("VariableMissingValueId", true, null, typeof(int), false);
			public PropertyMetadata VariableIdentity = new PropertyMetadata("VariableIdentity", true, null, typeof(int), false);
			public PropertyMetadata MissingValueBegin = new PropertyMetadata("MissingValueBegin", true, null, typeof(double), false);
			public PropertyMetadata MissingValueEnd = new PropertyMetadata("MissingValueEnd", true, null, typeof(double), false);
			public PropertyMetadata DisplayName = new PropertyMetadata("DisplayName", true, 120, typeof(string), false);
			public PropertyMetadata DisplayOrder = new PropertyMetadata("DisplayOrder", true, null, typeof(int), false);
			public PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(Guid), false);
			public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int), false);
			public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime), false);

			private ClassMetadata() {
			}
		}

		/// <summary>
		/// Leaves both bounds at 0, DisplayOrder at 0 and DisplayName null until set.
		/// </summary>
		[DebuggerStepThrough]
		public VariableMissingValue()
		{
		}

		public void Reset()
		{
			IsModified = false;
		}

		/// <summary>
		/// Shallow copy that keeps VariableMissingValueId and GlobalId, so the copy matches the
		/// source's row identity until those are changed.
		/// </summary>
		public VariableMissingValue Clone()
		{
			return (VariableMissingValue) MemberwiseClone();
		}
		
		/// <summary>
		/// Database-generated key, written back after an insert and not sent with it.
		/// </summary>
		[Column( Name = "VariableMissingValueId", Storage = "_variableMissingValueId", DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false )]
		public int VariableMissingValueId {
			get { return _variableMissingValueId; }
			set {
				if( _variableMissingValueId != value ) {
					OnPropertyChanging("VariableMissingValueId");
					_variableMissingValueId = value;
					OnPropertyChanged("VariableMissingValueId");
				}
			}
		}

		[Column( Name = "VariableIdentity", Storage = "_variableIdentity", DbType = "int NOT NULL", CanBeNull = false )]
		public int VariableIdentity {
			get { return _variableIdentity; }
			set {
				if( _variableIdentity != value ) {
					OnPropertyChanging("VariableIdentity");
					_variableIdentity = value;
					OnPropertyChanged("VariableIdentity");
				}
			}
		}

		/// <summary>
		/// No check here keeps MissingValueBegin at or below MissingValueEnd, so either bound can
		/// be set first.
		/// </summary>
		[Column( Name = "MissingValueBegin", Storage = "_missingValueBegin", DbType = "decimal NOT NULL", CanBeNull = false )]
		public double MissingValueBegin {
			get { return _missingValueBegin; }
			set {
				if( _missingValueBegin != value ) {
					OnPropertyChanging("MissingValueBegin");
					_missingValueBegin = value;
					OnPropertyChanged("MissingValueBegin");
				}
			}
		}

		[Column( Name = "MissingValueEnd", Storage = "_missingValueEnd", DbType = "decimal NOT NULL", CanBeNull = false )]
		public double MissingValueEnd {
			get { return _missingValueEnd; }
			set {
				if( _missingValueEnd != value ) {
					OnPropertyChanging("MissingValueEnd");
					_missingValueEnd = value;
					OnPropertyChanged("MissingValueEnd");
				}
			}
		}

		[Column( Name = "DisplayName", Storage = "_displayName", DbType = "varchar(120) NOT NULL", CanBeNull = false)]
		public string DisplayName {
			get { return _displayName; }
			set {
				// Input is normalized before the comparison, so an assignment whose normalized
				// form equals the stored name raises no events.
				value = StringUtils.TrimAndNullOutEmptyString( value );
				if( _displayName != value ) {
					OnPropertyChanging("DisplayName");
					_displayName = value;
					OnPropertyChanged("DisplayName");
				}
			}
		}

		[Column( Name = "DisplayOrder", Storage = "_displayOrder", DbType = "int NOT NULL", CanBeNull = false )]
		public int DisplayOrder {
			get { return _displayOrder; }
			set {
				if( _displayOrder != value ) {
					OnPropertyChanging("DisplayOrder");
					_displayOrder = value;
					OnPropertyChanged("DisplayOrder");
				}
			}
		}

		[Column( Name = "GlobalId", Storage = "_globalId", DbType = "uniqueidentifier NOT NULL", CanBeNull = false )]
		public Guid GlobalId {
			get { return _globalId; }
			set {
				if( _globalId != value ) {
					OnPropertyChanging("GlobalId");
					_globalId = value;
					OnPropertyChanged("GlobalId");
				}
			}
		}

		[Column( Name = "LastUpdateUserId", Storage = "_lastUpdateUserId", DbType = "int NOT NULL", CanBeNull = false )]
		public int LastUpdateUserId {
			get { return _lastUpdateUserId; }
			set {
				if( _lastUpdateUserId != value ) {
					OnPropertyChanging("LastUpdateUserId");
					_lastUpdateUserId = value;
					OnPropertyChanged("LastUpdateUserId");
				}
			}
		}

		/// <summary>
		/// Must be set before a save, since its default DateTime.MinValue lies before the earliest
		/// value a SQL Server datetime column accepts.
		/// </summary>
		[Column( Name = "LastUpdateDate", Storage = "_lastUpdateDate", DbType = "datetime NOT NULL", CanBeNull = false )]
		public DateTime LastUpdateDate {
			get { return _lastUpdateDate; }
			set {
				if( _lastUpdateDate != value ) {
					OnPropertyChanging("LastUpdateDate");
					_lastUpdateDate = value;
					OnPropertyChanged("LastUpdateDate");
				}
			}
		}

		/// <summary>
		/// Reads the fields directly and formats numbers with the current culture. For example, 7,
		/// -99, -90, "Refused", 1 gives "VariableIdentity: 7, MissingValueBegin: -99,
		/// MissingValueEnd: -90, DisplayName: Refused, DisplayOrder: 1".
		/// </summary>
		public override string ToString() {
			return string.Format( "VariableIdentity: {0}, MissingValueBegin: {1}, MissingValueEnd: {2}, DisplayName: {3}, DisplayOrder: {4}", _variableIdentity, _missingValueBegin, _missingValueEnd, _displayName, _displayOrder );
		}
	}
}
