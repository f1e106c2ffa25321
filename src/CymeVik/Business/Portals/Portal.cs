/*
 * Maps a dbo.Portal row through LINQ to SQL attributes and PersistenceBase change tracking. Column
 * properties name backing fields as Storage, and LINQ to SQL fills those fields directly when
 * loading, so setter logic such as string normalization applies only to values assigned in code.
 * Each new instance gets a fresh GlobalId, the FilePath URL type and a default row version, which
 * makes IsInsert true. After loading and on Reset, Code and Fqdn are cleared when they hold the
 * text of GlobalId. The static constructor marks those two columns as optional in the shared
 * metadata.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using System.Diagnostics;

namespace CymeVik.Business.Portals
{
    [Table(Name = "dbo.Portal")]
    public class Portal : PersistenceBase
    {

        /// <summary>
        /// Returns the one shared ClassMetadata, whose Code and Fqdn entries have already been
        /// replaced by the static constructor.
        /// </summary>
        public Portal.ClassMetadata Metadata { get { return Portal.ClassMetadata.Instance; } }
        public override Type GetEntityType() { return _type; }

        /// <summary>
        /// The constructor runs OnCreated, which writes the URL type field directly, so setting the
        /// default raises no change events.
        /// </summary>
        [DebuggerStepThrough]
        public Portal() { OnCreated(); }

        public PortalUrlType PreferredUrlType
        {
            // Casts the stored integer without checking it, so an id with no matching
            // PortalUrlType member still yields an enum value.
            get { return (PortalUrlType)PreferredUrlTypeId; }
            set { PreferredUrlTypeId = (int)value; }
        }

        /// <summary>
        /// This is not a mapped column, so LINQ to SQL neither loads nor saves it; the setter flags
        /// IsModified itself instead of raising OnPropertyChanging/OnPropertyChanged, and does so
        /// only on a real change.
        /// </summary>
        public bool IsDefault { get { return _isDefault; } set { if (_isDefault != value) { _isDefault = value; IsModified = true; } } }

        /// <summary>
        /// Like PreferredUrlType, this is a plain cast over UserTypeId; setting it goes through the
        /// UserTypeId setter and its change events.
        /// </summary>
        public PortalUserType UserType { get { return (PortalUserType)UserTypeId; } set { UserTypeId = (int)value; } }

        public List<PortalPageBrokenReferencesDisplay> BrokenReferences { get; set; } // Not backed by a field


        /// <summary>
        /// Describes each column by name, a flag that is false only for nullable columns such as
        /// Description, a length matching the varchar size where one is given, and the CLR type.
        /// </summary>
        public class ClassMetadata
        {

            public static ClassMetadata Instance { get { return _instance; } }

            public PropertyMetadata PortalId = new PropertyMetadata("PortalId", true, null, typeof(int), false);
            public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(int), false);
            public PropertyMetadata SiteId = new PropertyMetadata("SiteId", true, null, typeof(int), false);
            public PropertyMetadata Code = new PropertyMetadata("Code", true, 255, typeof(string), false);
            public PropertyMetadata Name = new PropertyMetadata("Name", true, 80, typeof(string), false);
            public PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(string), false);
            public PropertyMetadata Fqdn = new PropertyMetadata("Fqdn", true, 255, typeof(string), false);
            public PropertyMetadata PreferredUrlTypeId = new PropertyMetadata("PreferredUrlTypeId", true, null, typeof(int), false);
            public PropertyMetadata UserTypeId = new PropertyMetadata("UserTypeId", true, null, typeof(int), false);
            public PropertyMetadata AllowAnonymousDataEntry = new PropertyMetadata("AllowAnonymousDataEntry", true, null, typeof(bool), false);
            public PropertyMetadata AllowRegistration = new PropertyMetadata("AllowRegistration", true, null, typeof(bool), false);
            public PropertyMetadata SendEncounterDueNotifications = new PropertyMetadata("SendEncounterDueNotifications", true, null, typeof(bool), false);
            public PropertyMetadata EnableSubjectPortal = new PropertyMetadata("EnableSubjectPortal", true, null, typeof(bool), false);
            public PropertyMetadata SubjectPortalPath = new PropertyMetadata("SubjectPortalPath", false, 255, typeof(string), false);
            public PropertyMetadata BootstrapThemeUrl = new PropertyMetadata("BootstrapThemeUrl", false, 255, typeof(string), false);
            public PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(Guid), false);
            public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(Binary), false);
            private ClassMetadata() { }
            /// <summary>
            /// Initialized before Instance first returns it, so Portal's static constructor always
            /// finds an object whose fields it can replace.
            /// </summary>
            static readonly ClassMetadata _instance = new ClassMetadata();
        }
        private static readonly Type _type = typeof(Portal);

        /// <summary>
        /// Runs once before Portal is first used and overwrites the Code and Fqdn metadata with the
        /// second argument false, even though their columns are NOT NULL; every later reader of
        /// Portal.Metadata sees these replacements.
        /// </summary>
        static Portal()
        {
            Portal.ClassMetadata.Instance.Fqdn = new PropertyMetadata("Fqdn", false, 255, typeof(string), false);
            Portal.ClassMetadata.Instance.Code = new PropertyMetadata("Code", false, 255, typeof(string), false);
        }
        /// <summary>
        /// Has no column, so it starts false on every new or loaded instance.
        /// </summary>
        private bool _isDefault = false;
        private int _portalId;
        private int _projectId;
        private int _siteId;
        private string _code;
        private string _name;
        private string _description;
        private string _fqdn;
        private int _preferredUrlTypeId;
        private int _userTypeId;
        private bool _allowAnonymousDataEntry;
        private bool _allowRegistration;
        private bool _sendEncounterDueNotifications;
        private bool _enableSubjectPortal;
        private string _subjectPortalPath;
        private string _bootstrapThemeUrl;
        /// <summary>
        /// Each construction draws a new Guid; for a loaded row, LINQ to SQL then overwrites it
        /// with the stored value through the storage field.
        /// </summary>
        private Guid _globalId = Guid.NewGuid();
        /// <summary>
        /// A default version marks the entity as not yet stored, which is what IsInsert reports.
        /// </summary>
        private Binary _rowVersion = DefaultRowVersion;
        public bool IsInsert()
        {
            // True while the version is null or still the default, and false once the database
            // stamps a timestamp after insert; for example, new Portal() gives true.
            return _rowVersion == null || _rowVersion == DefaultRowVersion;
        }
        public void MarkAsNew()
        {

            // Restores the default version so IsInsert is true again; all other fields, including
            // PortalId and GlobalId, keep their values.
            _rowVersion = DefaultRowVersion;
        }
        public void Reset()
        {
            // Clears the modified flag first, then OnReset clears Code and Fqdn when they hold the
            // GlobalId text; those writes bypass the setters, so no change events follow them.
            IsModified = false;

            OnReset();
        }
        public Portal Clone()
        {
            // Shallow copy: the BrokenReferences list and the row version Binary are the same
            // objects in both instances, so adding to the clone's list also changes the original's
            // list.
            var clone = (Portal)MemberwiseClone();
            return clone;
        }

        /// <summary>
        /// Compares against GlobalId.ToString(), the lowercase hyphenated 36-character form,
        /// ignoring case so an upper-case copy also matches; a Code equal to that text becomes
        /// null, while any other Code stays. Writing _fqdn and _code directly skips normalization
        /// and change notification.
        /// </summary>
        void NullOutRequiredFieldsIfGuid()
        {
            var gid = GlobalId.ToString();
            if (string.Equals(Fqdn, gid, StringComparison.OrdinalIgnoreCase))
                _fqdn = null;
            if (string.Equals(Code, gid, StringComparison.OrdinalIgnoreCase))
                _code = null;
        }

        /// <summary>
        /// IDENTITY with IsDbGenerated means the database assigns this key on insert and LINQ to
        /// SQL writes it back; a value set in code before the insert is not sent.
        /// </summary>
        [Column(Name = "PortalId", Storage = "_portalId", DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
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

        [Column(Name = "ProjectId", Storage = "_projectId", DbType = "int NOT NULL", CanBeNull = false)]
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

        [Column(Name = "SiteId", Storage = "_siteId", DbType = "int NOT NULL", CanBeNull = false)]
        public int SiteId
        {
            get { return (_siteId); }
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

        [Column(Name = "Code", Storage = "_code", DbType = "varchar(255) NOT NULL", CanBeNull = false)]
        public string Code
        {
            get { return (_code); }
            set
            {
                // The value passes through StringUtils.TrimAndNullOutEmptyString before the
                // comparison, so change events fire only when the resulting value differs from the
                // stored one.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_code != value)
                {
                    OnPropertyChanging("Code");
                    _code = value;
                    OnPropertyChanged("Code");
                }
            }
        }

        [Column(Name = "Name", Storage = "_name", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string Name
        {
            get { return (_name); }
            set
            {
                // Uses the same normalization as Code; the metadata length of 80 matches
                // varchar(80), but the setter itself does not check length.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_name != value)
                {
                    OnPropertyChanging("Name");
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        [Column(Name = "Description", Storage = "_description", DbType = "varchar(500)")]
        public string Description
        {
            get { return (_description); }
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

        /// <summary>
        /// The static constructor made this column's metadata optional, although the column itself
        /// is declared NOT NULL.
        /// </summary>
        [Column(Name = "Fqdn", Storage = "_fqdn", DbType = "varchar(255) NOT NULL", CanBeNull = false)]
        public string Fqdn
        {
            get { return (_fqdn); }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_fqdn != value)
                {
                    OnPropertyChanging("Fqdn");
                    _fqdn = value;
                    OnPropertyChanged("Fqdn");
                }
            }
        }

        /// <summary>
        /// Holds the PortalUrlType value behind PreferredUrlType; OnCreated sets it to FilePath
        /// before any caller can assign a value.
        /// </summary>
        [Column(Name = "PreferredUrlTypeId", Storage = "_preferredUrlTypeId", DbType = "int NOT NULL", CanBeNull = false)]
        public int PreferredUrlTypeId
        {
            get { return (_preferredUrlTypeId); }
            set
            {
                if (_preferredUrlTypeId != value)
                {
                    OnPropertyChanging("PreferredUrlTypeId");
                    _preferredUrlTypeId = value;
                    OnPropertyChanged("PreferredUrlTypeId");
                }
            }
        }

        [Column(Name = "UserTypeId", Storage = "_userTypeId", DbType = "int NOT NULL", CanBeNull = false)]
        public int UserTypeId
        {
            get { return (_userTypeId); }
            set
            {
                if (_userTypeId != value)
                {
                    OnPropertyChanging("UserTypeId");
                    _userTypeId = value;
                    OnPropertyChanged("UserTypeId");
                }
            }
        }

        [Column(Name = "AllowAnonymousDataEntry", Storage = "_allowAnonymousDataEntry", DbType = "bit NOT NULL", CanBeNull = false)]
        public bool AllowAnonymousDataEntry
        {
            get { return (_allowAnonymousDataEntry); }
            set
            {
                if (_allowAnonymousDataEntry != value)
                {
                    OnPropertyChanging("AllowAnonymousDataEntry");
                    _allowAnonymousDataEntry = value;
                    OnPropertyChanged("AllowAnonymousDataEntry");
                }
            }
        }

        [Column(Name = "AllowRegistration", Storage = "_allowRegistration", DbType = "bit NOT NULL", CanBeNull = false)]
        public bool AllowRegistration
        {
            get { return (_allowRegistration); }
            set
            {
                if (_allowRegistration != value)
                {
                    OnPropertyChanging("AllowRegistration");
                    _allowRegistration = value;
                    OnPropertyChanged("AllowRegistration");
                }
            }
        }

        [Column(Name = "SendEncounterDueNotifications", Storage = "_sendEncounterDueNotifications", DbType = "bit NOT NULL", CanBeNull = false)]
        public bool SendEncounterDueNotifications
        {
            get { return (_sendEncounterDueNotifications); }
            set
            {
                if (_sendEncounterDueNotifications != value)
                {
                    OnPropertyChanging("SendEncounterDueNotifications");
                    _sendEncounterDueNotifications = value;
                    OnPropertyChanged("SendEncounterDueNotifications");
                }
            }
        }

        [Column(Name = "EnableSubjectPortal", Storage = "_enableSubjectPortal", DbType = "bit NOT NULL", CanBeNull = false)]
        public bool EnableSubjectPortal
        {
            get { return (_enableSubjectPortal); }
            set
            {
                if (_enableSubjectPortal != value)
                {
                    OnPropertyChanging("EnableSubjectPortal");
                    _enableSubjectPortal = value;
                    OnPropertyChanged("EnableSubjectPortal");
                }
            }
        }

        [Column(Name = "SubjectPortalPath", Storage = "_subjectPortalPath", DbType = "varchar(255)")]
        public string SubjectPortalPath
        {
            get { return (_subjectPortalPath); }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_subjectPortalPath != value)
                {
                    OnPropertyChanging("SubjectPortalPath");
                    _subjectPortalPath = value;
                    OnPropertyChanged("SubjectPortalPath");
                }
            }
        }

        [Column(Name = "BootstrapThemeUrl", Storage = "_bootstrapThemeUrl", DbType = "varchar(255)")]
        public string BootstrapThemeUrl
        {
            get { return (_bootstrapThemeUrl); }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_bootstrapThemeUrl != value)
                {
                    OnPropertyChanging("BootstrapThemeUrl");
                    _bootstrapThemeUrl = value;
                    OnPropertyChanged("BootstrapThemeUrl");
                }
            }
        }

        /// <summary>
        /// This is also the text that NullOutRequiredFieldsIfGuid compares Code and Fqdn against,
        /// so changing GlobalId changes which values are cleared on the next load or Reset.
        /// </summary>
        [Column(Name = "GlobalId", Storage = "_globalId", DbType = "uniqueidentifier NOT NULL", CanBeNull = false)]
        public Guid GlobalId
        {
            get { return (_globalId); }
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

        /// <summary>
        /// LINQ to SQL includes this timestamp in update and delete conditions for optimistic
        /// concurrency and refreshes it after each write.
        /// </summary>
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

        /// <summary>
        /// LINQ to SQL calls a method named OnLoaded on an entity after it materializes a row, so
        /// Code and Fqdn are checked against GlobalId on every load.
        /// </summary>
        private void OnLoaded()
        {
            NullOutRequiredFieldsIfGuid();
        }

        private void OnCreated()
        {
            // Written to the field rather than the property, so setting the default raises no
            // change events.
            _preferredUrlTypeId = (int)PortalUrlType.FilePath;
        }

        private void OnReset()
        {
            NullOutRequiredFieldsIfGuid();
        }

    }
}
