/*
 * Maps a dbo.PortalPageReference row through LINQ to SQL attributes: a link from one portal page
 * to another, keyed by both page ids, with the referenced page's code and a timestamp row version.
 * Each setter calls OnPropertyChanging and OnPropertyChanged only when the new value differs from
 * the stored one. The row version also serves as the insert marker: IsInsert treats null or
 * DefaultRowVersion as new, and MarkAsNew restores DefaultRowVersion so IsInsert reports true
 * again. ClassMetadata exposes per-column names, lengths and types through one shared instance.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Core;

namespace CymeVik.Business.Portals
{
    [Table(Name = "dbo.PortalPageReference")]
    public class PortalPageReference : PersistenceBase
    {
        #region Metadata
        public class ClassMetadata
        {
            public static ClassMetadata Instance => _instance;

            public PropertyMetadata PortalPageId = new PropertyMetadata("PortalPageId", true, null, typeof(int), false);
            public PropertyMetadata ReferencedPortalPageId = new PropertyMetadata("ReferencedPortalPageId", true, null, typeof(int), false);
            /// <summary>
            /// The length 80 matches the varchar(80) column declared on ReferencedPortalPageCode.
            /// </summary>
            public PropertyMetadata ReferencedPortalPageCode = new PropertyMetadata("ReferencedPortalPageCode", true, 80, typeof(string), false);
            public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(Binary), false);

            private ClassMetadata() { }

            /// <summary>
            /// The constructor is private, so this static field holds the only ClassMetadata
            /// instance.
            /// </summary>
            private static readonly ClassMetadata _instance = new ClassMetadata();
        }

        public ClassMetadata Metadata => ClassMetadata.Instance;
        #endregion

        #region PersistenceBase

        public override Type GetEntityType()
        {
            return _type;
        }

        private static readonly Type _type = typeof(PortalPageReference);
        #endregion

        #region Constructors
        /// <summary>
        /// Starting at DefaultRowVersion makes a freshly constructed entity count as an insert in
        /// IsInsert.
        /// </summary>
        private Binary _rowVersion = DefaultRowVersion;

        [DebuggerStepThrough]
        public PortalPageReference()
        {
        }

        #region Class Specific
        private int _portalPageId;
        /// <summary>
        /// Both PortalPageId and ReferencedPortalPageId are marked IsPrimaryKey, so together they
        /// form a composite key and a given page can reference another given page only once.
        /// </summary>
        [Column(Name = "PortalPageId", Storage = "_portalPageId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
        public int PortalPageId
        {
            get { return _portalPageId; }
            set
            {
                if (_portalPageId != value)
                {
                    OnPropertyChanging("PortalPageId");
                    _portalPageId = value;
                    OnPropertyChanged("PortalPageId");
                }
            }
        }

        private int _referencedPortalPageId;
        [Column(Name = "ReferencedPortalPageId", Storage = "_referencedPortalPageId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
        public int ReferencedPortalPageId
        {
            get { return _referencedPortalPageId; }
            set
            {
                if (_referencedPortalPageId != value)
                {
                    OnPropertyChanging("ReferencedPortalPageId");
                    _referencedPortalPageId = value;
                    OnPropertyChanged("ReferencedPortalPageId");
                }
            }
        }

        private string _referencedPortalPageCode;
        [Column(Name = "ReferencedPortalPageCode", Storage = "_referencedPortalPageCode", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string ReferencedPortalPageCode
        {
            get { return _referencedPortalPageCode; }
            set
            {
                // The value goes through StringUtils.TrimAndNullOutEmptyString before the
                // comparison, so the change check and the notifications see the normalised value,
                // not the raw input.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_referencedPortalPageCode != value)
                {
                    OnPropertyChanging("ReferencedPortalPageCode");
                    _referencedPortalPageCode = value;
                    OnPropertyChanged("ReferencedPortalPageCode");
                }
            }
        }

        /// <summary>
        /// IsDbGenerated and IsVersion let the database fill the timestamp and let LINQ to SQL use
        /// it for optimistic concurrency checks on update.
        /// </summary>
        [Column(Name = "RowVersion", Storage = "_rowVersion", DbType = "timestamp NOT NULL", IsDbGenerated = true, IsVersion = true, CanBeNull = false)]
        public Binary RowVersion
        {
            get { return _rowVersion; }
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
        
        #endregion

        #region Utility Methods

        public bool IsInsert()
        {
            return (_rowVersion == null || _rowVersion == DefaultRowVersion);
        }

        public void MarkAsNew()
        {
            // Writes the field directly, so no change notifications are raised.
            _rowVersion = DefaultRowVersion;
        }

        public void Reset()
        {
            // Clears only IsModified; field values and the row version are left as they are.
            IsModified = false;
        }

        public PortalPageReference Clone()
        {
            // MemberwiseClone is shallow, so the clone shares the same Binary and string instances
            // as the original.
            return (PortalPageReference)MemberwiseClone();
        }
        #endregion

        #endregion
    }
}
