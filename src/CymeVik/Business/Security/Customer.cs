/*
 * Maps one row of the dbo.Customer table onto a LINQ to SQL entity that carries a customer's
 * session, password, multi-factor, reference-id, license, theme and audit settings. Every property
 * setter compares the incoming value with its backing field and, only when they differ, calls the
 * inherited OnPropertyChanging before the write and OnPropertyChanged after it. String setters
 * first pass the value through StringUtils.TrimAndNullOutEmptyString, so the comparison and the
 * stored value use the normalized text. The nested ClassMetadata singleton describes each column
 * with a PropertyMetadata entry that mirrors its column attribute. Clone makes a shallow copy and
 * Reset clears the IsModified flag.
 */
namespace CymeVik.Business.Security {
    
    
	using CymeVik.Common.Core.Utils;
	using CymeVik.Business.Core;
    
	/// <summary>
	/// Each ColumnAttribute below names its backing field in Storage. LINQ to SQL reads and writes
	/// those fields directly when it materializes or refreshes a row, so database loads bypass the
	/// setters. Loaded values therefore skip string normalization and raise no change
	/// notifications.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Customer")]
	public class Customer : PersistenceBase
	{
		
		/// <summary>
		/// Identity primary key. It stays 0 on a new instance until an insert succeeds, because
		/// IsDbGenerated tells LINQ to SQL to read the generated value back into this field.
		/// </summary>
		private int _customerId;
		
		private string _customerName;
		
		private string _description;
		
		private int _sessionTimeoutMinutes;
		
		/// <summary>
		/// The only nullable numeric column. A null here maps to a NULL in the
		/// AccountInactivityAllowedDays column.
		/// </summary>
		private System.Nullable<int> _accountInactivityAllowedDays;
		
		private int _daysPasswordValid;
		
		private int _minPasswordLength;
		
		private int _passwordNonRepeatCount;
		
		private bool _passwordRequiresLowerCase;
		
		private bool _passwordRequiresUpperCase;
		
		private bool _passwordRequiresNumber;
		
		private bool _passwordRequiresSymbol;
		
		private bool _isActive;
		
		private bool _allowDateFormatPreference;
		
		private bool _hideInaccessibleUniversalVariables;
		
		private bool _isReferenceIdEditAllowed;
		
		private bool _isSubjectMedicationEndDateInclusive;
		
		private int _referenceIdGenerationRuleId;
		
		/// <summary>
		/// A new Customer holds DateTime.MinValue here until it is assigned. The mapped SQL
		/// datetime type starts at the year 1753, so this field needs a real value before the row
		/// is written.
		/// </summary>
		private System.DateTime _subjectAndProjectVariableChangeDate;
		
		private int _subjectSequence;
		
		private int _multiFactorAuthenticationExpirationDays;
		
		private bool _subjectMultiFactorAuthenticationRequired;
		
		private bool _userMultiFactorAuthenticationRequired;
		
		private string _defaultDateFormat;
		
		private string _referenceIdTemplate;
		
		private string _templatePrefixList;
		
		private int _tangoConfigurationId;
		
		private string _abVersion;
		
		private string _licenseKey;
		
		private string _themeCss;
		
		private int _lastUpdateUserId;
		
		/// <summary>
		/// Audit timestamp. Nothing in this class sets it on save, so the caller must assign it,
		/// and LastUpdateUserId, before submitting.
		/// </summary>
		private System.DateTime _lastUpdateDate;

        /// <summary>
        /// Retrieve meta data for this class.
        /// </summary>
        /// <value>
        /// The metadata.
        /// </value>
        public ClassMetadata Metadata 
        {
            // Every Customer returns the same shared ClassMetadata object. Code can read column
            // descriptors through any instance without allocating anything.
            get { return ClassMetadata.Instance; }
        }

		/// <summary>
		/// Returns the cached typeof(Customer) from the static _type field. The result is the same
		/// Type object on every call and for every instance.
		/// </summary>
		public override System.Type GetEntityType()
		{
			return _type;
		}

