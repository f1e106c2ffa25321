/*
 * Maps one row of dbo.Site for LINQ to SQL: a site under a CustomerId, with code, name,
 * description, address, a GUID, last-update stamps and a timestamp row version used as the
 * concurrency check. A new object starts with a fresh GlobalId and the DefaultRowVersion marker.
 * IsInsert reads that marker to tell an unsaved object from one carrying a database row version,
 * and MarkAsNew puts the marker back. Setters raise change calls only when the value differs, and
 * OnLoaded captures SiteCode into SiteCodeOriginal as a baseline. The static constructor
 * overwrites the SiteCode length in the shared ClassMetadata.
 */
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace CymeVik.Business.Security
{
    [Table(Name = "dbo.Site")]
    public class Site : PersistenceBase
    {
        #region Internal Fields
        /// <summary>
        /// Runs before the first Site instance is created or a Site static member is used, and
        /// replaces the 80 from the SiteCode metadata initializer with EntityConstants.Code.Length.
        /// Reading Site.ClassMetadata.Instance directly does not trigger it, because the nested
        /// class has its own type initializer; until Site itself is touched, the metadata still
        /// reports 80. The Column attribute's varchar(80) is not changed.
        /// </summary>
        static Site()
        {
            ClassMetadata.Instance.SiteCode.Length = EntityConstants.Code.Length;
        }

        private static readonly Type _type = typeof(Site);
        #endregion

        #region Public Properties

        public ClassMetadata Metadata { get { return ClassMetadata.Instance; } }

        /// <summary>
        /// Unmapped because it has no Column attribute, so it is neither loaded nor saved, and its
        /// setter raises no notifications.
        /// </summary>
        public bool IsInUse { get; set; }

        public override Type GetEntityType()
        {
            return _type;
        }

        #endregion
        private int _siteId;
        private int _customerId;
        private string _siteCode;
        private string _siteName;
        private string _description;
        private string _address;
        /// <summary>
        /// Each new Site gets its own GUID at construction. Loading a row replaces it through the
        /// storage field, and Clone copies it unchanged, so a clone shares the original's GlobalId.
        /// </summary>
        private Guid _globalId = Guid.NewGuid();
        private int _lastUpdateUserId;
        private DateTime _lastUpdateDate;
        /// <summary>
        /// Starts at the DefaultRowVersion marker, which makes IsInsert true for a newly
        /// constructed Site until a database row version replaces it.
        /// </summary>
        private Binary _rowVersion = DefaultRowVersion;

        [DebuggerStepThrough]
        public Site() { }

        /// <summary>
        /// Binary's == compares contents, so any row version equal to DefaultRowVersion counts as
        /// new, and so does null. A timestamp read back from the database makes this return false.
        /// </summary>
        public bool IsInsert()
        {
            return _rowVersion == null || _rowVersion == DefaultRowVersion;
        }

        /// <summary>
        /// Writes the field directly rather than through RowVersion, so no change calls are raised;
        /// afterwards IsInsert returns true. This is useful, for example, on a Clone, whose copied
        /// row version would otherwise make it look loaded.
        /// </summary>
        public void MarkAsNew()
        {
            _rowVersion = DefaultRowVersion;
        }

        /// <summary>
        /// Clears only IsModified. Values, SiteCodeOriginal and the row version are left alone.
        /// </summary>
        public void Reset()
        {
            IsModified = false;
        }

        /// <summary>
        /// Shallow copy: SiteId, GlobalId, the RowVersion Binary reference, SiteCodeOriginal and
        /// IsInUse all carry over. Call MarkAsNew on the copy if it has to count as an insert.
        /// </summary>
        public Site Clone()
        {
            return (Site)MemberwiseClone();
        }

        /// <summary>
        /// Database-generated identity. Together with RowVersion, it is one of the values the
        /// database fills in on insert rather than taking them from this object.
        /// </summary>
        [Column(Name = "SiteId", Storage = "_siteId", DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
        public int SiteId
        {
            get
            {
                return _siteId;
            }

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

        [Column(Name = "CustomerId", Storage = "_customerId", DbType = "int NOT NULL", CanBeNull = false)]
        public int CustomerId
        {
            get
            {
                return _customerId;
            }

            set
            {
                if (_customerId != value)
                {
                    OnPropertyChanging("CustomerId");
                    _customerId = value;
                    OnPropertyChanged("CustomerId");
                }
            }
        }

        [Column(Name = "SiteCode", Storage = "_siteCode", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string SiteCode
        {
            get
            {
                return _siteCode;
            }

            set
            {
                // Only values assigned through this setter pass through the helper. Rows loaded
                // through the _siteCode storage field skip it, so OnLoaded copies the stored form
                // unchanged into SiteCodeOriginal.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_siteCode != value)
                {
                    OnPropertyChanging("SiteCode");
                    _siteCode = value;
                    OnPropertyChanged("SiteCode");
                }
            }
        }

        [Column(Name = "SiteName", Storage = "_siteName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string SiteName
        {
            get
            {
                return _siteName;
            }

            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_siteName != value)
                {
                    OnPropertyChanging("SiteName");
                    _siteName = value;
                    OnPropertyChanged("SiteName");
                }
            }
        }

        [Column(Name = "Description", Storage = "_description", DbType = "varchar(500)")]
        public string Description
        {
            get
            {
                return _description;
            }

            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_description != value)
                {
                    OnPropertyChanging("Description");
                    _description = value;
                    OnPropertyChanged("Description");
                }
            }
        }

        [Column(Name = "Address", Storage = "_address", DbType = "varchar(2000)")]
        public string Address
        {
            get
            {
                return _address;
            }

            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_address != value)
                {
                    OnPropertyChanging("Address");
                    _address = value;
                    OnPropertyChanged("Address");
                }
            }
        }

        [Column(Name = "GlobalId", Storage = "_globalId", DbType = "uniqueidentifier NOT NULL", CanBeNull = false)]
        public Guid GlobalId
        {
            get
            {
                return _globalId;
            }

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

        [Column(Name = "LastUpdateUserId", Storage = "_lastUpdateUserId", DbType = "int NOT NULL", CanBeNull = false)]
        public int LastUpdateUserId
        {
            get
            {
                return _lastUpdateUserId;
            }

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
            get
            {
                return _lastUpdateDate;
            }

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

        /// <summary>
        /// IsVersion makes this timestamp the concurrency check for updates, and IsDbGenerated
        /// means the database supplies it. The setter is public, so assigning DefaultRowVersion
        /// here has the same effect on IsInsert as MarkAsNew, but it also raises notifications.
        /// </summary>
        [Column(Name = "RowVersion", Storage = "_rowVersion", DbType = "timestamp NOT NULL", IsDbGenerated = true, IsVersion = true, CanBeNull = false)]
        public Binary RowVersion
        {
            get
            {
                return _rowVersion;
            }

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

        /// <summary>
        /// Copies the current SiteCode into SiteCodeOriginal. Comparing the two afterwards shows
        /// whether SiteCode has been changed since this call.
        /// </summary>
        private void OnLoaded()
        {
            SiteCodeOriginal = SiteCode;
        }

        /// <summary>
        /// Plain auto-property, neither mapped nor notified. It holds whatever OnLoaded or a caller
        /// last put in it.
        /// </summary>
        public string SiteCodeOriginal { get; set; }

        /// <summary>
        /// Single shared description of the mapped columns. One entry here is changed at start-up
        /// by Site's static constructor, which depends on these fields not being readonly.
        /// </summary>
        public class ClassMetadata
        {
            #region Public Properties

            public static ClassMetadata Instance
            {
                get
                {
                    return _instance;
                }
            }

            #endregion Public Properties

            #region Public Fields

            /// <summary>
            /// The second argument matches the NOT NULL columns and the third the varchar lengths:
            /// Description is false/500 and Address is false/2000. SiteCode's 80 is only a starting
            /// value, which the static constructor overwrites.
            /// </summary>
            public PropertyMetadata SiteId = new PropertyMetadata("SiteId", true, null, typeof(Int32), false);
            public PropertyMetadata CustomerId = new PropertyMetadata("CustomerId", true, null, typeof(Int32), false);
            public PropertyMetadata SiteCode = new PropertyMetadata("SiteCode", true, 80, typeof(String), false);
            public PropertyMetadata SiteName = new PropertyMetadata("SiteName", true, 80, typeof(String), false);
            public PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(String), false);
            public PropertyMetadata Address = new PropertyMetadata("Address", false, 2000, typeof(String), false);
            public PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(Guid), false);
            public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(Int32), false);
            public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime), false);
            public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(Binary), false);

            #endregion Public Fields

            #region Private Constructors

            private ClassMetadata() { }

            #endregion Private Constructors

            #region Private Fields

            private static readonly ClassMetadata _instance = new ClassMetadata();

            #endregion Private Fields
        }
    }
}
