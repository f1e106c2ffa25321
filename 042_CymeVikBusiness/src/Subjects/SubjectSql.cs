/*
 * Maps the dbo.Subject table to a LINQ to SQL entity with column-backed properties and a singleton
 * metadata object that describes the same columns. Each property setter compares the incoming
 * value with its backing field. Only on a change does it raise a changing notification, write the
 * field and raise a changed notification. The string setters first pass the value through
 * StringUtils.TrimAndNullOutEmptyString, so both the comparison and the stored value use that
 * normalized form. Each column names its field as Storage, so LINQ to SQL fills the fields
 * directly when loading rows and skips the setters and their notifications.
 */
using System; 
using System.Data; 
using System.Data.Linq; 
using System.Data.Linq.Mapping; 
using System.Diagnostics; 
using CymeVik.Business.Core; 
using CymeVik.Common.Core; 
using CymeVik.Common.Core.Entities; 
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Subjects
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name = "dbo.Subject")]
	public class Subject : PersistenceBase
	{
		/// <summary>
		/// Shared by all instances and returned by GetEntityType.
		/// </summary>
		private static readonly Type _type = typeof (Subject);
		public bool IsInsert()
		{
			return false;
		}
		/// <summary>
		/// Returns the one shared ClassMetadata for every Subject, so its entries describe the type
		/// as a whole rather than this row.
		/// </summary>
		public ClassMetadata Metadata
		{
			get { return ClassMetadata.Instance; }
		}
		
		private int _subjectId;
		
		private int _customerId;
		
		private string _referenceId;
		
		private string _name1;
		
		private string _name2;
		
		private string _middleInitial;

		private int _lastUpdateUserId;

		private DateTime _lastUpdateDate;
		
		
    
		public override Type GetEntityType()
		{
			return _type;
		}

		[global::System.Diagnostics.DebuggerStepThrough()]
		public Subject()
		{
		}
		
		/// <summary>
		/// Clears only the modified flag inherited from PersistenceBase and leaves every field
		/// value as it is.
		/// </summary>
		public void Reset()
		{
			IsModified = false;
		}
		
		/// <summary>
		/// MemberwiseClone makes a shallow copy without going through the setters, so no change
		/// notifications are raised; the Subject's own fields are ints, strings and a DateTime, so
		/// the copy shares no mutable Subject state with its source.
		/// </summary>
		public Subject Clone()
		{
			var copy = (Subject)MemberwiseClone();
			return copy;
		}

		/// <summary>
		/// IsDbGenerated with an IDENTITY column tells LINQ to SQL that the database assigns this
		/// key on insert and that the generated value is written back to the entity afterwards.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute
			(Name="SubjectId", Storage="_subjectId", 
			DbType="int NOT NULL IDENTITY", IsPrimaryKey=true, 
			IsDbGenerated=true, CanBeNull=false
			)]
		public int SubjectId
		{
			get { return _subjectId; }
			set
			{
				if ((this._subjectId != value))
				{
					// The changing notification fires while the old value is still in the field
					// and the changed notification fires after the write, so listeners observe
					// both states in order.
					this.OnPropertyChanging("SubjectId");
					this._subjectId = value;
					this.UpdateChildrensPrimaryKey();
					this.OnPropertyChanged("SubjectId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute
			(Name="CustomerId", Storage="_customerId", 
		     DbType="int NOT NULL", CanBeNull=false
			)]
		public int CustomerId
		{
			get { return _customerId; }
			set
			{
				if ((this._customerId != value))
				{
					this.OnPropertyChanging("CustomerId");
					this._customerId = value;
					this.OnPropertyChanged("CustomerId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute
			(Name="ReferenceId", Storage="_referenceId", 
			DbType="varchar(80) NOT NULL", CanBeNull=false
			)]
		public string ReferenceId
		{
			get { return this._referenceId; }
			set
			{
                // The value is replaced by its normalized form before the comparison, so an
                // assignment that normalizes to the value already stored changes nothing and
                // raises no notifications.
                value = StringUtils.TrimAndNullOutEmptyString(value); 
				if ((this._referenceId != value))
				{
					this.OnPropertyChanging("ReferenceId");
					this._referenceId = value;
					this.OnPropertyChanged("ReferenceId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute
			(Name="Name1", Storage="_name1", DbType="varchar(80)"
			)]
		public string Name1
		{
			get { return this._name1; }
			set
			{
                value = StringUtils.TrimAndNullOutEmptyString(value); 
				if ((this._name1 != value))
				{
					this.OnPropertyChanging("Name1");
					this._name1 = value;
					this.OnPropertyChanged("Name1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute
			(Name="Name2", Storage="_name2", DbType="varchar(80)"
			)]
		public string Name2
		{
			get { return this._name2; }
			set
			{
                value = StringUtils.TrimAndNullOutEmptyString(value); 
				if ((this._name2 != value))
				{
					this.OnPropertyChanging("Name2");
					this._name2 = value;
					this.OnPropertyChanged("Name2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute
			(Name="MiddleInitial", Storage="_middleInitial", 
			DbType="char(1)")]
		public string MiddleInitial
		{
			// The column is char(1) and the metadata gives a maximum length of 1.
			get { return this._middleInitial; }
			set
			{
                value = StringUtils.TrimAndNullOutEmptyString(value); 
				if ((this._middleInitial != value))
				{
					this.OnPropertyChanging("MiddleInitial");
					this._middleInitial = value;
					this.OnPropertyChanged("MiddleInitial");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute
			(Name="LastUpdateUserId", Storage="_lastUpdateUserId", 
			DbType="int NOT NULL", CanBeNull=false
			)]
		public int LastUpdateUserId
		{
			get { return this._lastUpdateUserId; }
			set
			{
				if ((this._lastUpdateUserId != value))
				{
					this.OnPropertyChanging("LastUpdateUserId");
					this._lastUpdateUserId = value;
					this.OnPropertyChanged("LastUpdateUserId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute
			(Name="LastUpdateDate", Storage="_lastUpdateDate", 
			DbType="datetime NOT NULL", CanBeNull=false
			)]
		public DateTime LastUpdateDate
		{
			get { return this._lastUpdateDate; }
			set
			{
				if ((this._lastUpdateDate != value))
				{
					this.OnPropertyChanging("LastUpdateDate");
					this._lastUpdateDate = value;
					this.OnPropertyChanged("LastUpdateDate");
				}
			}
		}

		private void UpdateChildrensPrimaryKey()
		{
		}
		
		/// <summary>
		/// The private constructor and the static readonly instance keep exactly one ClassMetadata.
		/// Each PropertyMetadata takes the property name, a flag that is true for the columns
		/// mapped NOT NULL, a maximum length matching the varchar or char size (null for non-string
		/// columns), and the CLR type.
		/// </summary>
		public class ClassMetadata
		{
			private static readonly ClassMetadata _instance = new ClassMetadata();
			private ClassMetadata() { }
            public static ClassMetadata Instance { get { return _instance; } }
			
			public PropertyMetadata SubjectId = new PropertyMetadata("SubjectId", true, null, typeof (int));
			
			public PropertyMetadata CustomerId = new PropertyMetadata("CustomerId", true, null, typeof (int));
			
			public PropertyMetadata ReferenceId = new PropertyMetadata("ReferenceId", true, 80, typeof (string));
			
			public PropertyMetadata Name1 = new PropertyMetadata("Name1", false, 80, typeof (string));
			
			public PropertyMetadata Name2 = new PropertyMetadata("Name2", false, 80, typeof (string));
			
			public PropertyMetadata MiddleInitial = 
				new PropertyMetadata("MiddleInitial", false, 1, typeof (string));

            public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof (int));

			public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof (DateTime));
		}
	}
}