		#region Constructors

		/// <summary>
		/// The debugger steps over this empty constructor. A new object starts with default field
		/// values: 0, false, null and DateTime.MinValue.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThroughAttribute()]
		public Customer()
		{
		}

		/// <summary>
		/// Clears only the IsModified flag. Field values stay as they are, and no change
		/// notifications are raised.
		/// </summary>
		public void Reset() 
		{
			IsModified = false;
		}
		
		/// <summary>
		/// MemberwiseClone copies every field, including those declared in PersistenceBase, without
		/// running a constructor. Reference-typed fields are shared between the original and the
		/// copy. The copy keeps the original's IsModified state, and no change notifications are
		/// raised for it.
		/// </summary>
		public Customer Clone() 
		{
			return (Customer)this.MemberwiseClone();
		}

        #endregion Constructors
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="CustomerId", Storage="_customerId", DbType="int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public int CustomerId
		{
			get
			{
				return this._customerId;
			}
			set
			{
				// The equality guard makes a repeated assignment silent. If CustomerId is already
				// 5, setting it to 5 again calls neither OnPropertyChanging nor OnPropertyChanged.
				if ((this._customerId != value))
				{
					// OnPropertyChanging runs while the field still holds the old value, and
					// OnPropertyChanged runs after the write. This order must be kept so listeners
					// can see both states.
					this.OnPropertyChanging("CustomerId");
					this._customerId = value;
					this.OnPropertyChanged("CustomerId");
				}
			}
		}
		
		/// <summary>
		/// The column is NOT NULL, but the setter can store null after normalization. A non-empty
		/// name must be present before the row is submitted. The metadata entry marks this property
		/// required with length 80, to match.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="CustomerName", Storage="_customerName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string CustomerName
		{
			get
			{
				return this._customerName;
			}
            set
			{
		        // Normalizing before the comparison means an input that normalizes to the stored
		        // value counts as no change, and it raises no events.
		        value = StringUtils.TrimAndNullOutEmptyString(value);

				// The string inequality operator compares contents ordinally and is case
				// sensitive. Replacing "acme" with "Acme" counts as a change and raises both
				// events.
				if ((this._customerName != value))
				{
					this.OnPropertyChanging("CustomerName");
					this._customerName = value;
					this.OnPropertyChanged("CustomerName");
				}
			}
		}

        /// <summary>
        /// Optional column of up to 500 characters. A null value is stored as NULL.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "Description", Storage = "_description", DbType = "varchar(500)")]
        public string Description
        {
            get
            {
                return this._description;
            }
            set
            {
                // The same normalization as CustomerName, applied before the change check.
                value = StringUtils.TrimAndNullOutEmptyString(value);

                if ((this._description != value))
                {
                    this.OnPropertyChanging("Description");
                    this._description = value;
                    this.OnPropertyChanged("Description");
                }
            }
        }
		
		/// <summary>
		/// Plain int setting with no range check. The setter accepts any int, including zero and
		/// negative values.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="SessionTimeoutMinutes", Storage="_sessionTimeoutMinutes", DbType="int NOT NULL", CanBeNull=false)]
		public int SessionTimeoutMinutes
		{
			get
			{
				return this._sessionTimeoutMinutes;
			}
			set
			{
				// The same guard-and-notify pattern used by every non-string property in this
				// class, with no value conversion before the comparison.
				if ((this._sessionTimeoutMinutes != value))
				{
					this.OnPropertyChanging("SessionTimeoutMinutes");
					this._sessionTimeoutMinutes = value;
					this.OnPropertyChanged("SessionTimeoutMinutes");
				}
			}
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="AccountInactivityAllowedDays", Storage="_accountInactivityAllowedDays", DbType="int")]
		public System.Nullable<int> AccountInactivityAllowedDays
		{
			get
			{
				return this._accountInactivityAllowedDays;
			}
			set
			{
				// This uses the lifted inequality operator on int?. Going from null to null is no
				// change, while going from null to 30 or from 30 to null is a change that raises
				// both events.
				if ((this._accountInactivityAllowedDays != value))
				{
					this.OnPropertyChanging("AccountInactivityAllowedDays");
					this._accountInactivityAllowedDays = value;
					this.OnPropertyChanged("AccountInactivityAllowedDays");
				}
			}
		}
		
