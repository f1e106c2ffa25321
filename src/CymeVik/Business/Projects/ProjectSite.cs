/*
 * Maps one row of the dbo.ProjectSite table to an object through LINQ to SQL Column attributes,
 * with ProjectId and SiteId together forming the primary key. Each property setter compares the
 * new value with its backing field and calls the base class's OnPropertyChanging and
 * OnPropertyChanged hooks only when the value actually differs. A singleton ClassMetadata
 * describes each mapped property for code that needs column information without reflection. Create
 * builds an instance with only the key set, while Clone and Reset work on existing instances.
 */
using System;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Projects
{
    /// <summary>
    /// Represents a site within a project/study.  Contains information specific to a site.
    /// </summary>
    [Table(Name = "dbo.ProjectSite")]
    public class ProjectSite : PersistenceBase
    {
        /// <summary>
        /// Backing fields named in each Column attribute's Storage, so LINQ to SQL can write them
        /// directly without going through the setters.
        /// </summary>
        private int _projectId;
        private int _siteId;
        private bool _forAnonymousDataEntry;
        private int _subjectSequence;
        private int? _maxEnrollment;
        private int _lastUpdateUserId;
        private DateTime _lastUpdateDate;

        #region Metadata
        public ClassMetadata Metadata { get { return ClassMetadata.Instance; } }

        public class ClassMetadata
        {
            private ClassMetadata() {}

            public static ClassMetadata Instance { get { return _instance; } }

            /// <summary>
            /// Of these descriptors, the second constructor argument is false only for
            /// MaxEnrollment, the single column mapped as nullable.
            /// </summary>
            public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(int), false);
            public PropertyMetadata SiteId = new PropertyMetadata("SiteId", true, null, typeof(int), false);
            public PropertyMetadata ForAnonymousDataEntry = new PropertyMetadata("ForAnonymousDataEntry", true, null, typeof(bool), false);
            public PropertyMetadata SubjectSequence = new PropertyMetadata("SubjectSequence", true, null, typeof(int), false);
            public PropertyMetadata MaxEnrollment = new PropertyMetadata("MaxEnrollment", false, null, typeof(int), false);
            public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int), false);
            public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime), false);
            /// <summary>
            /// Declared after the public fields but still created during type initialization, and
            /// the private constructor means Instance is the only object of this class.
            /// </summary>
            private static readonly ClassMetadata _instance = new ClassMetadata();
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Cached once per type so GetEntityType returns the same Type object on every call.
        /// </summary>
        private static readonly Type _type = typeof(ProjectSite);
        public override Type GetEntityType()
        {
            return _type;
        }

        [DebuggerStepThrough]
        public ProjectSite() { }

        public void Reset()
        {
            // Only clears the modified flag; field values stay as they are and are not rolled
            // back.
            IsModified = false;
        }

        public ProjectSite Clone()
        {
            // Shallow copy of every field, including base class fields, made without running
            // setters, so the copy raises no change notifications. The fields declared here are
            // all value types, so changing one on the copy does not affect the original.
            return (ProjectSite)MemberwiseClone();
        }
        #endregion Constructors

        #region Data members
        /// <summary>
        /// First half of the composite key; a row is identified only by ProjectId together with
        /// SiteId.
        /// </summary>
        [Column(Name = "ProjectId", Storage = "_projectId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
        public int ProjectId
        {
            get { return _projectId; }
            set
            {
                // Skips notifications when the value is unchanged, so assigning 7 to a ProjectId
                // that is already 7 raises nothing.
                if (_projectId != value)
                {
                    OnPropertyChanging("ProjectId");
                    _projectId = value;
                    OnPropertyChanged("ProjectId");
                }
            }
        }

        [Column(Name = "SiteId", Storage = "_siteId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
        public int SiteId
        {
            get { return _siteId; }
            set
            {
                if (_siteId != value)
                {
                    OnPropertyChanging("SiteId");
                    _siteId = value;
                    OnPropertyChanged("SiteId");
                }
            }
        }

        [Column(Name = "ForAnonymousDataEntry", Storage = "_forAnonymousDataEntry", DbType = "bit NOT NULL", CanBeNull = false)]
        public bool ForAnonymousDataEntry
        {
            get { return _forAnonymousDataEntry; }
            set
            {
                if (_forAnonymousDataEntry != value)
                {
                    OnPropertyChanging("ForAnonymousDataEntry");
                    _forAnonymousDataEntry = value;
                    OnPropertyChanged("ForAnonymousDataEntry");
                }
            }
        }

        [Column(Name = "SubjectSequence", Storage = "_subjectSequence", DbType = "int NOT NULL", CanBeNull = false)]
        public int SubjectSequence
        {
            get { return _subjectSequence; }
            set
            {
                if (_subjectSequence != value)
                {
                    OnPropertyChanging("SubjectSequence");
                    _subjectSequence = value;
                    OnPropertyChanged("SubjectSequence");
                }
            }
        }

        /// <summary>
        /// The only nullable column: the database type has no NOT NULL, and the property is int? to
        /// match.
        /// </summary>
        [Column(Name = "MaxEnrollment", Storage = "_maxEnrollment", DbType = "int")]
        public int? MaxEnrollment
        {
            get { return _maxEnrollment; }
            set
            {
                // Lifted comparison on int?: null against 5 counts as a change, and null against
                // null does not.
                if (_maxEnrollment != value)
                {
                    OnPropertyChanging("MaxEnrollment");
                    _maxEnrollment = value;
                    OnPropertyChanged("MaxEnrollment");
                }
            }
        }

        [Column(Name = "LastUpdateUserId", Storage = "_lastUpdateUserId", DbType = "int NOT NULL", CanBeNull = false)]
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

        [Column(Name = "LastUpdateDate", Storage = "_lastUpdateDate", DbType = "datetime NOT NULL", CanBeNull = false)]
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
        #endregion Data members

        #region Factory methods
        /// <summary>
        /// The object initializer goes through the setters, which only fire when the value differs
        /// from the default 0. For example, Create(3, 0) raises events for ProjectId only. All
        /// other fields keep their defaults, such as false for ForAnonymousDataEntry and
        /// DateTime.MinValue for LastUpdateDate.
        /// </summary>
        public static ProjectSite Create(int projectId, int siteId)
        {
            return new ProjectSite { ProjectId = projectId, SiteId = siteId };
        }
        #endregion
    }
}
