/*
 * Maps a dbo.DefaultPortal row that ties a project to a portal, using LINQ to SQL attributes on
 * top of PersistenceBase change tracking. ProjectId is the only primary key column, so the table
 * holds at most one row per project. Each setter raises change events only when the value differs.
 * The database stamps the row version, which drives both IsInsert and concurrency checks.
 * ClassMetadata is one shared description of the three columns.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using System.Diagnostics;

namespace CymeVik.Business.Portals
{

    [Table(Name = "dbo.DefaultPortal")]
    public class DefaultPortal : PersistenceBase
    {
        public DefaultPortal.ClassMetadata Metadata { get { return DefaultPortal.ClassMetadata.Instance; } }
        public override Type GetEntityType() { return _type; }

        [DebuggerStepThrough]
        public DefaultPortal() { }

        /// <summary>
        /// One shared instance; its public fields are mutable, so any change made to them is seen
        /// through every DefaultPortal.Metadata.
        /// </summary>
        public class ClassMetadata
        {
            public static ClassMetadata Instance { get { return _instance; } }
            public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(int), false);
            public PropertyMetadata PortalId = new PropertyMetadata("PortalId", true, null, typeof(int), false);
            public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(Binary), false);
            private ClassMetadata() { }
            static readonly ClassMetadata _instance = new ClassMetadata();
        }
        private static readonly Type _type = typeof(DefaultPortal);
        private int _projectId;
        private int _portalId;
        /// <summary>
        /// Starting at DefaultRowVersion makes a newly constructed entity report IsInsert as true
        /// until the database supplies a real timestamp.
        /// </summary>
        private Binary _rowVersion = DefaultRowVersion;
        public bool IsInsert()
        {
            // A null or default version means the row has not been stored yet; the version column
            // is database-generated and read back after an insert, so this then turns false.
            return _rowVersion == null || _rowVersion == DefaultRowVersion;
        }
        public void MarkAsNew()
        {
            _rowVersion = DefaultRowVersion;
        }
        public void Reset()
        {
            IsModified = false;
        }
        public DefaultPortal Clone()
        {
            // MemberwiseClone is shallow: the copy shares the same Binary row version object, so
            // both instances report the same IsInsert state.
            var clone = (DefaultPortal)MemberwiseClone();
            return clone;
        }

        [Column(Name = "ProjectId", Storage = "_projectId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
        public int ProjectId
        {
            get { return (_projectId); }
            set
            {
                if (_projectId != value)
                {
                    OnPropertyChanging("ProjectId");
                    _projectId = value;
                    OnPropertyChanged("ProjectId");
                }
            }
        }

        [Column(Name = "PortalId", Storage = "_portalId", DbType = "int NOT NULL", CanBeNull = false)]
        public int PortalId
        {
            get { return (_portalId); }
            set
            {
                if (_portalId != value)
                {
                    OnPropertyChanging("PortalId");
                    _portalId = value;
                    OnPropertyChanged("PortalId");
                }
            }
        }

        [Column(Name = "RowVersion", Storage = "_rowVersion", DbType = "timestamp NOT NULL", IsDbGenerated = true, IsVersion = true, CanBeNull = false)]
        public Binary RowVersion
        {
            get { return (_rowVersion); }
            set
            {
                if (_rowVersion != value)
                {
                    OnPropertyChanging("RowVersion");
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }
    }
}
