/*
 * Maps one row of dbo.SubjectVariableInProject for LINQ to SQL. The row links a project to a
 * variable through a two-column primary key and records who last updated it and when. Each column
 * setter writes its backing field only when the value changes, calling the base class's
 * OnPropertyChanging and OnPropertyChanged around the write. LINQ to SQL loads rows into the named
 * Storage fields directly. The shared ClassMetadata singleton lists the four mapped columns.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using CymeVik.Common.Core.Entities;
using CymeVik.Business.Core;

namespace CymeVik.Business.VariableGroups
{
    [Table(Name = "dbo.SubjectVariableInProject")]
    public class SubjectVariableInProject : CymeVik.Business.Core.PersistenceBase
    {
        private int _projectId;

        private int _variableId;

        private int _lastUpdateUserId;

        private DateTime _lastUpdateDate;

        /// <summary>
        /// Returns the one static ClassMetadata instance for every SubjectVariableInProject object.
        /// </summary>
        public ClassMetadata Metadata { get { return ClassMetadata.Instance; } }
        /// <summary>
        /// Returns the cached static typeof(SubjectVariableInProject) rather than GetType(), so a
        /// derived instance that does not override this still reports this type.
        /// </summary>
        public override System.Type GetEntityType()
{
            return _type;
        }

        /// <summary>
        /// The debugger steps over this empty constructor. Every field starts at its default (0 or
        /// DateTime.MinValue) until it is set or loaded.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public SubjectVariableInProject()
        {
        }

        
        /// <summary>
        /// Clears only the base IsModified flag.
        /// </summary>
        public void Reset()
        {
            IsModified = false;
        }
       
        /// <summary>
        /// MemberwiseClone copies every field, the base class's included. The clone therefore holds
        /// the same ProjectId and VariableId key pair as the source.
        /// </summary>
        public SubjectVariableInProject Clone()
        {
            return (SubjectVariableInProject)MemberwiseClone();
        }
        #region Column Properties
        /// <summary>
        /// ProjectId and VariableId together form the primary key, so one row exists for each
        /// project and variable pair. Changing either value changes which link the object stands
        /// for.
        /// </summary>
        [Column(Name = "ProjectId", Storage = "_projectId", IsPrimaryKey = true, CanBeNull = false, DbType = "int NOT NULL")]
        public int ProjectId
        {
            get { return _projectId; }
            set
            {
                // Equal assignments return early, so the change notifications fire only for a new
                // ProjectId.
                if ((_projectId != value)) 
                {
                    OnPropertyChanging("ProjectId");
                    _projectId = value;
                    OnPropertyChanged("ProjectId");
                }
            }
        }
        [Column(Name = "VariableId", Storage = "_variableId", IsPrimaryKey = true, CanBeNull = false, DbType = "int NOT NULL")]
        public int VariableId
        {
            get { return _variableId; }
            set
            {
                if ((_variableId != value)) 
                {
                    OnPropertyChanging("VariableId");
                    _variableId = value;
                    OnPropertyChanged("VariableId");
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
        /// Defaults to DateTime.MinValue, below the SQL Server datetime range, so it has to be set
        /// before the row is written.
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

        private static readonly System.Type _type = typeof(SubjectVariableInProject);

        public class ClassMetadata
        { 
            private ClassMetadata()
            { 
            }
            public static ClassMetadata Instance { get { return _instance; } }

            /// <summary>
            /// The second argument is true for all four columns, each of them mapped as NOT NULL.
            /// </summary>
            public CymeVik.Common.Core.Entities.PropertyMetadata ProjectId = new CymeVik.Common.Core.Entities.PropertyMetadata("ProjectId", true, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata VariableId = new CymeVik.Common.Core.Entities.PropertyMetadata("VariableId", true, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata LastUpdateUserId = new CymeVik.Common.Core.Entities.PropertyMetadata("LastUpdateUserId", true, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata LastUpdateDate = new CymeVik.Common.Core.Entities.PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime), false);
        
            private static readonly ClassMetadata _instance = new ClassMetadata();
        }
        #endregion
    }
}
