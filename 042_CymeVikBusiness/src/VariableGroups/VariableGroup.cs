/*
 * Maps one row of the dbo.VariableGroup table to an object through LINQ to SQL column attributes,
 * and keeps each mapped column in a private field named by the attribute's Storage setting. Each
 * public setter compares the incoming value with its field. Only when they differ does it call
 * OnPropertyChanging, store the value and then call OnPropertyChanged, both inherited from
 * PersistenceBase. Four string setters first pass the value through
 * StringUtils.TrimAndNullOutEmptyString. A nested singleton, ClassMetadata, describes the same
 * columns as PropertyMetadata objects, and Reset and Clone let callers clear IsModified or take a
 * shallow copy.
 */
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using System;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace CymeVik.Business.VariableGroups
{
    /// <summary>
    /// LINQ to SQL uses this table name when it builds queries, inserts and updates for this
    /// entity, so it must match the real table and schema.
    /// </summary>
    [Table(Name = "dbo.VariableGroup")]
    public class VariableGroup : PersistenceBase
    {
        /// <summary>
        /// Computed once per type and shared by all instances, so GetEntityType never has to call
        /// typeof or GetType on each request.
        /// </summary>
        static readonly Type _type = typeof(VariableGroup);

        /// <summary>
        /// Every VariableGroup instance returns the same shared ClassMetadata object, so describing
        /// the columns costs nothing per entity.
        /// </summary>
        public VariableGroup.ClassMetadata Metadata { get { return VariableGroup.ClassMetadata.Instance; } }

        /// <summary>
        /// Each PropertyMetadata below takes a column name, a flag, an optional number and a CLR
        /// type. Across the shown entries, the flag is true exactly where the matching Column
        /// attribute says NOT NULL. The number is the varchar length for strings and null for
        /// non-strings, so a change to a column mapping should be made here as well.
        /// </summary>
        public class ClassMetadata
        {
            /// <summary>
            /// Returns the one instance built by the private static initializer below, so callers
            /// can never get a second copy.
            /// </summary>
            public static VariableGroup.ClassMetadata Instance { get { return _instance; } }

            /// <summary>
            /// The identity column is described like any other int column here, and nothing in this
            /// entry records that the database generates its value.
            /// </summary>
            public PropertyMetadata VariableGroupIdentity = new PropertyMetadata("VariableGroupIdentity", true, null, typeof(int));
            public PropertyMetadata VariableGroupId = new PropertyMetadata("VariableGroupId", true, null, typeof(int));
            public PropertyMetadata Revision = new PropertyMetadata("Revision", true, null, typeof(int));
            public PropertyMetadata CustomerId = new PropertyMetadata("CustomerId", true, null, typeof(int));
            /// <summary>
            /// ProjectId is the first column with the flag false, matching its nullable int?
            /// property and the plain "int" DbType without NOT NULL.
            /// </summary>
            public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", false, null, typeof(int));
            /// <summary>
            /// The 80 matches varchar(80) on the VariableGroupName column; Description and CssClass
            /// follow the same pattern with 500 and 80.
            /// </summary>
            public PropertyMetadata VariableGroupName = new PropertyMetadata("VariableGroupName", true, 80, typeof(string));
            public PropertyMetadata IsPublished = new PropertyMetadata("IsPublished", true, null, typeof(bool));
            public PropertyMetadata CategoryId = new PropertyMetadata("CategoryId", true, null, typeof(int));
            public PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(string));
            public PropertyMetadata LayoutTemplateId = new PropertyMetadata("LayoutTemplateId", true, null, typeof(int));
            /// <summary>
            /// Layout carries 0 rather than a length, and it is the only entry that does so; it
            /// pairs with the varchar(MAX) column that has no fixed size.
            /// </summary>
            public PropertyMetadata Layout = new PropertyMetadata("Layout", false, 0, typeof(string));
            public PropertyMetadata IsActive = new PropertyMetadata("IsActive", true, null, typeof(bool));
            public PropertyMetadata IsNameDisplayed = new PropertyMetadata("IsNameDisplayed", true, null, typeof(bool));
            public PropertyMetadata HasPageBreakBefore = new PropertyMetadata("HasPageBreakBefore", true, null, typeof(bool));
            public PropertyMetadata IsElectronicSignatureRequired = new PropertyMetadata("IsElectronicSignatureRequired", true, null, typeof(bool));
            public PropertyMetadata AllowOtherProjectsToCopy = new PropertyMetadata("AllowOtherProjectsToCopy", true, null, typeof(bool));
            public PropertyMetadata AllowSubjectsToEnterData = new PropertyMetadata("AllowSubjectsToEnterData", true, null, typeof(bool));
            public PropertyMetadata AllowDoubleDataEntry = new PropertyMetadata("AllowDoubleDataEntry", true, null, typeof(bool));
            public PropertyMetadata DefaultAnswerWidth = new PropertyMetadata("DefaultAnswerWidth", true, null, typeof(int));
            public PropertyMetadata DefaultPromptWidth = new PropertyMetadata("DefaultPromptWidth", true, null, typeof(int));
            /// <summary>
            /// Both column-width entries are optional and map to int? properties, unlike the answer
            /// and prompt widths above, which are NOT NULL ints.
            /// </summary>
            public PropertyMetadata DefaultLeftColumnWidth = new PropertyMetadata("DefaultLeftColumnWidth", false, null, typeof(int));
            public PropertyMetadata DefaultRightColumnWidth = new PropertyMetadata("DefaultRightColumnWidth", false, null, typeof(int));
            public PropertyMetadata DisplayRequiredFieldIndicators = new PropertyMetadata("DisplayRequiredFieldIndicators", true, null, typeof(bool));
            public PropertyMetadata DisplayVariableNumbers = new PropertyMetadata("DisplayVariableNumbers", true, null, typeof(bool));
            public PropertyMetadata CssClass = new PropertyMetadata("CssClass", false, 80, typeof(string));
            public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int));
            /// <summary>
            /// The update stamp is described as a required DateTime, matching the datetime NOT NULL
            /// column mapped further down.
            /// </summary>
            public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime));

            /// <summary>
            /// A private constructor stops code outside this class from creating instances, which
            /// keeps Instance the only ClassMetadata that exists.
            /// </summary>
            private ClassMetadata()
            { }

            /// <summary>
            /// The static readonly initializer runs once, before the class is first used, so every
            /// read of Instance sees the same fully built object.
            /// </summary>
            private static readonly VariableGroup.ClassMetadata _instance = new VariableGroup.ClassMetadata();
        }

        /// <summary>
        /// Returns the cached VariableGroup type even when called on an instance of a derived
        /// class, unlike GetType(), unless that subclass overrides this method again.
        /// </summary>
        public override Type GetEntityType()
        {
            return _type;
        }

        /// <summary>
        /// The debugger steps over this constructor. A new instance starts with every field at its
        /// default: 0 for ints, false for bools, null for strings and int?, and DateTime.MinValue
        /// for LastUpdateDate.
        /// </summary>
        [DebuggerStepThrough]
        public VariableGroup()
        { }

        /// <summary>
        /// Clears only the inherited IsModified flag; property values are left as they are and no
        /// change notifications are raised.
        /// </summary>
        public void Reset()
        {
            this.IsModified = false;
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy of every instance field, including those the base
        /// class declares. The fields declared in this class are value types, nullable ints or
        /// strings, so none of them leave mutable objects shared with the original.
        /// </summary>
        public VariableGroup Clone()
        {
            VariableGroup c = (VariableGroup)this.MemberwiseClone();
            return c;
        }

        private int _variableGroupIdentity;
        /// <summary>
        /// IsDbGenerated means the database assigns this key on insert and LINQ to SQL writes the
        /// generated value back into _variableGroupIdentity after submitting. Because Storage names
        /// the field, LINQ to SQL fills the field directly when loading rows, which bypasses this
        /// setter and its notifications.
        /// </summary>
        [Column(Name = "VariableGroupIdentity", Storage = "_variableGroupIdentity", DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
        public int VariableGroupIdentity
        {
            get
            {
                return _variableGroupIdentity;
            }
            set
            {
                // Assigning the value the property already holds does nothing at all, so repeated
                // assignments of the same value raise no events.
                if (_variableGroupIdentity != value)
                {
                    // OnPropertyChanging runs while the field still holds the old value, and
                    // OnPropertyChanged runs only after the new value is stored; swapping these
                    // calls would let handlers see the wrong value.
                    OnPropertyChanging("VariableGroupIdentity");
                    this._variableGroupIdentity = value;
                    // The key hook runs after the new identity is stored and before the changed
                    // notification, so anything it does sees the new key.
                    this.UpdateChildrensPrimaryKey();
                    OnPropertyChanged("VariableGroupIdentity");
                }
            }
        }

        private int _variableGroupId;
        /// <summary>
        /// VariableGroupId is a separate NOT NULL column from the database-generated
        /// VariableGroupIdentity, and ToString reports this one rather than the key.
        /// </summary>
        [Column(Name = "VariableGroupId", Storage = "_variableGroupId", DbType = "int NOT NULL", CanBeNull = false)]
        public int VariableGroupId
        {
            get
            {
                return _variableGroupId;
            }
            set
            {
                if (_variableGroupId != value)
                {
                    OnPropertyChanging("VariableGroupId");
                    this._variableGroupId = value;
                    OnPropertyChanged("VariableGroupId");
                }
            }
        }

        private int _revision;
        /// <summary>
        /// Revision is a plain int column with no generation or concurrency settings in its
        /// mapping, so its value comes only from whatever code sets it.
        /// </summary>
        [Column(Name = "Revision", Storage = "_revision", DbType = "int NOT NULL", CanBeNull = false)]
        public int Revision
        {
            get
            {
                return _revision;
            }
            set
            {
                if (_revision != value)
                {
                    OnPropertyChanging("Revision");
                    this._revision = value;
                    OnPropertyChanged("Revision");
                }
            }
        }

        private int _customerId;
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
                    this._customerId = value;
                    OnPropertyChanged("CustomerId");
                }
            }
        }

        private int? _projectId;
        /// <summary>
        /// Without NOT NULL and with an int? property, this column can hold SQL NULL, which loads
        /// as a null ProjectId.
        /// </summary>
        [Column(Name = "ProjectId", Storage = "_projectId", DbType = "int")]
        public int? ProjectId
        {
            get
            {
                return _projectId;
            }
            set
            {
                // Lifted comparison on int? treats null and a number as different, and two nulls
                // as equal. For example, changing null to 5 raises both events, while setting null
                // on a null field raises none.
                if (_projectId != value)
                {
                    OnPropertyChanging("ProjectId");
                    this._projectId = value;
                    OnPropertyChanged("ProjectId");
                }
            }
        }

        private string _variableGroupName;
        [Column(Name = "VariableGroupName", Storage = "_variableGroupName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string VariableGroupName
        {
            get
            {
                return _variableGroupName;
            }
            set
            {
                // The incoming value is normalized before the comparison, so the equality check,
                // the stored field and the notifications all use the normalized string. A value
                // that normalizes to what is already stored raises no events.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_variableGroupName != value)
                {
                    OnPropertyChanging("VariableGroupName");
                    this._variableGroupName = value;
                    OnPropertyChanged("VariableGroupName");
                }
            }
        }

        private bool _isPublished;
        /// <summary>
        /// The bool property maps to a tinyint column; the same pairing is used for every bool
        /// column in this class.
        /// </summary>
        [Column(Name = "IsPublished", Storage = "_isPublished", DbType = "tinyint NOT NULL", CanBeNull = false)]
        public bool IsPublished
        {
            get
            {
                return _isPublished;
            }
            set
            {
                if (_isPublished != value)
                {
                    OnPropertyChanging("IsPublished");
                    this._isPublished = value;
                    OnPropertyChanged("IsPublished");
                }
            }
        }

        private int _categoryId;
        [Column(Name = "CategoryId", Storage = "_categoryId", DbType = "int NOT NULL", CanBeNull = false)]
        public int CategoryId
        {
            get
            {
                return _categoryId;
            }
            set
            {
                if (_categoryId != value)
                {
                    OnPropertyChanging("CategoryId");
                    this._categoryId = value;
                    OnPropertyChanged("CategoryId");
                }
            }
        }

        private string _description;
        /// <summary>
        /// The 500-character limit lives in the DbType and in the metadata entry; this setter
        /// normalizes the string but does not check its length.
        /// </summary>
        [Column(Name = "Description", Storage = "_description", DbType = "varchar(500)")]
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                // Description gets the same normalization as VariableGroupName, so the stored
                // field only ever holds what the helper returns.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_description != value)
                {
                    OnPropertyChanging("Description");
                    this._description = value;
                    OnPropertyChanged("Description");
                }
            }
        }

        private int _layoutTemplateId;
        [Column(Name = "LayoutTemplateId", Storage = "_layoutTemplateId", DbType = "int NOT NULL", CanBeNull = false)]
        public int LayoutTemplateId
        {
            get
            {
                return _layoutTemplateId;
            }
            set
            {
                if (_layoutTemplateId != value)
                {
                    OnPropertyChanging("LayoutTemplateId");
                    this._layoutTemplateId = value;
                    OnPropertyChanged("LayoutTemplateId");
                }
            }
        }

        private string _layout;
        /// <summary>
        /// varchar(MAX) gives Layout no fixed length, which matches the 0 in its metadata entry.
        /// </summary>
        [Column(Name = "Layout", Storage = "_layout", DbType = "varchar(MAX)")]
        public string Layout
        {
            get
            {
                return _layout;
            }
            set
            {
                // Layout is also normalized before the comparison, so the value written to the
                // column is the helper's output rather than the raw argument.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_layout != value)
                {
                    OnPropertyChanging("Layout");
                    this._layout = value;
                    OnPropertyChanged("Layout");
                }
            }
        }

        private bool _isActive;
        [Column(Name = "IsActive", Storage = "_isActive", DbType = "tinyint NOT NULL", CanBeNull = false)]
        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                if (_isActive != value)
                {
                    OnPropertyChanging("IsActive");
                    this._isActive = value;
                    OnPropertyChanged("IsActive");
                }
            }
        }

        private bool _isNameDisplayed;
        [Column(Name = "IsNameDisplayed", Storage = "_isNameDisplayed", DbType = "tinyint NOT NULL", CanBeNull = false)]
        public bool IsNameDisplayed
        {
            get
            {
                return _isNameDisplayed;
            }
            set
            {
                if (_isNameDisplayed != value)
                {
                    OnPropertyChanging("IsNameDisplayed");
                    this._isNameDisplayed = value;
                    OnPropertyChanged("IsNameDisplayed");
                }
            }
        }

        private bool _hasPageBreakBefore;
        [Column(Name = "HasPageBreakBefore", Storage = "_hasPageBreakBefore", DbType = "tinyint NOT NULL", CanBeNull = false)]
        public bool HasPageBreakBefore
        {
            get
            {
                return _hasPageBreakBefore;
            }
            set
            {
                if (_hasPageBreakBefore != value)
                {
                    OnPropertyChanging("HasPageBreakBefore");
                    this._hasPageBreakBefore = value;
                    OnPropertyChanged("HasPageBreakBefore");
                }
            }
        }

        private bool _isElectronicSignatureRequired;
        [Column(Name = "IsElectronicSignatureRequired", Storage = "_isElectronicSignatureRequired", DbType = "tinyint NOT NULL", CanBeNull = false)]
        public bool IsElectronicSignatureRequired
        {
            get
            {
                return _isElectronicSignatureRequired;
            }
            set
            {
                if (_isElectronicSignatureRequired != value)
                {
                    OnPropertyChanging("IsElectronicSignatureRequired");
                    this._isElectronicSignatureRequired = value;
                    OnPropertyChanged("IsElectronicSignatureRequired");
                }
            }
        }

        private bool _allowOtherProjectsToCopy;
        [Column(Name = "AllowOtherProjectsToCopy", Storage = "_allowOtherProjectsToCopy", DbType = "tinyint NOT NULL", CanBeNull = false)]
        public bool AllowOtherProjectsToCopy
        {
            get
            {
                return _allowOtherProjectsToCopy;
            }
            set
            {
                if (_allowOtherProjectsToCopy != value)
                {
                    OnPropertyChanging("AllowOtherProjectsToCopy");
                    this._allowOtherProjectsToCopy = value;
                    OnPropertyChanged("AllowOtherProjectsToCopy");
                }
            }
        }

        private bool _allowSubjectsToEnterData;
        [Column(Name = "AllowSubjectsToEnterData", Storage = "_allowSubjectsToEnterData", DbType = "tinyint NOT NULL", CanBeNull = false)]
        public bool AllowSubjectsToEnterData
        {
            get
            {
                return _allowSubjectsToEnterData;
            }
            set
            {
                if (_allowSubjectsToEnterData != value)
                {
                    OnPropertyChanging("AllowSubjectsToEnterData");
                    this._allowSubjectsToEnterData = value;
                    OnPropertyChanged("AllowSubjectsToEnterData");
                }
            }
        }

        private bool _allowDoubleDataEntry;
        [Column(Name = "AllowDoubleDataEntry", Storage = "_allowDoubleDataEntry", DbType = "tinyint NOT NULL", CanBeNull = false)]
        public bool AllowDoubleDataEntry
        {
            get
            {
                return _allowDoubleDataEntry;
            }
            set
            {
                if (_allowDoubleDataEntry != value)
                {
                    OnPropertyChanging("AllowDoubleDataEntry");
                    this._allowDoubleDataEntry = value;
                    OnPropertyChanged("AllowDoubleDataEntry");
                }
            }
        }

        private int _defaultAnswerWidth;
        /// <summary>
        /// Both default widths are required int columns and start at 0 on a new instance until a
        /// caller sets them.
        /// </summary>
        [Column(Name = "DefaultAnswerWidth", Storage = "_defaultAnswerWidth", DbType = "int NOT NULL", CanBeNull = false)]
        public int DefaultAnswerWidth
        {
            get
            {
                return _defaultAnswerWidth;
            }
            set
            {
                if (_defaultAnswerWidth != value)
                {
                    OnPropertyChanging("DefaultAnswerWidth");
                    this._defaultAnswerWidth = value;
                    OnPropertyChanged("DefaultAnswerWidth");
                }
            }
        }

        private int _defaultPromptWidth;
        [Column(Name = "DefaultPromptWidth", Storage = "_defaultPromptWidth", DbType = "int NOT NULL", CanBeNull = false)]
        public int DefaultPromptWidth
        {
            get
            {
                return _defaultPromptWidth;
            }
            set
            {
                if (_defaultPromptWidth != value)
                {
                    OnPropertyChanging("DefaultPromptWidth");
                    this._defaultPromptWidth = value;
                    OnPropertyChanged("DefaultPromptWidth");
                }
            }
        }

        private int? _defaultLeftColumnWidth;
        /// <summary>
        /// The left and right column widths are nullable, so null is a distinct "not set" value
        /// here, separate from 0.
        /// </summary>
        [Column(Name = "DefaultLeftColumnWidth", Storage = "_defaultLeftColumnWidth", DbType = "int")]
        public int? DefaultLeftColumnWidth
        {
            get
            {
                return _defaultLeftColumnWidth;
            }
            set
            {
                if (_defaultLeftColumnWidth != value)
                {
                    OnPropertyChanging("DefaultLeftColumnWidth");
                    this._defaultLeftColumnWidth = value;
                    OnPropertyChanged("DefaultLeftColumnWidth");
                }
            }
        }

        private int? _defaultRightColumnWidth;
        [Column(Name = "DefaultRightColumnWidth", Storage = "_defaultRightColumnWidth", DbType = "int")]
        public int? DefaultRightColumnWidth
        {
            get
            {
                return _defaultRightColumnWidth;
            }
            set
            {
                if (_defaultRightColumnWidth != value)
                {
                    OnPropertyChanging("DefaultRightColumnWidth");
                    this._defaultRightColumnWidth = value;
                    OnPropertyChanged("DefaultRightColumnWidth");
                }
            }
        }

        private bool _displayRequiredFieldIndicators;
        [Column(Name = "DisplayRequiredFieldIndicators", Storage = "_displayRequiredFieldIndicators", DbType = "tinyint NOT NULL", CanBeNull = false)]
        public bool DisplayRequiredFieldIndicators
        {
            get
            {
                return _displayRequiredFieldIndicators;
            }
            set
            {
                if (_displayRequiredFieldIndicators != value)
                {
                    OnPropertyChanging("DisplayRequiredFieldIndicators");
                    this._displayRequiredFieldIndicators = value;
                    OnPropertyChanged("DisplayRequiredFieldIndicators");
                }
            }
        }

        private bool _displayVariableNumbers;
        [Column(Name = "DisplayVariableNumbers", Storage = "_displayVariableNumbers", DbType = "tinyint NOT NULL", CanBeNull = false)]
        public bool DisplayVariableNumbers
        {
            get
            {
                return _displayVariableNumbers;
            }
            set
            {
                if (_displayVariableNumbers != value)
                {
                    OnPropertyChanging("DisplayVariableNumbers");
                    this._displayVariableNumbers = value;
                    OnPropertyChanged("DisplayVariableNumbers");
                }
            }
        }

        private string _cssClass;
        [Column(Name = "CssClass", Storage = "_cssClass", DbType = "varchar(80)")]
        public string CssClass
        {
            get
            {
                return _cssClass;
            }
            set
            {
                // CssClass follows the same normalize-then-compare sequence as the other string
                // properties.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_cssClass != value)
                {
                    OnPropertyChanging("CssClass");
                    this._cssClass = value;
                    OnPropertyChanged("CssClass");
                }
            }
        }

        private int _lastUpdateUserId;
        /// <summary>
        /// LastUpdateUserId and LastUpdateDate are ordinary settable columns; nothing in this class
        /// fills them in on save.
        /// </summary>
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
                    this._lastUpdateUserId = value;
                    OnPropertyChanged("LastUpdateUserId");
                }
            }
        }

        private DateTime _lastUpdateDate;
        [Column(Name = "LastUpdateDate", Storage = "_lastUpdateDate", DbType = "datetime NOT NULL", CanBeNull = false)]
        public DateTime LastUpdateDate
        {
            get
            {
                return _lastUpdateDate;
            }
            set
            {
                // DateTime equality compares only ticks and ignores Kind, so assigning a value
                // with the same ticks but a different Kind counts as unchanged and raises no
                // events.
                if (_lastUpdateDate != value)
                {
                    OnPropertyChanging("LastUpdateDate");
                    this._lastUpdateDate = value;
                    OnPropertyChanged("LastUpdateDate");
                }
            }
        }

        /// <summary>
        /// This is the hook the VariableGroupIdentity setter calls between storing the key and
        /// raising OnPropertyChanged.
        /// </summary>
        private void UpdateChildrensPrimaryKey()
        {
        }

        /// <summary>
        /// Used wherever the entity is turned into text, for example in lists or debugger displays.
        /// </summary>
        public override string ToString()
        {
            // The result joins VariableGroupId and VariableGroupName with " - ". For example, id
            // 12 with the name Vitals gives "12 - Vitals", and a null name renders as empty,
            // giving "12 - ".
            return string.Format("{0} - {1}"
				, this.VariableGroupId
				, this.VariableGroupName
            );
        }
    }
}