		/// <summary>
		/// No range check is applied here. Any int, including 0 or a negative value, is stored as
		/// given.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="DaysPasswordValid", Storage="_daysPasswordValid", DbType="int NOT NULL", CanBeNull=false)]
		public int DaysPasswordValid
		{
			get
			{
				return this._daysPasswordValid;
			}
			set
			{
				if ((this._daysPasswordValid != value))
				{
					this.OnPropertyChanging("DaysPasswordValid");
					this._daysPasswordValid = value;
					this.OnPropertyChanged("DaysPasswordValid");
				}
			}
		}
		
		/// <summary>
		/// No bounds are enforced in this class. Any limit has to be checked before the value is
		/// assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="MinPasswordLength", Storage="_minPasswordLength", DbType="int NOT NULL", CanBeNull=false)]
		public int MinPasswordLength
		{
			get
			{
				return this._minPasswordLength;
			}
			set
			{
				if ((this._minPasswordLength != value))
				{
					this.OnPropertyChanging("MinPasswordLength");
					this._minPasswordLength = value;
					this.OnPropertyChanged("MinPasswordLength");
				}
			}
		}
		
		/// <summary>
		/// Stored as a plain non-null int, with no lower bound applied in the setter.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="PasswordNonRepeatCount", Storage="_passwordNonRepeatCount", DbType="int NOT NULL", CanBeNull=false)]
		public int PasswordNonRepeatCount
		{
			get
			{
				return this._passwordNonRepeatCount;
			}
			set
			{
				if ((this._passwordNonRepeatCount != value))
				{
					this.OnPropertyChanging("PasswordNonRepeatCount");
					this._passwordNonRepeatCount = value;
					this.OnPropertyChanged("PasswordNonRepeatCount");
				}
			}
		}
		
