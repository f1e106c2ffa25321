/*
 * Maps one row of dbo.Subject to a LINQ to SQL entity, the customer-level record of a person, with
 * name parts, a reference id, a deleted flag and last-update audit fields. The setters follow the
 * same pattern as ProjectSubject: skip unchanged values, notify around each write, and normalize
 * strings through StringUtils before comparing. SubjectId is a database identity, so a new entity
 * holds 0 until it is inserted. GlobalId gets a fresh GUID for each constructed instance, and that
 * GUID holds until a stored value is assigned.
 */
using CymeVik.Business.SubjectsNS;
using System;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Subjects
{
	/// <summary>
	/// This is the LINQ entity for the persisted Subject
	/// </summary>
	[Table( Name = "dbo.Subject" )]
	public class Subject : PersistenceBase, ISubject
	{
		#region meta-data support

		// Simple singleton that contains the property metadata - this is encapsulated
		// this was done to keep the same structure as the internally developed auto generator in an effort to minimize impact of changes

		public class ClassMetadata
		{
			// this is a singleton, no external code should be constructing an instance of this
			private ClassMetadata() { }

			// static singleton implementation
			static readonly ClassMetadata _instance = new ClassMetadata();
			/// <summary>
			/// Shared by every Subject through the Metadata property, so its fields act as
			/// per-class data, not per-entity data.
			/// </summary>
			public static ClassMetadata Instance
			{
				get { return _instance; }
			}

			// pre-construct the PropertyMetadata for each of the entity's properties (since they are basically read-only)
			public PropertyMetadata SubjectId = new PropertyMetadata( "SubjectId", true, null, typeof( Int32 ), false );
			public PropertyMetadata CustomerId = new PropertyMetadata( "CustomerId", true, null, typeof( Int32 ), false );
			/// <summary>
			/// The 105 matches the varchar(105) column, and true matches its NOT NULL mapping.
			/// </summary>
			public PropertyMetadata ReferenceId = new PropertyMetadata( "ReferenceId", true, 105, typeof( String ), false );
			public PropertyMetadata FirstName = new PropertyMetadata( "FirstName", false, 80, typeof( String ), false );
			public PropertyMetadata LastName = new PropertyMetadata( "LastName", false, 80, typeof( String ), false );
			/// <summary>
			/// The length of 1 matches the char(1) column.
			/// </summary>
			public PropertyMetadata MiddleInitial = new PropertyMetadata( "MiddleInitial", false, 1, typeof( String ), false );
			public PropertyMetadata GlobalId = new PropertyMetadata( "GlobalId", true, null, typeof( Guid ), false );
			public PropertyMetadata IsDeleted = new PropertyMetadata( "IsDeleted", true, null, typeof( Boolean ), false );
			public PropertyMetadata LastUpdateUserId = new PropertyMetadata( "LastUpdateUserId", true, null, typeof( Int32 ), false );
			public PropertyMetadata LastUpdateDate = new PropertyMetadata( "LastUpdateDate", true, null, typeof( DateTime ), false );
		}
		/// <summary>
		/// Returns the same singleton for every entity.
		/// </summary>
		public ClassMetadata Metadata { get { return ClassMetadata.Instance; } }
		#endregion

		static readonly Type _type = typeof( Subject );
		/// <summary>
		/// Returns the cached typeof(Subject), so subclasses report Subject unless they override
		/// this too.
		/// </summary>
		public override Type GetEntityType()
		{
			return _type;
		}

		/// <summary>
		/// The constructor does nothing, but the _globalId initializer still runs, so each new
		/// Subject gets its own GUID.
		/// </summary>
		[DebuggerStepThrough]
		public Subject()
		{
		}

		#region Public properties, maps to a database column in this project's schema

		private int _subjectId;
		/// <summary>
		/// LINQ to SQL leaves IsDbGenerated columns out of the INSERT and writes the generated key
		/// back afterwards, so a new Subject reads 0 until it is submitted.
		/// </summary>
		[Column( Name = "SubjectId", Storage = "_subjectId", DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false )]
		public int SubjectId
		{
			get { return _subjectId; }
			set
			{
				if ((_subjectId != value))
				{
					OnPropertyChanging( "SubjectId" );
					_subjectId = value;
					OnPropertyChanged( "SubjectId" );
				}
			}
		}

		private int _customerId;
		[Column( Name = "CustomerId", Storage = "_customerId", DbType = "int NOT NULL", CanBeNull = false )]
		public int CustomerId
		{
			get { return _customerId; }
			set
			{
				if ((_customerId != value))
				{
					OnPropertyChanging( "CustomerId" );
					_customerId = value;
					OnPropertyChanged( "CustomerId" );
				}
			}
		}

		private string _referenceId;
		/// <summary>
		/// Mapped NOT NULL with CanBeNull false, so a value must be present when the row is
		/// submitted.
		/// </summary>
		[Column( Name = "ReferenceId", Storage = "_referenceId", DbType = "varchar(105) NOT NULL", CanBeNull = false )]
		public string ReferenceId
		{
			get { return _referenceId; }
			set
			{
				// Normalization happens before the comparison, so input that normalizes to the
				// current value raises no notifications.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((_referenceId != value))
				{
					OnPropertyChanging( "ReferenceId" );
					_referenceId = value;
					OnPropertyChanged( "ReferenceId" );
				}
			}
		}

		private string _firstName;
		[Column( Name = "FirstName", Storage = "_firstName", DbType = "varchar(80)" )]
		public string FirstName
		{
			get { return _firstName; }
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString( value );
				if ((_firstName != value))
				{
					OnPropertyChanging( "FirstName" );
					_firstName = value;
					OnPropertyChanged( "FirstName" );
				}
			}
		}

		private string _lastName;
		[Column( Name = "LastName", Storage = "_lastName", DbType = "varchar(80)" )]
		public string LastName
		{
			get { return _lastName; }
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString( value );
				if ((_lastName != value))
				{
					OnPropertyChanging( "LastName" );
					_lastName = value;
					OnPropertyChanged( "LastName" );
				}
			}
		}

		private string _middleInitial;
		[Column( Name = "MiddleInitial", Storage = "_middleInitial", DbType = "char(1)" )]
		public string MiddleInitial
		{
			get { return _middleInitial; }
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString( value );
				if ((_middleInitial != value))
				{
					OnPropertyChanging( "MiddleInitial" );
					_middleInitial = value;
					OnPropertyChanged( "MiddleInitial" );
				}
			}
		}

		/// <summary>
		/// The field initializer runs once per construction. Clone does not run it, so a clone
		/// keeps the original's GlobalId.
		/// </summary>
		private Guid _globalId = Guid.NewGuid();
		[Column( Name = "GlobalId", Storage = "_globalId", DbType = "uniqueidentifier NOT NULL", CanBeNull = false )]
		public Guid GlobalId
		{
			get { return _globalId; }
			set
			{
				if ((_globalId != value))
				{
					OnPropertyChanging( "GlobalId" );
					_globalId = value;
					OnPropertyChanged( "GlobalId" );
				}
			}
		}

		private bool _isDeleted;
		/// <summary>
		/// Stored as bit NOT NULL; it is false on a new instance until set.
		/// </summary>
		[Column( Name = "IsDeleted", Storage = "_isDeleted", DbType = "bit NOT NULL", CanBeNull = false )]
		public bool IsDeleted
		{
			get { return _isDeleted; }
			set
			{
				if ((_isDeleted != value))
				{
					OnPropertyChanging( "IsDeleted" );
					_isDeleted = value;
					OnPropertyChanged( "IsDeleted" );
				}
			}
		}

		private int _lastUpdateUserId;
		/// <summary>
		/// Defaults to 0 on a new instance, so callers must set it before saving for the audit
		/// column to mean anything.
		/// </summary>
		[Column( Name = "LastUpdateUserId", Storage = "_lastUpdateUserId", DbType = "int NOT NULL", CanBeNull = false )]
		public int LastUpdateUserId
		{
			get { return _lastUpdateUserId; }
			set
			{
				if ((_lastUpdateUserId != value))
				{
					OnPropertyChanging( "LastUpdateUserId" );
					_lastUpdateUserId = value;
					OnPropertyChanged( "LastUpdateUserId" );
				}
			}
		}

		private DateTime _lastUpdateDate;
		[Column( Name = "LastUpdateDate", Storage = "_lastUpdateDate", DbType = "datetime NOT NULL", CanBeNull = false )]
		public DateTime LastUpdateDate
		{
			get { return _lastUpdateDate; }
			set
			{
				if ((_lastUpdateDate != value))
				{
					OnPropertyChanging( "LastUpdateDate" );
					_lastUpdateDate = value;
					OnPropertyChanged( "LastUpdateDate" );
				}
			}
		}
		#endregion
		
		#region Additional support, RTF, DataEntry, etc.

		/// <summary>
		/// Returns false for every instance. Unlike ProjectSubject.IsInsert, it reads no field, and
		/// it is a method rather than a property.
		/// </summary>
		public bool IsInsert()
		{
			return false;
		}
		#endregion

		#region Methods for dealing with persistence and sub-classing

		/// <summary>
		/// Resets the modified flag
		/// </summary>
		public void Reset()
		{
			// Clears the flag without touching any mapped value.
			IsModified = false;
		}

		/// <summary>
		/// Use sparingly, this will do a naive copy of all the properties in the entity
		/// </summary>
		/// <returns>clone of this entity where each property has been copied</returns>
		public Subject Clone()
		{
			// Every field here is a value type or a string, so the clone's mapped values are
			// independent of the original, yet both carry the same SubjectId and GlobalId.
			return (Subject) MemberwiseClone();
		}
		#endregion
	}
}
