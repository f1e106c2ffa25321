/*
 * Maps one row of the dbo.Portal table to an entity through LINQ to SQL attributes, with change
 * tracking supplied by PersistenceBase. Each mapped setter raises change notifications only when
 * the value actually differs, and the string setters first pass the value through
 * TrimAndNullOutEmptyString. A new instance starts with a fresh GlobalId, the default row version
 * and the Configured URL type. OnLoaded and OnReset clear Fqdn or Code when either holds the text
 * of GlobalId. The static constructor swaps the Fqdn and Code entries in the shared ClassMetadata
 * singleton.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using System.Collections.Generic;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core;

namespace CymeVik.Business.Portals
{
	[Table(Name="dbo.Portal")]
	public class Portal : PersistenceBase
	{
		/// <summary>
		/// LINQ to SQL writes these backing fields directly through the Storage names in the Column
		/// attributes, so loading a row skips the setters' trimming and change notifications.
		/// </summary>
		private bool _isDefault;
		private int _portalId;
		private int _projectId;
		private int _siteId;
		private string _name;
		private string _description;
		private string _fqdn;
		private string _code;
		private int _preferredUrlTypeId;
		private int _userTypeId;
		private bool _allowAnonymousDataEntry;
		private bool _allowRegistration;
		private bool _sendEncounterDueNotifications;

        /// <summary>
        /// The getter casts the stored int, so an int with no matching PortalUrlType member still
        /// casts without error. The setter goes through PreferredUrlTypeId so that change
        /// notifications are raised.
        /// </summary>
        public PortalUrlType PreferredUrlType  { get { return (PortalUrlType)PreferredUrlTypeId; } set { PreferredUrlTypeId = (int)value; } }
        /// <summary>
        /// IsDefault has no Column attribute and is not mapped; it sets IsModified directly instead
        /// of raising property change events, and assigning the current value leaves the flag
        /// untouched.
        /// </summary>
        public bool IsDefault { get { return _isDefault; } set { if (_isDefault != value){ _isDefault = value; IsModified = true; } } }
        public PortalUserType UserType { get { return (PortalUserType)UserTypeId; } set { UserTypeId = (int)value; } }
        /// <summary>
        /// This property is not mapped to a column.
        /// </summary>
        public List<PortalPageBrokenReferencesDisplay> BrokenReferences { get; set; } //this is not a column, it's just an extra helper property for a site report


        /// <summary>
        /// Compares Fqdn and Code case-insensitively with GlobalId in its default hyphenated form.
        /// It writes the fields directly, so the clearing raises no change notification, and it can
        /// leave null in columns declared NOT NULL.
        /// </summary>
        private void NullOutRequiredFieldsIfGuid() 
        {
            var filler = GlobalId.ToString();
            if (string.Equals(Fqdn, filler, StringComparison.OrdinalIgnoreCase)) _fqdn = null;
            if (string.Equals(Code, filler, StringComparison.OrdinalIgnoreCase)) _code = null;
        }

        #region [ Metadata                 ]

        /// <summary>
        /// Reading ClassMetadata.Instance here forces the singleton to be built first. Its Fqdn and
        /// Code entries are then replaced with copies whose second argument is false, unlike their
        /// field initializers.
        /// </summary>
        static Portal()
        {
            ClassMetadata.Instance.Fqdn = new PropertyMetadata("Fqdn", false, 255, typeof(String), false);
            ClassMetadata.Instance.Code = new PropertyMetadata("Code", false, 255, typeof(String), false);
        }

        /// <summary>
        /// Cached once so that GetEntityType returns the same Type object for every Portal.
        /// </summary>
        private readonly static Type _type = typeof(Portal);

        public ClassMetadata Metadata { get { return ClassMetadata.Instance; } }

        public override Type GetEntityType()
        {
            return _type;
        }
        /// <summary>
        /// Singleton describing each mapped column by name, a flag, a maximum length (null for
        /// non-string columns) and a CLR type. The lengths match the DbType declarations: Name 80,
        /// Description 500, Fqdn and Code 255.
        /// </summary>
        public class ClassMetadata
        {
            public static ClassMetadata Instance { get { return _instance; } }
            public PropertyMetadata PortalId = new PropertyMetadata("PortalId", true, null, typeof(Int32), false);
            public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(Int32), false);
            public PropertyMetadata SiteId = new PropertyMetadata("SiteId", true, null, typeof(Int32), false);
            public PropertyMetadata Name = new PropertyMetadata("Name", true, 80, typeof(String), false);
            public PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(String), false);
            public PropertyMetadata Fqdn = new PropertyMetadata("Fqdn", true, 255, typeof(String), false);
            public PropertyMetadata Code = new PropertyMetadata("Code", true, 255, typeof(String), false);
            public PropertyMetadata PreferredUrlTypeId = new PropertyMetadata("PreferredUrlTypeId", true, null, typeof(Int32), false);
            public PropertyMetadata UserTypeId = new PropertyMetadata("UserTypeId", true, null, typeof(Int32), false);
            public PropertyMetadata AllowAnonymousDataEntry = new PropertyMetadata("AllowAnonymousDataEntry", true, null, typeof(Boolean), false);
            public PropertyMetadata AllowRegistration = new PropertyMetadata("AllowRegistration", true, null, typeof(Boolean), false);
            public PropertyMetadata SendEncounterDueNotifications = new PropertyMetadata("SendEncounterDueNotifications", true, null, typeof(Boolean), false);
            public PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(Guid), false);
            public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(Binary), false);
            /// <summary>
            /// A private constructor guarantees that _instance is the only ClassMetadata object.
            /// </summary>
            private ClassMetadata() { }
            private readonly static ClassMetadata _instance = new ClassMetadata();
        }
        #endregion

        /// <summary>
        /// Each constructed Portal gets a new random GlobalId. Clone copies it, so a clone shares
        /// its source's GlobalId.
        /// </summary>
        private Guid _globalId = Guid.NewGuid();
        /// <summary>
        /// DefaultRowVersion is the marker that IsInsert treats as "not yet stored".
        /// </summary>
        private Binary _rowVersion = DefaultRowVersion;

        [DebuggerStepThrough]
        public Portal()
        {
            // OnCreated writes the backing field, so a new Portal reports no property change for
            // its default URL type.
            OnCreated();
        }

        /// <summary>
        /// Binary's == compares contents, so a row version equal in value to DefaultRowVersion also
        /// counts as an insert, as does null.
        /// </summary>
        public bool IsInsert() { return _rowVersion == null || _rowVersion == DefaultRowVersion; }
        /// <summary>
        /// Only the row version changes, so IsInsert returns true while PortalId and GlobalId keep
        /// their values.
        /// </summary>
        public void MarkAsNew() { _rowVersion = DefaultRowVersion; }
        /// <summary>
        /// IsModified is cleared before OnReset runs. The field writes in OnReset never touch the
        /// flag, so it stays false afterwards.
        /// </summary>
        public void Reset() { IsModified = false; OnReset(); }
        /// <summary>
        /// The copy is shallow, so the clone shares the same BrokenReferences list and RowVersion
        /// object with the original.
        /// </summary>
        public Portal Clone() { Portal newObj = (Portal)this.MemberwiseClone(); return newObj; }

		/// <summary>
		/// PortalId is an identity primary key generated by the database, so a new Portal keeps 0
		/// until the row is inserted.
		/// </summary>
		[Column(Name="PortalId", Storage="_portalId", DbType="int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public Int32 PortalId
		{
			get
			{
				return this._portalId;
			}
			set
			{
				if ((this._portalId != value))
				{
					this.OnPropertyChanging("PortalId");
					this._portalId = value;
					this.OnPropertyChanged("PortalId");
				}
			}
		}

		[Column(Name="ProjectId", Storage="_projectId", DbType="int NOT NULL", CanBeNull=false)]
		public Int32 ProjectId
		{
			get
			{
				return this._projectId;
			}
			set
			{
				if ((this._projectId != value))
				{
					this.OnPropertyChanging("ProjectId");
					this._projectId = value;
					this.OnPropertyChanged("ProjectId");
				}
			}
		}

		[Column(Name="SiteId", Storage="_siteId", DbType="int NOT NULL", CanBeNull=false)]
		public Int32 SiteId
		{
			get
			{
				return this._siteId;
			}
			set
			{
				if ((this._siteId != value))
				{
					this.OnPropertyChanging("SiteId");
					this._siteId = value;
					this.OnPropertyChanged("SiteId");
				}
			}
		}

		[Column(Name="Name", Storage="_name", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public String Name
		{
			get
			{
				return this._name;
			}
			set
			{
				// Trimming happens before the comparison, so assigning a value that differs only
				// by what TrimAndNullOutEmptyString removes raises no change notification.
				value = value.TrimAndNullOutEmptyString();
				if ((this._name != value))
				{
					this.OnPropertyChanging("Name");
					this._name = value;
					this.OnPropertyChanged("Name");
				}
			}
		}

		[Column(Name="Description", Storage="_description", DbType="varchar(500)")]
		public String Description
		{
			get
			{
				return this._description;
			}
			set
			{
				value = value.TrimAndNullOutEmptyString();
				if ((this._description != value))
				{
					this.OnPropertyChanging("Description");
					this._description = value;
					this.OnPropertyChanged("Description");
				}
			}
		}

		/// <summary>
		/// The column is NOT NULL, but the setter can still store null after trimming, as can
		/// NullOutRequiredFieldsIfGuid.
		/// </summary>
		[Column(Name="Fqdn", Storage="_fqdn", DbType="varchar(255) NOT NULL", CanBeNull=false)]
		public String Fqdn
		{
			get
			{
				return this._fqdn;
			}
			set
			{
				value = value.TrimAndNullOutEmptyString();
				if ((this._fqdn != value))
				{
					this.OnPropertyChanging("Fqdn");
					this._fqdn = value;
					this.OnPropertyChanged("Fqdn");
				}
			}
		}

		[Column(Name="Code", Storage="_code", DbType="varchar(255) NOT NULL", CanBeNull=false)]
		public String Code
		{
			get
			{
				return this._code;
			}
			set
			{
				value = value.TrimAndNullOutEmptyString();
				if ((this._code != value))
				{
					this.OnPropertyChanging("Code");
					this._code = value;
					this.OnPropertyChanged("Code");
				}
			}
		}

		[Column(Name="PreferredUrlTypeId", Storage="_preferredUrlTypeId", DbType="int NOT NULL", CanBeNull=false)]
		public Int32 PreferredUrlTypeId
		{
			get
			{
				return this._preferredUrlTypeId;
			}
			set
			{
				if ((this._preferredUrlTypeId != value))
				{
					this.OnPropertyChanging("PreferredUrlTypeId");
					this._preferredUrlTypeId = value;
					this.OnPropertyChanged("PreferredUrlTypeId");
				}
			}
		}

		[Column(Name="UserTypeId", Storage="_userTypeId", DbType="int NOT NULL", CanBeNull=false)]
		public Int32 UserTypeId
		{
			get
			{
				return this._userTypeId;
			}
			set
			{
				if ((this._userTypeId != value))
				{
					this.OnPropertyChanging("UserTypeId");
					this._userTypeId = value;
					this.OnPropertyChanged("UserTypeId");
				}
			}
		}

		[Column(Name="AllowAnonymousDataEntry", Storage="_allowAnonymousDataEntry", DbType="bit NOT NULL", CanBeNull=false)]
		public Boolean AllowAnonymousDataEntry
		{
			get
			{
				return this._allowAnonymousDataEntry;
			}
			set
			{
				if ((this._allowAnonymousDataEntry != value))
				{
					this.OnPropertyChanging("AllowAnonymousDataEntry");
					this._allowAnonymousDataEntry = value;
					this.OnPropertyChanged("AllowAnonymousDataEntry");
				}
			}
		}

		[Column(Name="AllowRegistration", Storage="_allowRegistration", DbType="bit NOT NULL", CanBeNull=false)]
		public Boolean AllowRegistration
		{
			get
			{
				return this._allowRegistration;
			}
			set
			{
				if ((this._allowRegistration != value))
				{
					this.OnPropertyChanging("AllowRegistration");
					this._allowRegistration = value;
					this.OnPropertyChanged("AllowRegistration");
				}
			}
		}

		[Column(Name="SendEncounterDueNotifications", Storage="_sendEncounterDueNotifications", DbType="bit NOT NULL", CanBeNull=false)]
		public Boolean SendEncounterDueNotifications
		{
			get
			{
				return this._sendEncounterDueNotifications;
			}
			set
			{
				if ((this._sendEncounterDueNotifications != value))
				{
					this.OnPropertyChanging("SendEncounterDueNotifications");
					this._sendEncounterDueNotifications = value;
					this.OnPropertyChanged("SendEncounterDueNotifications");
				}
			}
		}

		/// <summary>
		/// GlobalId is also the text that NullOutRequiredFieldsIfGuid compares against Fqdn and
		/// Code.
		/// </summary>
		[Column(Name="GlobalId", Storage="_globalId", DbType="uniqueidentifier NOT NULL", CanBeNull=false)]
		public Guid GlobalId
		{
			get
			{
				return this._globalId;
			}
			set
			{
				if ((this._globalId != value))
				{
					this.OnPropertyChanging("GlobalId");
					this._globalId = value;
					this.OnPropertyChanged("GlobalId");
				}
			}
		}

		/// <summary>
		/// Marked IsVersion and IsDbGenerated, so LINQ to SQL uses this timestamp for concurrency
		/// checks on update and refreshes it from the database after writes.
		/// </summary>
		[Column(Name="RowVersion", Storage="_rowVersion", DbType="timestamp NOT NULL", IsDbGenerated=true, IsVersion=true, CanBeNull=false)]
		public Binary RowVersion
		{
			get
			{
				return this._rowVersion;
			}
			set
			{
				if ((this._rowVersion != value))
				{
					this.OnPropertyChanging("RowVersion");
					this._rowVersion = value;
					this.OnPropertyChanged("RowVersion");
				}
			}
		}

		/// <summary>
		/// Runs the same GUID check as OnReset, on a freshly loaded row.
		/// </summary>
		private void OnLoaded() 
        { 
            NullOutRequiredFieldsIfGuid(); 
        }

		/// <summary>
		/// The URL type defaults to Configured, while UserTypeId and the boolean flags keep their
		/// zero or false defaults.
		/// </summary>
		private void OnCreated() { _preferredUrlTypeId = (int)PortalUrlType.Configured; }

        /// <summary>
        /// After IsModified is cleared, Fqdn or Code holding the GlobalId text are set back to
        /// null.
        /// </summary>
        private void OnReset() 
        {
            NullOutRequiredFieldsIfGuid();
        }
   
	}
}
