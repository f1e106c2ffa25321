using System.Data.Linq.Mapping;
using CymeVik.Business.Core;
using CymeVik.Business.Projects;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Queries
{
    /// <summary>
    ///   This class encapsulates a Query.    
    /// </summary>
    [Table(Name="dbo.Query")]
	public class Query : PersistenceBase
    {
        #region Metadata
        
        /// <summary>
        /// Meta Class for this entity.
        /// </summary>
        public ClassMetadata Metadata
        {
            get { return ClassMetadata.Instance; }
        }
        
        /// <summary>
        ///   This is the Meta Class for Query class.
        ///   This class contains all the simple properties of the parent class.
        /// </summary>
        public class ClassMetadata
        {                                                                                      
            /// <summary>
            /// One shared instance; the private constructor makes every entity read the same
            /// descriptors.
            /// </summary>
            public static ClassMetadata Instance
            {
                get { return _instance; }
            }
            private ClassMetadata() {}
            private static readonly ClassMetadata _instance = new ClassMetadata();
            /// <summary>
            /// The second argument is true exactly for the columns mapped NOT NULL, and Name's 250
            /// matches its varchar(250). Keep both in step with the Column attributes.
            /// </summary>
            public PropertyMetadata QueryId = new PropertyMetadata("QueryId", true, null, typeof(int));
            public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", false, null, typeof(int));
            public PropertyMetadata SubjectId = new PropertyMetadata("SubjectId", false, null, typeof(int));
            public PropertyMetadata EncounterId = new PropertyMetadata("EncounterId", false, null, typeof(int));
            public PropertyMetadata SubjectMedicationId  = new PropertyMetadata("SubjectMedicationId", false, null, typeof(int));
            public PropertyMetadata VariableIdentity = new PropertyMetadata("VariableIdentity", false, null, typeof(int));
            public PropertyMetadata Name = new PropertyMetadata("Name", true, 250, typeof(string));
            public PropertyMetadata Description = new PropertyMetadata("Description", false, 0, typeof(string));
            public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(byte[]));
        }
        #endregion
        
        #region Private Fields
        
        private int _queryId;
        private int? _projectId;
        private int? _subjectId;
        private int? _encounterId;
        private int? _subjectMedicationId;
        private int? _variableIdentity;
        private string _name;
        private string _description;
        /// <summary>
        /// Mapped on the field itself. LINQ to SQL fills it from the database and uses it as the
        /// optimistic concurrency token on update and delete. It stays null until the row has been
        /// read or inserted.
        /// </summary>
        [Column(Name = "RowVersion", Storage = "_rowVersion", DbType = "timestamp NOT NULL", IsDbGenerated = true, IsVersion = true, CanBeNull = false)]
        private System.Data.Linq.Binary _rowVersion;
        
        #endregion
        
        #region TypeWrapper
        
        /// <summary>
        /// Cached once, so a subclass instance still reports Query.
        /// </summary>
        private static readonly System.Type _type = typeof(Query);
                
        public override System.Type GetEntityType()
        {
	             return _type;
        }  
        #endregion
        
        #region Constructors
        /// <summary>
        ///   Initializes a new instance of a Query.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
		public Query()
        {
        }
 
         #endregion
        #region Public Properties

        /// <summary>
        /// Because Storage is set, LINQ to SQL writes loaded values and the generated identity
        /// straight into the field. This setter and its change notifications therefore run only for
        /// assignments made from code.
        /// </summary>
        [Column(Name="QueryId", Storage="_queryId", DbType="int NOT NULL IDENTITY", CanBeNull=false, IsPrimaryKey=true, IsDbGenerated=true)]
        public int QueryId
        {
            get { return _queryId; }
            set
            {
                // Notifications fire only on a real change; assigning the current value does
                // nothing.
                if (this._queryId != value)
                {
                    this.OnPropertyChanging("QueryId");
                    this._queryId = value;
                    // Update CHILDRENS Foreign Keys
                    UpdateChildrensPrimaryKey();
                   	this.OnPropertyChanged("QueryId");
                }
            }
        }
  
        [Column(Name="ProjectId", Storage="_projectId", DbType="int")]
        public int? ProjectId
        {
            get { return _projectId; }
            set
            {
                if (this._projectId != value)
                {
                    this.OnPropertyChanging("ProjectId");
                    this._projectId = value;
                   	this.OnPropertyChanged("ProjectId");
                }
            }
        }
  
        [Column(Name="SubjectId", Storage="_subjectId", DbType="int")]
        public int? SubjectId
        {
            get { return _subjectId; }
            set
            {
                if (this._subjectId != value)
                {
                    this.OnPropertyChanging("SubjectId");
                    this._subjectId = value;
                   	this.OnPropertyChanged("SubjectId");
                }
            }
        }
  
        [Column(Name="EncounterId", Storage="_encounterId", DbType="int")]
        public int? EncounterId
        {
            get { return _encounterId; }
            set
            {
                if (this._encounterId != value)
                {
                    this.OnPropertyChanging("EncounterId");
                    this._encounterId = value;
                   	this.OnPropertyChanged("EncounterId");
                }
            }
        }
  
        [Column(Name="SubjectMedicationId", Storage="_subjectMedicationId", DbType="int")]
        public int? SubjectMedicationId
        {
            get { return _subjectMedicationId; }
            set
            {
                if (this._subjectMedicationId != value)
                {
                    this.OnPropertyChanging("SubjectMedicationId");
                    this._subjectMedicationId = value;
                   	this.OnPropertyChanged("SubjectMedicationId");
                }
            }
        }
  
        [Column(Name="VariableIdentity", Storage="_variableIdentity", DbType="int")]
        public int? VariableIdentity
        {
            get { return _variableIdentity; }
            set
            {
                if (this._variableIdentity != value)
                {
                    this.OnPropertyChanging("VariableIdentity");
                    this._variableIdentity = value;
                   	this.OnPropertyChanged("VariableIdentity");
                }
            }
        }
  
        [Column(Name="Name", Storage="_name", DbType="varchar(250) NOT NULL", CanBeNull=false)]
        public string Name
        {
            get { return _name; }
            set
            {
                // Normalization runs before the comparison, so change tracking sees the stored
                // form rather than the raw input.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (this._name != value)
                {
                    this.OnPropertyChanging("Name");
                    this._name = value;
                   	this.OnPropertyChanged("Name");
                }
            }
        }
  
        [Column(Name="Description", Storage="_description", DbType="varchar(MAX)")]
        public string Description
        {
            get { return _description; }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (this._description != value)
                {
                    this.OnPropertyChanging("Description");
                    this._description = value;
                   	this.OnPropertyChanged("Description");
                }
            }
        }
        #endregion
        #region Persistance Methods 
        /// <summary>
        ///   Checks if Query instance already exists in the Database or if it is a new entity.
        /// </summary>
        /// <returns>
        ///   <para>true - if the entity is new and database row needs to be created. This entity has not been persisted to the database yet.</para>
        ///   <para>false - if database row already exists for this instance of this entity and this instance represent the data for that row.
        /// This entity has already been persisted to the database.</para>
        /// </returns>
        public bool IsInsert()
        {
            // Relies on _rowVersion being filled by the database. An entity built in code and
            // never saved reports true.
            return this._rowVersion == null;
        }
  
        /// <summary>
        ///   Marks current instance of the Query Entity as being a new instance.
        ///   This call will result in the generation and fetching of a new RowVersion or a TimeStamp field.
        ///   From now on the instance of this entity will be treated as an insert rather then update entity.
        ///   You can call IsInsert() method to check that condition.
        /// </summary>
        public void MarkAsNew()
        {
            // This will cause making this entity a new entity
            this._rowVersion = null;            
        }
        
        #endregion
        #region Helper Methods
        
        /// <summary>
        /// Method used to reset IsModified flag.
        /// </summary>
        public void Reset()
        {
            // Only the flag changes; property values and the row version are kept.
            IsModified = false;
        }

        #endregion
        #region Public Methods
        /// <summary>
        ///   Returns a shallow copy of the Query Object. 
        /// </summary>
        /// <returns>New instance of this entity with all the properties initialized to the same value.</returns>
        public Query Clone()
        {
            // Shallow copy: the clone shares the same row version reference. It therefore reports
            // the same IsInsert result and carries the original's concurrency token.
            Query other = (Query)this.MemberwiseClone();
            return other;
        }
        
         #endregion
        #region Update Methods
        private void UpdateChildrensPrimaryKey()
        {
        }
        #endregion       
 	}
}