		/// <summary>
		/// The first of four password character-class flags. Each maps to its own NOT NULL bit
		/// column and changes independently of the other three.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="PasswordRequiresLowerCase", Storage="_passwordRequiresLowerCase", DbType="bit NOT NULL", CanBeNull=false)]
		public bool PasswordRequiresLowerCase
		{
			get
			{
				return this._passwordRequiresLowerCase;
			}
			set
			{
				if ((this._passwordRequiresLowerCase != value))
				{
					this.OnPropertyChanging("PasswordRequiresLowerCase");
					this._passwordRequiresLowerCase = value;
					this.OnPropertyChanged("PasswordRequiresLowerCase");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="PasswordRequiresUpperCase", Storage="_passwordRequiresUpperCase", DbType="bit NOT NULL", CanBeNull=false)]
		public bool PasswordRequiresUpperCase
		{
			get
			{
				return this._passwordRequiresUpperCase;
			}
			set
			{
				if ((this._passwordRequiresUpperCase != value))
				{
					this.OnPropertyChanging("PasswordRequiresUpperCase");
					this._passwordRequiresUpperCase = value;
					this.OnPropertyChanged("PasswordRequiresUpperCase");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="PasswordRequiresNumber", Storage="_passwordRequiresNumber", DbType="bit NOT NULL", CanBeNull=false)]
		public bool PasswordRequiresNumber
		{
			get
			{
				return this._passwordRequiresNumber;
			}
			set
			{
				if ((this._passwordRequiresNumber != value))
				{
					this.OnPropertyChanging("PasswordRequiresNumber");
					this._passwordRequiresNumber = value;
					this.OnPropertyChanged("PasswordRequiresNumber");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="PasswordRequiresSymbol", Storage="_passwordRequiresSymbol", DbType="bit NOT NULL", CanBeNull=false)]
		public bool PasswordRequiresSymbol
		{
			get
			{
				return this._passwordRequiresSymbol;
			}
			set
			{
				if ((this._passwordRequiresSymbol != value))
				{
					this.OnPropertyChanging("PasswordRequiresSymbol");
					this._passwordRequiresSymbol = value;
					this.OnPropertyChanged("PasswordRequiresSymbol");
				}
			}
		}
		
		/// <summary>
		/// Bit flag. Nothing in this class reads it or changes its behavior based on it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="IsActive", Storage="_isActive", DbType="bit NOT NULL", CanBeNull=false)]
		public bool IsActive
		{
			get
			{
				return this._isActive;
			}
			set
			{
				if ((this._isActive != value))
				{
					this.OnPropertyChanging("IsActive");
					this._isActive = value;
					this.OnPropertyChanged("IsActive");
				}
			}
		}
		
		/// <summary>
		/// NOT NULL bit column with the same guard-and-notify setter as the other flags.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="AllowDateFormatPreference", Storage="_allowDateFormatPreference", DbType="bit NOT NULL", CanBeNull=false)]
		public bool AllowDateFormatPreference
		{
			get
			{
				return this._allowDateFormatPreference;
			}
			set
			{
				if ((this._allowDateFormatPreference != value))
				{
					this.OnPropertyChanging("AllowDateFormatPreference");
					this._allowDateFormatPreference = value;
					this.OnPropertyChanged("AllowDateFormatPreference");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="HideInaccessibleUniversalVariables", Storage="_hideInaccessibleUniversalVariables", DbType="bit NOT NULL", CanBeNull=false)]
		public bool HideInaccessibleUniversalVariables
		{
			get
			{
				return this._hideInaccessibleUniversalVariables;
			}
			set
			{
				if ((this._hideInaccessibleUniversalVariables != value))
				{
					this.OnPropertyChanging("HideInaccessibleUniversalVariables");
					this._hideInaccessibleUniversalVariables = value;
					this.OnPropertyChanged("HideInaccessibleUniversalVariables");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="IsReferenceIdEditAllowed", Storage="_isReferenceIdEditAllowed", DbType="bit NOT NULL", CanBeNull=false)]
		public bool IsReferenceIdEditAllowed
		{
			get
			{
				return this._isReferenceIdEditAllowed;
			}
			set
			{
				if ((this._isReferenceIdEditAllowed != value))
				{
					this.OnPropertyChanging("IsReferenceIdEditAllowed");
					this._isReferenceIdEditAllowed = value;
					this.OnPropertyChanged("IsReferenceIdEditAllowed");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="IsSubjectMedicationEndDateInclusive", Storage="_isSubjectMedicationEndDateInclusive", DbType="bit NOT NULL", CanBeNull=false)]
		public bool IsSubjectMedicationEndDateInclusive
		{
			get
			{
				return this._isSubjectMedicationEndDateInclusive;
			}
			set
			{
				if ((this._isSubjectMedicationEndDateInclusive != value))
				{
					this.OnPropertyChanging("IsSubjectMedicationEndDateInclusive");
					this._isSubjectMedicationEndDateInclusive = value;
					this.OnPropertyChanged("IsSubjectMedicationEndDateInclusive");
				}
			}
		}
		
		/// <summary>
		/// Stored as a bare int, with no check that the id refers to an existing row.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="ReferenceIdGenerationRuleId", Storage="_referenceIdGenerationRuleId", DbType="int NOT NULL", CanBeNull=false)]
		public int ReferenceIdGenerationRuleId
		{
			get
			{
				return this._referenceIdGenerationRuleId;
			}
			set
			{
				if ((this._referenceIdGenerationRuleId != value))
				{
					this.OnPropertyChanging("ReferenceIdGenerationRuleId");
					this._referenceIdGenerationRuleId = value;
					this.OnPropertyChanged("ReferenceIdGenerationRuleId");
				}
			}
		}
		
		/// <summary>
		/// NOT NULL datetime column. Like LastUpdateDate, it must hold a value within the SQL
		/// datetime range before the row is written.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="SubjectAndProjectVariableChangeDate", Storage="_subjectAndProjectVariableChangeDate", DbType="datetime NOT NULL", CanBeNull=false)]
		public System.DateTime SubjectAndProjectVariableChangeDate
		{
			get
			{
				return this._subjectAndProjectVariableChangeDate;
			}
			set
			{
				// DateTime inequality compares Ticks and ignores Kind. Assigning the same instant
				// with a different Kind counts as no change, so the stored Kind is not updated
				// either.
				if ((this._subjectAndProjectVariableChangeDate != value))
				{
					this.OnPropertyChanging("SubjectAndProjectVariableChangeDate");
					this._subjectAndProjectVariableChangeDate = value;
					this.OnPropertyChanged("SubjectAndProjectVariableChangeDate");
				}
			}
		}
		
		/// <summary>
		/// Plain int column. The setter does no incrementing or sequencing; it only stores the
		/// value it is given.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="SubjectSequence", Storage="_subjectSequence", DbType="int NOT NULL", CanBeNull=false)]
		public int SubjectSequence
		{
			get
			{
				return this._subjectSequence;
			}
			set
			{
				if ((this._subjectSequence != value))
				{
					this.OnPropertyChanging("SubjectSequence");
					this._subjectSequence = value;
					this.OnPropertyChanged("SubjectSequence");
				}
			}
		}
		
		/// <summary>
		/// Plain int column with no range check in the setter.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="MultiFactorAuthenticationExpirationDays", Storage="_multiFactorAuthenticationExpirationDays", DbType="int NOT NULL", CanBeNull=false)]
		public int MultiFactorAuthenticationExpirationDays
		{
			get
			{
				return this._multiFactorAuthenticationExpirationDays;
			}
			set
			{
				if ((this._multiFactorAuthenticationExpirationDays != value))
				{
					this.OnPropertyChanging("MultiFactorAuthenticationExpirationDays");
					this._multiFactorAuthenticationExpirationDays = value;
					this.OnPropertyChanged("MultiFactorAuthenticationExpirationDays");
				}
			}
		}
		
		/// <summary>
		/// This flag and UserMultiFactorAuthenticationRequired below are stored independently.
		/// Neither setter reads or changes the other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="SubjectMultiFactorAuthenticationRequired", Storage="_subjectMultiFactorAuthenticationRequired", DbType="bit NOT NULL", CanBeNull=false)]
		public bool SubjectMultiFactorAuthenticationRequired
		{
			get
			{
				return this._subjectMultiFactorAuthenticationRequired;
			}
			set
			{
				if ((this._subjectMultiFactorAuthenticationRequired != value))
				{
					this.OnPropertyChanging("SubjectMultiFactorAuthenticationRequired");
					this._subjectMultiFactorAuthenticationRequired = value;
					this.OnPropertyChanged("SubjectMultiFactorAuthenticationRequired");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="UserMultiFactorAuthenticationRequired", Storage="_userMultiFactorAuthenticationRequired", DbType="bit NOT NULL", CanBeNull=false)]
		public bool UserMultiFactorAuthenticationRequired
		{
			get
			{
				return this._userMultiFactorAuthenticationRequired;
			}
			set
			{
				if ((this._userMultiFactorAuthenticationRequired != value))
				{
					this.OnPropertyChanging("UserMultiFactorAuthenticationRequired");
					this._userMultiFactorAuthenticationRequired = value;
					this.OnPropertyChanged("UserMultiFactorAuthenticationRequired");
				}
			}
		}
		
		/// <summary>
		/// Optional varchar(10) column. It is normalized like the other strings, so an input that
		/// normalizes to null is stored as NULL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="DefaultDateFormat", Storage="_defaultDateFormat", DbType="varchar(10)")]
		public string DefaultDateFormat
		{
			get
			{
				return this._defaultDateFormat;
			}
			set
			{
		        value = StringUtils.TrimAndNullOutEmptyString(value);

				if ((this._defaultDateFormat != value))
				{
					this.OnPropertyChanging("DefaultDateFormat");
					this._defaultDateFormat = value;
					this.OnPropertyChanged("DefaultDateFormat");
				}
			}
		}
		
		/// <summary>
		/// NOT NULL varchar(256) column. The value must still be non-null after normalization
		/// before the row is submitted. The metadata marks it required with length 256.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="ReferenceIdTemplate", Storage="_referenceIdTemplate", DbType="varchar(256) NOT NULL", CanBeNull=false)]
		public string ReferenceIdTemplate
		{
			get
			{
				return this._referenceIdTemplate;
			}
			set
			{
		        value = StringUtils.TrimAndNullOutEmptyString(value);

				if ((this._referenceIdTemplate != value))
				{
					this.OnPropertyChanging("ReferenceIdTemplate");
					this._referenceIdTemplate = value;
					this.OnPropertyChanged("ReferenceIdTemplate");
				}
			}
		}
		
		/// <summary>
		/// Optional varchar(256) column, normalized before the change check.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="TemplatePrefixList", Storage="_templatePrefixList", DbType="varchar(256)")]
		public string TemplatePrefixList
		{
			get
			{
				return this._templatePrefixList;
			}
			set
			{
		        value = StringUtils.TrimAndNullOutEmptyString(value);

				if ((this._templatePrefixList != value))
				{
					this.OnPropertyChanging("TemplatePrefixList");
					this._templatePrefixList = value;
					this.OnPropertyChanged("TemplatePrefixList");
				}
			}
		}
		
		/// <summary>
		/// NOT NULL int column, stored without validation.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="TangoConfigurationId", Storage="_tangoConfigurationId", DbType="int NOT NULL", CanBeNull=false)]
		public int TangoConfigurationId
		{
			get
			{
				return this._tangoConfigurationId;
			}
			set
			{
				if ((this._tangoConfigurationId != value))
				{
					this.OnPropertyChanging("TangoConfigurationId");
					this._tangoConfigurationId = value;
					this.OnPropertyChanged("TangoConfigurationId");
				}
			}
		}
		
		/// <summary>
		/// Optional varchar(80) column, normalized before the change check like every other string
		/// property.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="AbVersion", Storage="_abVersion", DbType="varchar(80)")]
		public string AbVersion
		{
			get
			{
				return this._abVersion;
			}
			set
			{
		        value = StringUtils.TrimAndNullOutEmptyString(value);

				if ((this._abVersion != value))
				{
					this.OnPropertyChanging("AbVersion");
					this._abVersion = value;
					this.OnPropertyChanged("AbVersion");
				}
			}
		}
		
		/// <summary>
		/// NOT NULL varchar(256) column. The setter stores whatever normalization returns, so a
		/// non-null value is needed before submit.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="LicenseKey", Storage="_licenseKey", DbType="varchar(256) NOT NULL", CanBeNull=false)]
		public string LicenseKey
		{
			get
			{
				return this._licenseKey;
			}
			set
			{
		        value = StringUtils.TrimAndNullOutEmptyString(value);

				if ((this._licenseKey != value))
				{
					this.OnPropertyChanging("LicenseKey");
					this._licenseKey = value;
					this.OnPropertyChanged("LicenseKey");
				}
			}
		}
		
		/// <summary>
		/// varchar(Max) column. Its metadata entry passes 0 where the other string entries pass
		/// their column length.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="ThemeCss", Storage="_themeCss", DbType="varchar(Max)")]
		public string ThemeCss
		{
			get
			{
				return this._themeCss;
			}
            set
			{
		        value = StringUtils.TrimAndNullOutEmptyString(value);

				if ((this._themeCss != value))
				{
					this.OnPropertyChanging("ThemeCss");
					this._themeCss = value;
					this.OnPropertyChanged("ThemeCss");
				}
			}
		}
		
		/// <summary>
		/// Audit column that the caller must set. Nothing in this class fills it in automatically.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="LastUpdateUserId", Storage="_lastUpdateUserId", DbType="int NOT NULL", CanBeNull=false)]
		public int LastUpdateUserId
		{
			get
			{
				return this._lastUpdateUserId;
			}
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="LastUpdateDate", Storage="_lastUpdateDate", DbType="datetime NOT NULL", CanBeNull=false)]
		public System.DateTime LastUpdateDate
		{
			get
			{
				return this._lastUpdateDate;
			}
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

        /// <summary>
        /// Static readonly field, initialized once when the type is loaded, and shared by every
        /// call to GetEntityType.
        /// </summary>
        private static readonly System.Type _type = typeof(Customer);

        #region ClassMetadata

        /// <summary>
        /// Per-class column descriptors. Each field holds one PropertyMetadata built with the
        /// column name, a flag, a length, a CLR type and a trailing false. The flag is true exactly
        /// where the mapped column is NOT NULL. The length matches the varchar size for strings, is
        /// 0 for ThemeCss, and is null for non-string columns.
        /// </summary>
        public class ClassMetadata
        {
            /// <summary>
            /// Returns the single instance created during type initialization. Every caller gets
            /// the same object.
            /// </summary>
            public static ClassMetadata Instance { get { return _instance; } } 
            
            /// <summary>
            /// The entries are instance fields, but there is only one ClassMetadata instance. Each
            /// descriptor is therefore created exactly once, when _instance is constructed.
            /// </summary>
            public CymeVik.Common.Core.Entities.PropertyMetadata CustomerId = new CymeVik.Common.Core.Entities.PropertyMetadata("CustomerId", true, default(int?), typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata CustomerName = new CymeVik.Common.Core.Entities.PropertyMetadata("CustomerName", true, 80, typeof(string), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata Description = new CymeVik.Common.Core.Entities.PropertyMetadata("Description", false, 500, typeof(string), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata SessionTimeoutMinutes = new CymeVik.Common.Core.Entities.PropertyMetadata("SessionTimeoutMinutes", true, default(int?), typeof(int), false);
            /// <summary>
            /// Marked not required, which matches the nullable int column. The type argument is
            /// typeof(int).
            /// </summary>
            public CymeVik.Common.Core.Entities.PropertyMetadata AccountInactivityAllowedDays = new CymeVik.Common.Core.Entities.PropertyMetadata("AccountInactivityAllowedDays", false, default(int?), typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata DaysPasswordValid = new CymeVik.Common.Core.Entities.PropertyMetadata("DaysPasswordValid", true, default(int?), typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata MinPasswordLength = new CymeVik.Common.Core.Entities.PropertyMetadata("MinPasswordLength", true, default(int?), typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata PasswordNonRepeatCount = new CymeVik.Common.Core.Entities.PropertyMetadata("PasswordNonRepeatCount", true, default(int?), typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata PasswordRequiresLowerCase = new CymeVik.Common.Core.Entities.PropertyMetadata("PasswordRequiresLowerCase", true, default(int?), typeof(bool), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata PasswordRequiresUpperCase = new CymeVik.Common.Core.Entities.PropertyMetadata("PasswordRequiresUpperCase", true, default(int?), typeof(bool), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata PasswordRequiresNumber = new CymeVik.Common.Core.Entities.PropertyMetadata("PasswordRequiresNumber", true, default(int?), typeof(bool), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata PasswordRequiresSymbol = new CymeVik.Common.Core.Entities.PropertyMetadata("PasswordRequiresSymbol", true, default(int?), typeof(bool), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata IsActive = new CymeVik.Common.Core.Entities.PropertyMetadata("IsActive", true, default(int?), typeof(bool), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata AllowDateFormatPreference = new CymeVik.Common.Core.Entities.PropertyMetadata("AllowDateFormatPreference", true, default(int?), typeof(bool), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata HideInaccessibleUniversalVariables = new CymeVik.Common.Core.Entities.PropertyMetadata("HideInaccessibleUniversalVariables", true, default(int?), typeof(bool), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata IsReferenceIdEditAllowed = new CymeVik.Common.Core.Entities.PropertyMetadata("IsReferenceIdEditAllowed", true, default(int?), typeof(bool), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata IsSubjectMedicationEndDateInclusive = new CymeVik.Common.Core.Entities.PropertyMetadata("IsSubjectMedicationEndDateInclusive", true, default(int?), typeof(bool), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata ReferenceIdGenerationRuleId = new CymeVik.Common.Core.Entities.PropertyMetadata("ReferenceIdGenerationRuleId", true, default(int?), typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata SubjectAndProjectVariableChangeDate = new CymeVik.Common.Core.Entities.PropertyMetadata("SubjectAndProjectVariableChangeDate", true, default(int?), typeof(System.DateTime), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata SubjectSequence = new CymeVik.Common.Core.Entities.PropertyMetadata("SubjectSequence", true, default(int?), typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata MultiFactorAuthenticationExpirationDays = new CymeVik.Common.Core.Entities.PropertyMetadata("MultiFactorAuthenticationExpirationDays", true, default(int?), typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata SubjectMultiFactorAuthenticationRequired = new CymeVik.Common.Core.Entities.PropertyMetadata("SubjectMultiFactorAuthenticationRequired", true, default(int?), typeof(bool), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata UserMultiFactorAuthenticationRequired = new CymeVik.Common.Core.Entities.PropertyMetadata("UserMultiFactorAuthenticationRequired", true, default(int?), typeof(bool), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata DefaultDateFormat = new CymeVik.Common.Core.Entities.PropertyMetadata("DefaultDateFormat", false, 10, typeof(string), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata ReferenceIdTemplate = new CymeVik.Common.Core.Entities.PropertyMetadata("ReferenceIdTemplate", true, 256, typeof(string), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata TemplatePrefixList = new CymeVik.Common.Core.Entities.PropertyMetadata("TemplatePrefixList", false, 256, typeof(string), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata TangoConfigurationId = new CymeVik.Common.Core.Entities.PropertyMetadata("TangoConfigurationId", true, default(int?), typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata AbVersion = new CymeVik.Common.Core.Entities.PropertyMetadata("AbVersion", false, 80, typeof(string), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata LicenseKey = new CymeVik.Common.Core.Entities.PropertyMetadata("LicenseKey", true, 256, typeof(string), false);
            /// <summary>
            /// A length of 0 pairs with the varchar(Max) ThemeCss column, while the other string
            /// entries carry their declared column sizes.
            /// </summary>
            public CymeVik.Common.Core.Entities.PropertyMetadata ThemeCss = new CymeVik.Common.Core.Entities.PropertyMetadata("ThemeCss", false, 0, typeof(string), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata LastUpdateUserId = new CymeVik.Common.Core.Entities.PropertyMetadata("LastUpdateUserId", true, default(int?), typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata LastUpdateDate = new CymeVik.Common.Core.Entities.PropertyMetadata("LastUpdateDate", true, default(int?), typeof(System.DateTime), false);
      
            /// <summary>
            /// Constructing this static instance runs all the field initializers above. Every
            /// descriptor exists before Instance is first read.
            /// </summary>
            private static readonly ClassMetadata _instance = new ClassMetadata();

            /// <summary>
            /// The private constructor keeps other code from creating instances, so _instance
            /// remains the only ClassMetadata.
            /// </summary>
            private ClassMetadata()
            {
            }
		}

		#endregion ClassMetadata	
	}
}
