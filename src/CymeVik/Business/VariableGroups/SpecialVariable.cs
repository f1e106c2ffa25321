/*
 * Maps one row of dbo.SpecialVariable for LINQ to SQL. The row is keyed on VariableIdentity and
 * holds a customer id, an optional project id, a special variable type id and the id and date of
 * the last update. Column setters write their backing field only on a change, wrapped in the base
 * class's OnPropertyChanging and OnPropertyChanged calls. LINQ to SQL fills the Storage fields
 * directly when loading. VariableId has no Column attribute and lives only in memory.
 * PopulateVariableId sets it and hands the same object back. ClassMetadata describes the six
 * mapped columns.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using CymeVik.Common.Core.Entities;
using CymeVik.Business.Core;

namespace CymeVik.Business.VariableGroups
{
    [Table(Name = "dbo.SpecialVariable")]
    public class SpecialVariable : CymeVik.Business.Core.PersistenceBase
    {
        /// <summary>
        /// No Column attribute, so LINQ to SQL neither loads nor saves this value. Its plain setter
        /// also raises no change notifications and does not touch IsModified.
        /// </summary>
        public int VariableId
        {
            get; set;
        }

        /// <summary>
        /// Sets VariableId on the passed object and returns that same instance rather than a copy.
        /// This lets a loaded SpecialVariable be tagged inline, for example inside a query
        /// projection. A null specialVariable throws NullReferenceException.
        /// </summary>
        public static SpecialVariable PopulateVariableId(SpecialVariable specialVariable, int variableId)
        {
            specialVariable.VariableId = variableId;

            return specialVariable;
        }

        private int _variableIdentity;

        private int _customerId;

        private int? _projectId;

        private int _specialVariableTypeId;

        private int _lastUpdateUserId;

        private DateTime _lastUpdateDate;

        public ClassMetadata Metadata { get { return ClassMetadata.Instance; } }
        /// <summary>
        /// Returns the static typeof(SpecialVariable) held in _type, whatever the runtime type of
        /// the instance.
        /// </summary>
        public override System.Type GetEntityType()
{
            return _type;
        }

        /// <summary>
        /// The debugger steps over this constructor. Unlike the Current* entities, no field
        /// initializer runs here, because SpecialVariable has no GlobalId.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public SpecialVariable()
        {
        }

        
        /// <summary>
        /// Clears only the base IsModified flag, without restoring any column value.
        /// </summary>
        public void Reset()
        {
            IsModified = false;
        }
       
        /// <summary>
        /// The shallow MemberwiseClone copies every field, the unmapped VariableId and the base
        /// class state included, so the clone matches the source exactly.
        /// </summary>
        public SpecialVariable Clone()
        {
            return (SpecialVariable)MemberwiseClone();
        }
        #region Column Properties
        /// <summary>
        /// VariableIdentity is the primary key, so rows are identified by it rather than by the
        /// in-memory VariableId.
        /// </summary>
        [Column(Name = "VariableIdentity", Storage = "_variableIdentity", IsPrimaryKey = true, CanBeNull = false, DbType = "int NOT NULL")]
        public int VariableIdentity
        {
            get { return _variableIdentity; }
            set
            {
                // The change hooks run only when the new value differs from the stored one.
                if ((_variableIdentity != value)) 
                {
                    OnPropertyChanging("VariableIdentity");
                    _variableIdentity = value;
                    OnPropertyChanged("VariableIdentity");
                }
            }
        }
        [Column(Name = "CustomerId", Storage = "_customerId", DbType = "int NOT NULL", IsPrimaryKey = false, CanBeNull = false)]
        public int CustomerId
        {
            get { return _customerId; }
            set
            {
                if ((_customerId != value)) 
                {
                    OnPropertyChanging("CustomerId");
                    _customerId = value;
                    OnPropertyChanged("CustomerId");
                }
            }
        }
        /// <summary>
        /// ProjectId is the only nullable mapped column, so a row may exist without a project.
        /// </summary>
        [Column(Name = "ProjectId", Storage = "_projectId", DbType = "int", IsPrimaryKey = false, CanBeNull = true)]
        public int? ProjectId
        {
            get { return _projectId; }
            set
            {
                if ((_projectId != value)) 
                {
                    OnPropertyChanging("ProjectId");
                    _projectId = value;
                    OnPropertyChanged("ProjectId");
                }
            }
        }
        [Column(Name = "SpecialVariableTypeId", Storage = "_specialVariableTypeId", IsPrimaryKey = false, CanBeNull = false, DbType = "int NOT NULL")]
        public int SpecialVariableTypeId
        {
            get { return _specialVariableTypeId; }
            set
            {
                if ((_specialVariableTypeId != value)) 
                {
                    OnPropertyChanging("SpecialVariableTypeId");
                    _specialVariableTypeId = value;
                    OnPropertyChanged("SpecialVariableTypeId");
                }
            }
        }
        [Column(Name = "LastUpdateUserId", Storage = "_lastUpdateUserId", IsPrimaryKey = false, CanBeNull = false, DbType = "int NOT NULL")]
        public int LastUpdateUserId
        {
            get { return _lastUpdateUserId; }
            set
            {
                if ((_lastUpdateUserId != value)) 
                {
                    OnPropertyChanging("LastUpdateUserId");
                    _lastUpdateUserId = value;
                    OnPropertyChanged("LastUpdateUserId");
                }
            }
        }
        /// <summary>
        /// The field defaults to DateTime.MinValue, which lies below the range of the SQL Server
        /// datetime type. It has to be given a real date before the row is written.
        /// </summary>
        [Column(Name = "LastUpdateDate", Storage = "_lastUpdateDate", DbType = "datetime NOT NULL", IsPrimaryKey = false, CanBeNull = false)]
        public DateTime LastUpdateDate
        {
            get { return _lastUpdateDate; }
            set
            {
                if ((_lastUpdateDate != value)) 
                {
                    OnPropertyChanging("LastUpdateDate");
                    _lastUpdateDate = value;
                    OnPropertyChanged("LastUpdateDate");
                }
            }
        }
        #endregion

        #region Child Sources
        private static readonly System.Type _type = typeof(SpecialVariable);

        public class ClassMetadata
        { 
            private ClassMetadata()
            { 
            }
            public static ClassMetadata Instance { get { return _instance; } }

            /// <summary>
            /// The second argument is true for the five columns mapped as NOT NULL and false for
            /// the nullable ProjectId.
            /// </summary>
            public CymeVik.Common.Core.Entities.PropertyMetadata VariableIdentity = new CymeVik.Common.Core.Entities.PropertyMetadata("VariableIdentity", true, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata CustomerId = new CymeVik.Common.Core.Entities.PropertyMetadata("CustomerId", true, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata ProjectId = new CymeVik.Common.Core.Entities.PropertyMetadata("ProjectId", false, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata SpecialVariableTypeId = new CymeVik.Common.Core.Entities.PropertyMetadata("SpecialVariableTypeId", true, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata LastUpdateUserId = new CymeVik.Common.Core.Entities.PropertyMetadata("LastUpdateUserId", true, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata LastUpdateDate = new CymeVik.Common.Core.Entities.PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime), false);
        
            private static readonly ClassMetadata _instance = new ClassMetadata();
        }
        #endregion
    }
}
